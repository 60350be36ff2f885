/*
 * Builds an INI file from nothing at a random temp path. It checks that a write replaces only its
 * own key in its own section, and that a missing file, section or key, or a name that is only a
 * prefix of a key, reads back as "".
 */
using System.IO;
using Xunit;

namespace WindowsApplication1.Tests
{
  public class INIClassTests
  {
    [Fact]
    public void WriteReplacesOnlyItsKeyAndMissingValuesReadEmpty()
    {
      string strPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      INIClass ini = new INIClass(strPath);
      Assert.Equal("", ini.IniReadValue("System", "MapType"));
      ini.IniWriteValue("System", "MapType", "google");
      // The same key in a second section must stay separate from the first.
      ini.IniWriteValue("Other", "MapType", "other");
      ini.IniWriteValue("System", "Measurement", "KPH");
      ini.IniWriteValue("System", "MapType", "baidu");
      Assert.Equal("baidu", ini.IniReadValue("System", "MapType"));
      Assert.Equal("KPH", ini.IniReadValue("System", "Measurement"));
      Assert.Equal("other", ini.IniReadValue("Other", "MapType"));
      Assert.Equal("", ini.IniReadValue("Other", "Measurement"));
      Assert.Equal("", ini.IniReadValue("System", "Map"));
      Assert.Equal("", ini.IniReadValue("None", "MapType"));
    }
  }
}
