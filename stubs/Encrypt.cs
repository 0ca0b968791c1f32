// Stand-in for the maker's Commons.Security.Encrypt: a one-way SHA-256 hash of the password, in
// lower-case hex (db/seed.sql stores SHA2(password, 256), the same value).
using System.Security.Cryptography;
using System.Text;

namespace Commons.Security
{
    public static class Encrypt
    {
        public static string EnCrypt(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
