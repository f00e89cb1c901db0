/*
 * Encrypts and decrypts the software password with AES through AesEncryptionController. The key
 * and IV come from this class's two string fields. Both directions must use identical key and IV
 * bytes, so changing either field leaves passwords encrypted earlier unreadable.
 */
using System.Text;


namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    /// <summary>
    /// Control class for encryption and decryption SoftwarePassword
    /// </summary>
    class SoftwarePasswordCryptController
    {
        /// <summary>
        /// Key string
        /// </summary>
        protected string keyStr = "f^?????K\u0019????s???t?>?d???=\u0006\u001E?jn?";
        /// <summary>
        /// Initialization vector string
        /// </summary>
        protected string ivStr = "??@D??\u0004:? s\t ??G";

        /// <summary>
        /// Encrypt password
        /// </summary>
        /// <param name="originalPassword">Original password</param>
        /// <returns>Encrypted password</returns>
        public string EncryptPassword(string originalPassword)
        {
            // The key and IV bytes are rebuilt from the fields with ASCII encoding on every call;
            // nothing is cached between calls.
            byte[] bKey = System.Text.Encoding.ASCII.GetBytes(keyStr);
            byte[] bIV = System.Text.Encoding.ASCII.GetBytes(ivStr);

            return AesEncryptionController.EncryptStringToString(originalPassword, bKey, bIV);
        }

        /// <summary>
        /// Decrypt password
        /// </summary>
        /// <param name="encryptedPassword">Encrypted password</param>
        /// <returns>Original password</returns>
        public string DecryptPassword(string encryptedPassword)
        {
            // Must produce the same bytes as in EncryptPassword, or decryption of stored passwords
            // fails.
            byte[] bKey = System.Text.Encoding.ASCII.GetBytes(keyStr);
            byte[] bIV = System.Text.Encoding.ASCII.GetBytes(ivStr);

            return AesEncryptionController.DecryptStringFromString(encryptedPassword, bKey, bIV);
        }
    }
}
