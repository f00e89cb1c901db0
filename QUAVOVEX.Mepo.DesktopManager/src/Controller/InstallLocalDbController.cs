/*
 * Prepares the local database files, with all paths taken from FileSystemPathController. When the
 * MDF file is absent, both the MDF and the LDF are written from templates supplied by
 * ResourceDbFileController. After that, and on every call, the database folder's access rules are
 * widened.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;

    public class InstallLocalDbController
    {
        public static void InstallDatabase()
        {
            string dbDirPath = FileSystemPathController.GetDirPathForDb();
            string dbMdfFileFullPath = FileSystemPathController.GetFilePathForDbMdf();
            string dbLdfFileFullPath = FileSystemPathController.GetFilePathForDbLdf();

            // Only the MDF file's presence is checked. When it exists, neither file is written, so
            // an existing database is never replaced.
            if (!File.Exists(dbMdfFileFullPath))
            {
                byte[] dbFile = ResourceDbFileController.GetDbMdfTemplate();
                File.WriteAllBytes(dbMdfFileFullPath, dbFile);

                dbFile = ResourceDbFileController.GetDbLdfTemplate();
                File.WriteAllBytes(dbLdfFileFullPath, dbFile);
            }

            //grant the machine's users read and write access on db folder
            GrantAccess(dbDirPath);
        }

        private static bool GrantAccess(string fullPath)
        {
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // Allows the built-in Users group Modify rights, inherited by files and subfolders.
            // NoPropagateInherit limits the inheritance to the folder's direct children. The
            // method always returns true.
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
            return true;
        }

    }
}
