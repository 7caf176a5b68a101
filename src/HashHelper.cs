using System.Security.Cryptography;
using System.Text;

namespace Support {
    // hashes the texts that name our export files.
    internal static class HashHelper {
        public static byte[] ComputeHash(string sourceText) {
            // SHA-256 of the UTF-8 text.
            using (SHA256 hashAlgorithm = SHA256.Create()) {
                return hashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(sourceText));
            }
        }

        public static string ToHexString(byte[] sourceBytes) {
            // two lower-case hex digits a byte.
            StringBuilder hexText = new StringBuilder(sourceBytes.Length * 2);
            foreach (byte sourceByte in sourceBytes) {
                hexText.Append(sourceByte.ToString("x2"));
            }
            return hexText.ToString();
        }
    }
}
