/*
 * Loads database update scripts embedded in this assembly, mapping an update name to a manifest
 * resource and reading it whole as text.
 */
using System;
using System.IO;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class DbUpdateContentController
    {
        internal static String GetDbUpdateSql(String updateName)
        {
            // For example, updateName "Init" resolves to
            // "QUAVOVEX.Mepo.DesktopManager.Resource.DbUpdate.Init.txt", so the name must match
            // the embedded file name exactly.
            return GetTextFromResource("QUAVOVEX.Mepo.DesktopManager.Resource.DbUpdate." + updateName + ".txt");
        }

        internal static String GetTextFromResource(String resourceName)
        {
            // An unknown resource name makes GetManifestResourceStream return null, and the
            // StreamReader constructor then throws.
            using (Stream stream = typeof(DbUpdateContentController).Assembly.GetManifestResourceStream(resourceName))
            {
                using (StreamReader streamReader = new StreamReader(stream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
    }
}
