// Stand-in for the ffdshow codec installer that the program bundles and runs with /VERYSILENT:
// it only registers ffdshow as installed, so that the next start finds it.
using Microsoft.Win32;

namespace ffdshow
{
  internal static class Program
  {
    private static void Main(string[] args)
    {
      Registry.LocalMachine.CreateSubKey("SOFTWARE\\GNU\\ffdshow").Close();
    }
  }
}
