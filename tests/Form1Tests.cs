/*
 * Drives the real settings dialog from the main form. It checks that the choices reach the form's
 * fields, the button caption and setting.ini, and that applying the same choices again leaves the
 * file untouched.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication1.Tests
{
  public class Form1Tests
  {
    private static string[] OpenSettings(Form1 form, int intLang, int intMap, int intUnit)
    {
      string[] arrSeen = null;
      EventHandler idle = null;
      // ShowDialog blocks inside PerformClick, so the work runs from Application.Idle within the
      // dialog's message loop. It waits until the dialog is visible, then unhooks itself so it
      // acts only once.
      idle = (sender, e) =>
      {
        Form dialog = Application.OpenForms["FormTCOption"];
        if (dialog == null || !dialog.Visible)
          return;
        Application.Idle -= idle;
        ComboBox selLangId = (ComboBox) dialog.Controls.Find("selLangId", true)[0];
        ComboBox selMap = (ComboBox) dialog.Controls.Find("selMap", true)[0];
        ComboBox selUnit = (ComboBox) dialog.Controls.Find("selUnit", true)[0];
        // Captures the title, the close caption and the starting combo indexes as
        // "language,map,unit", before they are changed.
        arrSeen = new string[] { dialog.Text, dialog.Controls["button1"].Text, selLangId.SelectedIndex + "," + selMap.SelectedIndex + "," + selUnit.SelectedIndex };
        selLangId.SelectedIndex = intLang;
        selMap.SelectedIndex = intMap;
        selUnit.SelectedIndex = intUnit;
        dialog.Close();
      };
      Application.Idle += idle;
      ((Button) form.Controls["btnOption"]).PerformClick();
      return arrSeen;
    }

    [Fact]
    public void SettingsDialogShowsAndAppliesChanges()
    {
      string strIni = Path.Combine(Application.StartupPath, "setting.ini");
      File.WriteAllText(strIni, "[System]\nLanguageID=1033\nMapType=google\nMeasurement=KPH\n");
      INIClass ini = new INIClass(strIni);
      try
      {
        Form1 form = new Form1(1033, Environment.OSVersion.Version.Major);
        form.Show();
        // The file starts at 1033, google and KPH, so the dialog should show English captions and
        // indexes 2,0,0.
        Assert.Equal(new string[] { "Settings", "Close", "2,0,0" }, OpenSettings(form, 3, 1, 1));
        Assert.Equal(3, form.m_UIIndex);
        Assert.Equal("Настройки", form.Controls["btnOption"].Text);
        Assert.Equal(Form1.MapSource.BaiduMap, form.m_Map);
        Assert.Equal(Form1.UnitMeasure.MPH, form.m_Unit);
        Assert.Equal("1049", ini.IniReadValue("System", "LanguageID"));
        Assert.Equal("baidu", ini.IniReadValue("System", "MapType"));
        Assert.Equal("MPH", ini.IniReadValue("System", "Measurement"));

        DateTime dtOld = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // An old write time lets the next check prove that picking the same values again does not
        // rewrite the file.
        File.SetLastWriteTimeUtc(strIni, dtOld);
        Assert.Equal(new string[] { "Настройки", "Закрыть", "3,1,1" }, OpenSettings(form, 3, 1, 1));
        Assert.Equal(dtOld, File.GetLastWriteTimeUtc(strIni));
        form.Close();
      }
      finally
      {
        File.Delete(strIni);
      }
    }
  }
}
