/*
 * Turns text into Base64 cipher text and back. The caller supplies the key and IV on each call,
 * and both methods need the same pair.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// AES (CBC, PKCS7) of UTF-8 text, the cipher text as Base64.
    /// </summary>
    public static class AesEncryptionController
    {
        /// <summary>
        /// Five characters become five UTF-8 bytes, padded to one 16-byte block, which gives 24
        /// Base64 characters. Empty text still yields one padding block.
        /// </summary>
        public static string EncryptStringToString(string plainText, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                using (StreamWriter writer = new StreamWriter(cryptoStream))
                {
                    writer.Write(plainText);
                }
                // Read only after the CryptoStream is disposed, since disposal writes the final
                // padded block.
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// A wrong IV garbles only the first 16 bytes of the output.
        /// </summary>
        public static string DecryptStringFromString(string cipherText, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cipherText)))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(key, iv), CryptoStreamMode.Read))
            using (StreamReader reader = new StreamReader(cryptoStream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
