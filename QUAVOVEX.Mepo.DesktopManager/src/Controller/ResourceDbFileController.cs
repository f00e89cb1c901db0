/*
 * Returns the embedded database data-file and log-file templates as byte arrays, loading the whole
 * resource into memory on each call.
 */
using System.IO;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ResourceDbFileController
    {
        #region Static methods

        static internal byte[] GetDbMdfTemplate()
        {
            return GetResource("QUAVOVEX.Mepo.DesktopManager.Resource.CurrencyExchangeClient.mdf");
        }

        static internal byte[] GetDbLdfTemplate()
        {
            return GetResource("QUAVOVEX.Mepo.DesktopManager.Resource.CurrencyExchangeClient_log.ldf");
        }

        /// <summary>
        /// An unknown resource name yields a null stream, so reading stream.Length throws
        /// NullReferenceException.
        /// </summary>
        static internal byte[] GetResource(string resourceName)
        {
            using (Stream stream = typeof(ResourceDbFileController).Assembly.GetManifestResourceStream(resourceName))
            {
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                return data;
            }
        }

        #endregion
    }
}
