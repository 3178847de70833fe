/*
 * Returns the MD5 digest of a string as 32 lowercase hex characters, two per hash byte.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public static class MTest {
    public static string C(string input) {
        MD5 md5 = new MD5CryptoServiceProvider();
        // The bytes come from the system default encoding, so non-ASCII input can hash differently
        // on other platforms.
        byte[] inputBytes = Encoding.Default.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
