using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// The bank password codec: AES-128-CBC with PKCS7 padding, the key and
    /// IV both randomKey + KeySuffix taken as 16 raw bytes, ciphertext as Base64.
    /// </summary>
    public static class PasswordCodec
    {
        /// <summary>The suffix completing the 10 digit key into 16 bytes.</summary>
        public const string KeySuffix = "SECRET";

        /// <summary>
        /// String.RandomUserName: `os.time % 10000000000`, then 10 digits.
        /// Lua's % on negative operands follows the divisor's sign, so a
        /// negative clock reading is folded back into the 10 digit range.
        /// </summary>
        public static string MakeRandomKey(long unixSeconds)
        {
            // C#'s % keeps the dividend's sign: -5 % 10000000000 is -5, and adding the divisor
            // gives 9999999995, as Lua would.
            var value = unixSeconds % 10000000000L;
            if (value < 0)
            {
                value += 10000000000L;
            }
            // D10 zero-pads, so 42 becomes "0000000042". The value is below 10^10, so the result
            // always has exactly the 10 digits that CreateAes needs.
            return value.ToString("D10", CultureInfo.InvariantCulture);
        }

        /// <summary>StringExtension.EncryptStringAES: UTF-8 plaintext, Base64 out.</summary>
        public static string Encrypt(string password, string randomKey)
        {
            using (var aes = CreateAes(randomKey))
            using (var encryptor = aes.CreateEncryptor())
            {
                // A null password encrypts as the empty string: one full block of padding, 16
                // bytes, 24 Base64 characters.
                var plain = Encoding.UTF8.GetBytes(password ?? "");
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// StringExtension.DecryptString_AES: null when there is nothing to
        /// decrypt, nothing to decrypt it with, or the input cannot be decrypted.
        /// </summary>
        public static string TryDecrypt(string base64, string randomKey)
        {
            if (string.IsNullOrEmpty(base64) || string.IsNullOrEmpty(randomKey))
            {
                return null;
            }
            try
            {
                var cipher = Convert.FromBase64String(base64);
                using (var aes = CreateAes(randomKey))
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (FormatException)
            {
                // Anything that was not Base64 yields null.
                return null;
            }
            catch (CryptographicException)
            {
                // A wrong key usually fails the padding check here. When the padding happens to
                // pass, undecodable text is returned rather than null.
                return null;
            }
        }

        private static Aes CreateAes(string randomKey)
        {
            // The length is counted in UTF-8 bytes, so a key with non-ASCII characters changes the
            // count and is rejected.
            var key = Encoding.UTF8.GetBytes(randomKey + KeySuffix);
            if (key.Length != 16)
            {
                throw new ArgumentException("randomKey + suffix must be 16 bytes (a 10 digit random key).", "randomKey");
            }

            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // KeySize must come before Key, since setting KeySize replaces the current key.
            aes.KeySize = 128;
            aes.Key = key;
            // The IV is the key as well.
            aes.IV = key;
            return aes;
        }
    }
}
