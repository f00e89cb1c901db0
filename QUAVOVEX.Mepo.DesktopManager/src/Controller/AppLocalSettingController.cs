/*
 * Loads and saves the local settings object through one file, whose path comes from
 * FileSystemPathController, using SerializationController.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System.IO;
    using QUAVOVEX.Mepo.DesktopManager.Model;

    public class AppLocalSettingController
    {
        /// <summary>
        /// The saved settings, or the defaults while none are saved.
        /// </summary>
        public AppLocalSetting OpenFromFile()
        {
            string filePath = FileSystemPathController.GetFilePathForAppLocalSetting();
            // A missing file yields a fresh default object rather than an exception.
            if (!File.Exists(filePath))
                return new AppLocalSetting();

            return new SerializationController().DeserializeFromFile<AppLocalSetting>(filePath);
        }

        public void SaveToFile(AppLocalSetting appLocalSetting)
        {
            new SerializationController().SerializeToFile(appLocalSetting, FileSystemPathController.GetFilePathForAppLocalSetting());
        }
    }
}
