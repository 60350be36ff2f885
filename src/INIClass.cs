/*
 * Reads and writes key=value lines in a plain INI file. It loads every line, finds the exact
 * "[section]" header and then the key through FindKey, and a write saves the whole file again.
 * Matching is exact text, with no trimming or case folding.
 */
using System.Collections.Generic;
using System.IO;

namespace WindowsApplication1
{
  public class INIClass
  {
    private string m_Path;

    public INIClass(string path)
    {
      this.m_Path = path;
    }

    public bool ExistINIFile()
    {
      return File.Exists(this.m_Path);
    }

    public void IniWriteValue(string section, string key, string value)
    {
      List<string> lstLines = new List<string>();
      if (this.ExistINIFile())
        lstLines.AddRange(File.ReadAllLines(this.m_Path));
      // A missing section is appended at the end, so FindKey returns Count and the key goes after
      // it.
      int intSection = lstLines.IndexOf("[" + section + "]");
      if (intSection < 0)
      {
        lstLines.Add("[" + section + "]");
        intSection = lstLines.Count - 1;
      }
      int intLine = this.FindKey(lstLines, intSection, key);
      // FindKey may stop at Count or at the next header, and only a "key=" line is replaced. For
      // example, writing Measurement into ["[System]","MapType=google","[Other]"] inserts it at
      // index 2, before "[Other]".
      if (intLine < lstLines.Count && lstLines[intLine].StartsWith(key + "="))
        lstLines[intLine] = key + "=" + value;
      else
        lstLines.Insert(intLine, key + "=" + value);
      File.WriteAllLines(this.m_Path, lstLines.ToArray());
    }

    public string IniReadValue(string section, string key)
    {
      if (!this.ExistINIFile())
        return "";
      List<string> lstLines = new List<string>(File.ReadAllLines(this.m_Path));
      int intSection = lstLines.IndexOf("[" + section + "]");
      if (intSection < 0)
        return "";
      int intLine = this.FindKey(lstLines, intSection, key);
      // Matching "key=" rather than key alone keeps "Map" from matching "MapType=google".
      if (intLine < lstLines.Count && lstLines[intLine].StartsWith(key + "="))
        return lstLines[intLine].Substring(key.Length + 1);
      return "";
    }

    // Returns the line of the key in the section that starts at intSection, or the line after
    // that section's last line when the key is missing.
    private int FindKey(List<string> lstLines, int intSection, string key)
    {
      int intLine = intSection + 1;
      while (intLine < lstLines.Count && !lstLines[intLine].StartsWith("[") && !lstLines[intLine].StartsWith(key + "="))
        ++intLine;
      return intLine;
    }
  }
}
