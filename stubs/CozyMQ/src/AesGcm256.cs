// Stand-in for the CozyMQ messaging library: its small crypto helper. Own code, written from its
// callers (password sent for a new dealer, client id hash, chart session id), on System.Security.
using System.Security.Cryptography;
using System.Text;

namespace CozyMQFramework
{
    public static class AesGcm256
    {
        const int NonceSize = 12;
        const int TagSize = 16;

        /// <summary>
        /// Encrypts text with AES-256-GCM under a key derived (SHA-256) from keyText. The result is
        /// Base64 of nonce | cipher text | tag, so one text gives a new result each time.
        /// </summary>
        public static string AES_ENCRYPT(string text, string keyText)
        {
            byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
            byte[] nonce = RandomNumberGenerator.GetBytes(NonceSize);
            byte[] cipher = new byte[plain.Length];
            byte[] tag = new byte[TagSize];
            using (var aes = new AesGcm(Key(keyText), TagSize))
                aes.Encrypt(nonce, plain, cipher, tag);
            byte[] all = new byte[NonceSize + cipher.Length + TagSize];
            nonce.CopyTo(all, 0);
            cipher.CopyTo(all, NonceSize);
            tag.CopyTo(all, NonceSize + cipher.Length);
            return Convert.ToBase64String(all);
        }

        /// <summary>The receiving side of AES_ENCRYPT; null when the text is not valid under keyText.</summary>
        public static string AES_DECRYPT(string encrypted, string keyText)
        {
            try
            {
                byte[] all = Convert.FromBase64String(encrypted ?? string.Empty);
                if (all.Length < NonceSize + TagSize)
                    return null;
                int len = all.Length - NonceSize - TagSize;
                byte[] plain = new byte[len];
                using (var aes = new AesGcm(Key(keyText), TagSize))
                    aes.Decrypt(all.AsSpan(0, NonceSize), all.AsSpan(NonceSize, len), all.AsSpan(NonceSize + len, TagSize), plain);
                return Encoding.UTF8.GetString(plain);
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// One-way hash of text as lower-case hex: mode 1 gives SHA-1, any other mode SHA-256.
        /// </summary>
        public static string SHA_ENCRYPT(string text, int mode)
        {
            byte[] data = Encoding.UTF8.GetBytes(text ?? string.Empty);
            byte[] hash = mode == 1 ? SHA1.HashData(data) : SHA256.HashData(data);
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        static byte[] Key(string keyText)
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes(keyText ?? string.Empty));
        }
    }
}
