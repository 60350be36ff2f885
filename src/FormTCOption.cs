/*
 * A settings dialog loads the main form's current language, map source and speed unit into three
 * drop-downs, then writes any changed choice back to the main form once the window has closed. Its
 * title and button text come from the main form's UI string table, selected by the current UI
 * index.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


namespace WindowsApplication1
{
  public class FormTCOption : Form
  {
    private IContainer components;
    private Form1 m_MainForm;
    private Button button1;
    private ComboBox selLangId;
    private ComboBox selMap;
    private GroupBox group3;
    private GroupBox groupBox2;
    private GroupBox groupBox1;
    private ComboBox selUnit;

    public FormTCOption(Form1 fm1)
    {
      this.m_MainForm = fm1;
      this.Font = fm1.mainFont;
      this.InitializeComponent();
    }

    private void FormOption_Load(object sender, EventArgs e)
    {
      this.Text = this.m_MainForm.m_ISOUI[this.m_MainForm.m_UIIndex][19];
      this.button1.Text = this.m_MainForm.m_ISOUI[this.m_MainForm.m_UIIndex][13];
      this.button1.Select();
      // The language list order must match the main form's UI index, so an index past its four
      // entries would throw.
      this.selLangId.SelectedIndex = this.m_MainForm.m_UIIndex;
      // Item 1 is the Baidu entry; any other map value shows item 0.
      if (Form1.MapSource.BaiduMap == this.m_MainForm.m_Map)
        this.selMap.SelectedIndex = 1;
      else
        this.selMap.SelectedIndex = 0;
      if (Form1.UnitMeasure.KMH == this.m_MainForm.m_Unit)
        this.selUnit.SelectedIndex = 0;
      else
        this.selUnit.SelectedIndex = 1;
    }

    private void button1_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Choices are committed here, so every way of closing the dialog applies them.
    /// </summary>
    private void FormTCOption_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (this.selLangId.SelectedIndex != this.m_MainForm.m_UIIndex)
        this.m_MainForm.ChangeLanguage(this.selLangId.SelectedIndex);
      if (Form1.MapSource.BaiduMap != this.m_MainForm.m_Map && this.selMap.SelectedIndex == 1)
        this.m_MainForm.ChangeMapType(1);
      if (Form1.MapSource.GoogleMap != this.m_MainForm.m_Map && this.selMap.SelectedIndex == 0)
        this.m_MainForm.ChangeMapType(0);
      if (Form1.UnitMeasure.KMH != this.m_MainForm.m_Unit && this.selUnit.SelectedIndex == 0)
        this.m_MainForm.ChangeUnit(0);
      if (Form1.UnitMeasure.MPH != this.m_MainForm.m_Unit && this.selUnit.SelectedIndex == 1)
        this.m_MainForm.ChangeUnit(1);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.button1 = new Button();
      this.selLangId = new ComboBox();
      this.selMap = new ComboBox();
      this.group3 = new GroupBox();
      this.groupBox2 = new GroupBox();
      this.groupBox1 = new GroupBox();
      this.selUnit = new ComboBox();
      this.group3.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      this.button1.Location = new Point(286, 85);
      this.button1.Name = "button1";
      this.button1.Size = new Size(73, 27);
      this.button1.TabIndex = 1;
      this.button1.Text = "關閉";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new EventHandler(this.button1_Click);
      this.selLangId.DropDownStyle = ComboBoxStyle.DropDownList;
      this.selLangId.FormattingEnabled = true;
      this.selLangId.Items.AddRange(new object[]
      {
        "簡體中文",
        "繁體中文",
        "英文",
        "俄文"
      });
      this.selLangId.Location = new Point(29, 20);
      this.selLangId.Name = "selLangId";
      this.selLangId.Size = new Size(100, 20);
      this.selLangId.TabIndex = 4;
      this.selMap.DropDownStyle = ComboBoxStyle.DropDownList;
      this.selMap.FormattingEnabled = true;
      this.selMap.Items.AddRange(new object[]
      {
        "Google地圖",
        "百度地圖"
      });
      this.selMap.Location = new Point(29, 20);
      this.selMap.Name = "selMap";
      this.selMap.Size = new Size(100, 20);
      this.selMap.TabIndex = 2;
      this.group3.Controls.Add(this.selMap);
      this.group3.Location = new Point(199, 12);
      this.group3.Name = "group3";
      this.group3.Size = new Size(160, 47);
      this.group3.TabIndex = 0;
      this.group3.TabStop = false;
      this.group3.Text = "選擇地圖";
      this.groupBox2.Controls.Add(this.selLangId);
      this.groupBox2.Location = new Point(12, 12);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new Size(160, 47);
      this.groupBox2.TabIndex = 0;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "選擇語言";
      this.groupBox1.Controls.Add(this.selUnit);
      this.groupBox1.Location = new Point(12, 65);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new Size(160, 47);
      this.groupBox1.TabIndex = 4;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "時速單位";
      this.selUnit.DropDownStyle = ComboBoxStyle.DropDownList;
      this.selUnit.FormattingEnabled = true;
      this.selUnit.Items.AddRange(new object[]
      {
        "公里/小時",
        "英里/小時"
      });
      this.selUnit.Location = new Point(29, 20);
      this.selUnit.Name = "selUnit";
      this.selUnit.Size = new Size(100, 20);
      this.selUnit.TabIndex = 2;
      this.AutoScaleMode = AutoScaleMode.None;
      this.BackColor = Color.White;
      this.ClientSize = new Size(371, 134);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.group3);
      this.Controls.Add(this.button1);
      this.FormBorderStyle = FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormTCOption";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "設置";
      this.Load += new EventHandler(this.FormOption_Load);
      this.FormClosed += new FormClosedEventHandler(this.FormTCOption_FormClosed);
      this.group3.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
