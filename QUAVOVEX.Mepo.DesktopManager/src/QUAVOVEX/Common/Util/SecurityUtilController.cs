/*
 * Hashes a string with MD5, taking its bytes from Encoding.Default, and returns the 16-byte digest
 * as 32 lowercase hex characters, two per byte via "x2".
 */
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace QUAVOVEX.Common.Util
{
    public class SecurityUtilController
    {
        public static string GetMD5Hash(string value)
        {
            byte[] hash = MD5.Create().ComputeHash(System.Text.Encoding.Default.GetBytes(value));

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                strBuilder.Append(hash[i].ToString("x2"));
            }
            return strBuilder.ToString();
        }
    }
}
