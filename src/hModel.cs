using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Key checks of the licence. The licence's key scheme is not part of this program, so no key is
    /// accepted here: every check refuses and the licence check stays in force.
    /// </summary>
    public static class hModel
    {
        public static bool hashControl(string key, string baseString)
        {
            return false;
        }

        /// <summary>
        /// The key's SHA-256 hash as hex text (sent to the server instead of the key).
        /// </summary>
        public static string u(string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
                StringBuilder text = new StringBuilder();
                foreach (byte b in hash)
                {
                    text.Append(b.ToString("x2"));
                }
                return text.ToString();
            }
        }

        public static Task<bool> ll(string key, string baseString)
        {
            return Task.FromResult(false);
        }
    }
}
