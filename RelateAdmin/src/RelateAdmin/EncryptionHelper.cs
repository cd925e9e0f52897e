/*
 * Turns strings into Base64 ciphertext and back using Triple DES. The key is the MD5 hash of a
 * constant string, and the IV is fixed. Both methods must use the same key and IV, so changing
 * either one leaves earlier ciphertext undecryptable.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RelateAdmin
{
    public static class EncryptionHelper
    {
        #region Constants Fields

        /// <summary>
        /// Hashed to form the Triple DES key on every call; editing it changes the key for both
        /// methods.
        /// </summary>
        private const string cryptoKey = "cryptoKey";
        /// <summary>
        /// Eight bytes, matching the Triple DES block size.
        /// </summary>
        private static readonly byte[] IV = new byte[] { 240, 3, 45, 29, 0, 76, 173, 59 };

        #endregion

        #region Public Methods

        /// <summary>
        /// Encrypts the specified string
        /// </summary>
        /// <param name="s">string to encrypt</param>
        /// <returns>encrypted string</returns>
        public static string Encrypt(string s)
        {
            // Both null and empty input give an empty string, so neither round-trips to null.
            if( s == null || s.Length == 0 )
            {
                return string.Empty;
            }

            string encrypted = string.Empty;
            try
            {
                var utf8encoder = Encoding.UTF8;
                var inputInBytes = utf8encoder.GetBytes(s);
                var des = new TripleDESCryptoServiceProvider();

                var md5Hasher = new MD5CryptoServiceProvider();
                // MD5 yields 16 bytes, a valid two-key Triple DES key length.
                des.Key = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(cryptoKey));
                des.IV = IV;
                // Uses the default CBC mode and PKCS7 padding. A 5-byte input pads to one 8-byte
                // block, which encodes as 12 Base64 characters.
                encrypted = Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(inputInBytes, 0, inputInBytes.Length));
            }
            catch
            {
                throw;
            }

            return encrypted;
        }


        /// <summary>
        /// Decrypts the specified string
        /// </summary>
        /// <param name="s">string to decrypt</param>
        /// <returns>decrypted string</returns>
        public static string Decrypt(string s)
        {
            if( s == null || s.Length == 0 )
            {
                return string.Empty;
            }

            string decrypted = string.Empty;
            try
            {
                // Input that is not Base64 makes FromBase64String throw a FormatException.
                var inputInBytes = Convert.FromBase64String(s);
                var des = new TripleDESCryptoServiceProvider();

                var md5Hasher = new MD5CryptoServiceProvider();
                des.Key = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(cryptoKey));
                des.IV = IV;
                // Ciphertext made with another key or IV usually fails the padding check and
                // throws a CryptographicException.
                decrypted = Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(inputInBytes, 0, inputInBytes.Length));
            }
            catch
            {
                throw;
            }

            return decrypted;
        }

        #endregion
	}
}
