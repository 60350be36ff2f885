/*
 * Holds the main window's settings: the constructor reads the map source and speed unit from
 * setting.ini next to the executable and picks a language row. btnOption opens the settings
 * dialog, which is given this form. The Change methods each set a field and write the matching key
 * straight back to the file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace WindowsApplication1
{
  public class Form1 : Form
  {
    /// <summary>
    /// The position of an ID here is its row in m_ISOUI and the value kept in m_UIIndex; for
    /// example, 1033 is index 2.
    /// </summary>
    private static readonly int[] m_LangIDs = new int[] { 2052, 1028, 1033, 1049 };
    private INIClass m_Ini;
    private Button btnOption;
    public Font mainFont = new Font(FontFamily.GenericSansSerif, 9f);
    /// <summary>
    /// Column 19 is the settings button caption and column 13 the close caption.
    /// </summary>
    public string[][] m_ISOUI = new string[][]
    {
      new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "关闭", "", "", "", "", "", "设置" },
      new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "關閉", "", "", "", "", "", "設置" },
      new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "Close", "", "", "", "", "", "Settings" },
      new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "Закрыть", "", "", "", "", "", "Настройки" }
    };
    public int m_UIIndex;
    public Form1.MapSource m_Map;
    public Form1.UnitMeasure m_Unit;

    public Form1(int langID, int sysVer)
    {
      this.m_UIIndex = Array.IndexOf<int>(Form1.m_LangIDs, langID);
      this.m_Ini = new INIClass(Application.StartupPath + "\\setting.ini");
      // Only the exact text "google" selects Google; a missing file, section or key reads as ""
      // and selects Baidu.
      this.m_Map = this.m_Ini.IniReadValue("System", "MapType") == "google" ? Form1.MapSource.GoogleMap : Form1.MapSource.BaiduMap;
      this.m_Unit = this.m_Ini.IniReadValue("System", "Measurement") == "MPH" ? Form1.UnitMeasure.MPH : Form1.UnitMeasure.KMH;
      this.Font = this.mainFont;
      // The font is set before InitializeComponent so the button created there inherits it.
      this.InitializeComponent();
      this.btnOption.Text = this.m_ISOUI[this.m_UIIndex][19];
    }

    public void ChangeLanguage(int index)
    {
      this.m_UIIndex = index;
      this.m_Ini.IniWriteValue("System", "LanguageID", Form1.m_LangIDs[index].ToString());
      this.btnOption.Text = this.m_ISOUI[index][19];
    }

    public void ChangeMapType(int type)
    {
      // The cast relies on enum order: 0 is GoogleMap and is saved as "google"; any other value is
      // saved as "baidu".
      this.m_Map = (Form1.MapSource) type;
      this.m_Ini.IniWriteValue("System", "MapType", type == 0 ? "google" : "baidu");
    }

    public void ChangeUnit(int unit)
    {
      this.m_Unit = (Form1.UnitMeasure) unit;
      // 0 is KMH and is saved as "KPH"; the constructor reads anything but "MPH" as KMH, so it
      // reads back correctly.
      this.m_Ini.IniWriteValue("System", "Measurement", unit == 0 ? "KPH" : "MPH");
    }

    private void btnOption_Click(object sender, EventArgs e)
    {
      // ShowDialog does not dispose the dialog on close, so the using block does.
      using (FormTCOption formOption = new FormTCOption(this))
        formOption.ShowDialog(this);
    }

    private void InitializeComponent()
    {
      this.btnOption = new Button();
      this.SuspendLayout();
      this.btnOption.Location = new Point(12, 12);
      this.btnOption.Name = "btnOption";
      this.btnOption.Size = new Size(100, 27);
      this.btnOption.TabIndex = 0;
      this.btnOption.UseVisualStyleBackColor = true;
      this.btnOption.Click += new EventHandler(this.btnOption_Click);
      this.AutoScaleMode = AutoScaleMode.None;
      this.BackColor = Color.White;
      this.ClientSize = new Size(371, 134);
      this.Controls.Add(this.btnOption);
      this.Name = "Form1";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Form1";
      this.ResumeLayout(false);
    }

    public enum MapSource
    {
      GoogleMap,
      BaiduMap,
    }

    public enum UnitMeasure
    {
      KMH,
      MPH,
    }
  }
}
