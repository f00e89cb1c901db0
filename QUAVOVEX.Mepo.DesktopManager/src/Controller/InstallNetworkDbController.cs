/*
 * Writes, reads and checks for the network database configuration file, whose path comes from
 * FileSystemPathController. Writing replaces any existing file and uses UTF-16 with a byte-order
 * mark, which ReadAllText detects when the file is read back.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System.IO;
    using System.Text;

    public class InstallNetworkDbController
    {
        public static void InstallDbConfigFile(string content)
        {
            File.WriteAllText(FileSystemPathController.GetFilePathForDbConfig(), content, Encoding.Unicode);
        }

        public static string ReadConfigFile()
        {
            return File.ReadAllText(FileSystemPathController.GetFilePathForDbConfig());
        }

        public static bool IsExistDbConfigFile()
        {
            if(!File.Exists(FileSystemPathController.GetFilePathForDbConfig()))
            {
                return false;

            }

            return true;
        }
    }
}
