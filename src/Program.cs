/*
 * Prepares the working environment and then opens the main window. It picks a UI language from the
 * installed Windows culture and creates or checks setting.ini. It writes embedded resources beside
 * the executable when they are absent, and runs a bundled ffdshow setup silently when its registry
 * key is missing. Order matters: the ini defaults are written before MapType is read, so a first
 * run extracts the map page that matches the map type just stored. Resource files are written only
 * when absent, so existing copies are left untouched.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Globalization;

namespace WindowsApplication1
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            int intLangID = 0;
            // Maps the installed UI culture's three-letter Windows language name to a language ID.
            // For example, "CHT" gives 1028, and any name other than the three checked falls back
            // to 1033.
            if (CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName == "CHS")
            {
                intLangID = 2052;
            }
            else if (CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName == "CHT")
            {
                intLangID = 1028;
            }
            else if (CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName == "RUS")
            {
                intLangID = 1049;
            }
            else
            {
                intLangID = 1033;
            }
            // String concatenation treats a null TEMP value as empty, so an unset TEMP leaves just
            // "\\" as the directory.
            string strTempDir = Environment.GetEnvironmentVariable("TEMP") + "\\";
            string strMyDir = Application.StartupPath + "\\";
            string strInteropWMPLib = "Interop.WMPLib.dll";
            string strAxInteropWMPLib = "AxInterop.WMPLib.dll";
            string strGoogleMap = "GoogleMap.html";
            string strNotSupport = "NotSupport.html";
            string strCarMarker = "CarMarker.png";
            string strffdshowExe = "ffdshow.exe";
            string strBaiduMap = "BaiduMap.html";
            string strffmpegExe = "ffmpeg.exe";

            INIClass myIni = new INIClass(strMyDir + "setting.ini");
            // A first run stores the detected language and defaults. The map type is "baidu" only
            // for 2052; every other ID, such as 1049, gets "google". Measurement is always "KPH".
            if (myIni.ExistINIFile() != true)
            {
                myIni.IniWriteValue("System", "LanguageID", intLangID.ToString(new CultureInfo("en-US")));
                //If not CN, set google
                string strMap = "baidu";
                if (intLangID != 2052)
                {
                    strMap = "google";
                }
                myIni.IniWriteValue("System", "MapType", strMap);
                string strSpeed = "KPH";
                myIni.IniWriteValue("System", "Measurement", strSpeed);
            }
            else
            {
                //Read LangID
                string sTmpLang = myIni.IniReadValue("System", "LanguageID");
                // When parsing fails, TryParse sets intLangID to 0. That value fails the check
                // below, so it is reset to 1033 and written back, which keeps the form limited to
                // the four known IDs.
                int.TryParse(sTmpLang, out intLangID);
                if (intLangID != 2052 && intLangID != 1028 && intLangID != 1049 && intLangID != 1033)
                {
                    intLangID = 1033;
                    myIni.IniWriteValue("System", "LanguageID", "1033");
                }
            }

            // FileMode.CreateNew throws if the file already exists, so the Exists check is what
            // lets this block run without an exception. The whole resource byte array is written
            // in one call.
            if (System.IO.File.Exists(strMyDir + strInteropWMPLib) != true)
            {
                System.IO.FileStream fs = new System.IO.FileStream(strMyDir + strInteropWMPLib, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                byte[] bt = WindowsApplication1.Properties.Resources.Interop_WMPLib;
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            
            }
            if (System.IO.File.Exists(strMyDir + strAxInteropWMPLib) != true)
            {
                System.IO.FileStream fs = new System.IO.FileStream(strMyDir + strAxInteropWMPLib, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                byte[] bt = WindowsApplication1.Properties.Resources.AxInterop_WMPLib;
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }

            if (System.IO.File.Exists(strMyDir + strffmpegExe) != true)
            {
                System.IO.FileStream fs = new System.IO.FileStream(strMyDir + strffmpegExe, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                byte[] bt = WindowsApplication1.Properties.Resources.ffmpeg;
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }

            if (System.IO.File.Exists(strMyDir + strNotSupport) != true)
            {
                System.IO.FileStream fs = new System.IO.FileStream(strMyDir + strNotSupport, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                byte[] bt = WindowsApplication1.Properties.Resources.NotSupport;
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }

            // After the first-run branch the ini is normally present here, so MapType is read from
            // it. Any value other than exactly "google" extracts the Baidu page.
            if(myIni.ExistINIFile() == true)
            {
                string strMapType = myIni.IniReadValue("System", "MapType");
                
                if (strMapType == "google")
                {
                    if (System.IO.File.Exists(strMyDir + strGoogleMap) != true)
                    {
                        System.IO.FileStream fs = new System.IO.FileStream(strMyDir + strGoogleMap, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                        byte[] bt = WindowsApplication1.Properties.Resources.GoogleMap;
                        fs.Write(bt, 0, bt.Length);
                        fs.Close();
                    }
                }
                else
                {
                    if (System.IO.File.Exists(strMyDir + strBaiduMap) != true)
                    {
                        System.IO.FileStream fs = new System.IO.FileStream(strMyDir + strBaiduMap, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                        byte[] bt = WindowsApplication1.Properties.Resources.BaiduMap;
                        fs.Write(bt, 0, bt.Length);
                        fs.Close();
                    }

                }
            }

            // The marker image is written regardless of the map type, so both map pages can find
            // it.
            if (System.IO.File.Exists(strMyDir + strCarMarker) != true)
            {
                System.IO.FileStream fs = new System.IO.FileStream(strMyDir + strCarMarker, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                byte[] bt = WindowsApplication1.Properties.Resources.CarMarker;
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }

            //Read Reg , Check ffdshow
            bool blnFFDInstalled = false;
            // Opens HKLM\SOFTWARE\GNU\ffdshow read-only. The mere presence of the ffdshow subkey
            // counts as installed, and each opened key is closed after the check.
            RegistryKey LM = Registry.LocalMachine;
            RegistryKey Node1 = LM.OpenSubKey("SOFTWARE", false);
            RegistryKey Node2 = Node1.OpenSubKey("GNU", false);
            if (Node2 != null)
            {
                RegistryKey Node3 = Node2.OpenSubKey("ffdshow", false);
                if (Node3 != null)
                {
                    blnFFDInstalled = true;
                    Node3.Close();
                }
                Node2.Close();
            }
            Node1.Close();

            if (blnFFDInstalled == false)
            {
                //Write Resources
                {
                    // FileMode.Create overwrites any leftover installer in TEMP. FileShare.None
                    // keeps other processes from opening it while it is being written.
                    System.IO.FileStream fs = new System.IO.FileStream(strTempDir + strffdshowExe, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                    byte[] bt = WindowsApplication1.Properties.Resources.ffdshow;
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                // The installer is launched with the "/VERYSILENT" argument.
                Process process = new Process();
                process.StartInfo.FileName = strTempDir + strffdshowExe;
                process.StartInfo.Arguments = "/VERYSILENT";
                process.Start();
                // Startup is held for at most 60000 ms. The temporary installer is deleted only
                // when setup has finished, as a running one is locked; the window opens either way.
                if (process.WaitForExit(60000)) // Wait for 60 seconds
                    System.IO.File.Delete(strTempDir + strffdshowExe);
            }

            // Only the major OS version is passed on; for example, version 6.1 yields 6.
            OperatingSystem os = System.Environment.OSVersion;
            Version vs = os.Version;
            int intSysVer = vs.Major;

            
            // The form receives a language ID that is always one of 2052, 1028, 1049 or 1033,
            // together with the OS major version.
            Application.Run(new Form1(intLangID, intSysVer));
        }
    }
}
