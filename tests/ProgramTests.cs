/*
 * Runs a copy of the built executable under Mono, with its own TEMP, registry folder and Chinese
 * locale. It waits until the bundled ffdshow installer has run and been removed, then inspects the
 * program's folder. On a first start the test expects default settings and the Baidu map files; on
 * a later start it expects a bad LanguageID to be reset and an existing file to stay untouched.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Threading;
using Xunit;

namespace WindowsApplication1.Tests
{
  public class ProgramTests
  {
    /// <summary>
    /// Loads the program assembly's embedded resources so that unpacked files can be compared byte
    /// for byte.
    /// </summary>
    private static readonly ResourceManager m_Resources = new ResourceManager("WindowsApplication1.Properties.Resources", typeof(Form1).Assembly);

    // Runs the program as a user does, in a fresh copy of it with its own TEMP and registry, until
    // the ffdshow stand-in has registered its key and the installer is deleted again.
    private static string Start(string strIni, string strOldFile)
    {
      string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      string strApp = Path.Combine(strDir, "app");
      Directory.CreateDirectory(strApp);
      Directory.CreateDirectory(Path.Combine(strDir, "tmp"));
      // Prepares the tree under the folder given as MONO_REGISTRY_PATH, where the installer's key
      // is later looked for.
      Directory.CreateDirectory(Path.Combine(strDir, "reg", "LocalMachine", "software"));
      File.Copy(typeof(Form1).Assembly.Location, Path.Combine(strApp, "WindowsApplication1.exe"));
      if (strIni != null)
        File.WriteAllText(Path.Combine(strApp, "setting.ini"), strIni);
      if (strOldFile != null)
        File.WriteAllText(Path.Combine(strApp, strOldFile), "old");
      ProcessStartInfo info = new ProcessStartInfo("mono", "WindowsApplication1.exe") { UseShellExecute = false, WorkingDirectory = strApp };
      info.EnvironmentVariables["MONO_IOMAP"] = "all";
      info.EnvironmentVariables["TEMP"] = Path.Combine(strDir, "tmp");
      info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(strDir, "reg");
      info.EnvironmentVariables["LANG"] = "zh_CN.UTF-8";
      // LC_ALL would override LANG, so it is removed for the zh_CN locale to take effect.
      info.EnvironmentVariables.Remove("LC_ALL");
      string strKey = Path.Combine(strDir, "reg", "LocalMachine", "software", "gnu", "ffdshow");
      string strInstaller = Path.Combine(strDir, "tmp", "ffdshow.exe");
      using (Process process = Process.Start(info))
      {
        Stopwatch watch = Stopwatch.StartNew();
        // Polls every 200 ms until the key exists and the installer is gone, the process exits, or
        // 90 seconds pass.
        while (!(Directory.Exists(strKey) && !File.Exists(strInstaller)) && !process.HasExited && watch.Elapsed.TotalSeconds < 90)
          Thread.Sleep(200);
        // The program should still be running at this point, so it is killed rather than awaited.
        Assert.False(process.HasExited);
        process.Kill();
      }
      Assert.True(Directory.Exists(strKey));
      Assert.False(File.Exists(strInstaller));
      return strApp;
    }

    private static void AssertUnpacked(string strApp, string strFile)
    {
      // The resource name is the file name without its extension, with dots turned into
      // underscores; for example, "Interop.WMPLib.dll" gives "Interop_WMPLib".
      Assert.Equal((byte[]) m_Resources.GetObject(Path.GetFileNameWithoutExtension(strFile).Replace('.', '_')), File.ReadAllBytes(Path.Combine(strApp, strFile)));
    }

    [Fact]
    public void FirstStartWritesSettingsUnpacksFilesAndInstallsFfdshow()
    {
      string strApp = Start(null, null);
      INIClass ini = new INIClass(Path.Combine(strApp, "setting.ini"));
      Assert.Equal("2052", ini.IniReadValue("System", "LanguageID"));
      Assert.Equal("baidu", ini.IniReadValue("System", "MapType"));
      Assert.Equal("KPH", ini.IniReadValue("System", "Measurement"));
      foreach (string strFile in new string[] { "Interop.WMPLib.dll", "AxInterop.WMPLib.dll", "ffmpeg.exe", "NotSupport.html", "CarMarker.png", "BaiduMap.html" })
        AssertUnpacked(strApp, strFile);
      Assert.False(File.Exists(Path.Combine(strApp, "GoogleMap.html")));
    }

    [Fact]
    public void LaterStartResetsBadLanguageAndKeepsExistingFiles()
    {
      // NotSupport.html starts as "old", so the final check shows that an existing file is not
      // overwritten.
      string strApp = Start("[System]\nLanguageID=abc\nMapType=google\nMeasurement=KPH\n", "NotSupport.html");
      Assert.Equal("1033", new INIClass(Path.Combine(strApp, "setting.ini")).IniReadValue("System", "LanguageID"));
      AssertUnpacked(strApp, "GoogleMap.html");
      Assert.False(File.Exists(Path.Combine(strApp, "BaiduMap.html")));
      Assert.Equal("old", File.ReadAllText(Path.Combine(strApp, "NotSupport.html")));
    }
  }
}
