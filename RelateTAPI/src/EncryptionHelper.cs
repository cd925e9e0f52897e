/*
 * Turns a string into Base64 Triple DES ciphertext and back. Both directions build the same key,
 * the MD5 hash of cryptoKey, and use the same IV, so Decrypt can reverse only what Encrypt
 * produced. Null or empty input returns an empty string in either direction before any crypto
 * object is created.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace RelateTAPI
{
    public static class EncryptionHelper
    {
        /// <summary>
        /// Eight bytes, the Triple DES block size an IV must match. Encrypt and Decrypt must keep
        /// using the same bytes.
        /// </summary>
        private static readonly byte[] IV = { 240, 3, 45, 29, 0, 76, 173, 59 };
        private const string cryptoKey = "cryptoKey";

        public static string Encrypt(string s)
        {
            if (s == null || s.Length == 0)
                return String.Empty;
            string encryptedString = string.Empty;
            try
            {
                // Despite its name, this holds the UTF-8 bytes of the text to encrypt, not a key.
                byte[] key256 = System.Text.Encoding.UTF8.GetBytes(s);
                TripleDESCryptoServiceProvider objTrip = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objMD5 = new MD5CryptoServiceProvider();

                // MD5 yields 16 bytes, a length Triple DES accepts as a key. Decrypt derives it
                // the same way, so changing either side stops stored values from decrypting.
                objTrip.Key = objMD5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(cryptoKey));
                objTrip.IV = IV;
                // Padding rounds the output up to a whole 8-byte block. For example, 5 input bytes
                // give 8 cipher bytes, which Base64 writes as 12 characters, and an 8-byte input
                // gives 16 cipher bytes.
                encryptedString = Convert.ToBase64String(objTrip.CreateEncryptor().TransformFinalBlock(key256, 0, key256.Length));
            }
            catch
            {
                throw;
            }
            return encryptedString;
        }

        public static string Decrypt(string s)
        {
            if (s == null || s.Length == 0)
                return String.Empty;
            string descryptedString = string.Empty;
            try
            {
                // A string that is not valid Base64 makes this throw, and the catch passes the
                // exception on unchanged.
                byte[] key = Convert.FromBase64String(s);
                TripleDESCryptoServiceProvider objTrip = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objMD5 = new MD5CryptoServiceProvider();

                objTrip.Key = objMD5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(cryptoKey));
                objTrip.IV = IV;
                // Ciphertext made with a different key or IV usually fails padding removal here
                // with a CryptographicException.
                descryptedString = System.Text.Encoding.UTF8.GetString(objTrip.CreateDecryptor().TransformFinalBlock(key, 0, key.Length));
            }
            catch
            {
                throw;
            }
            return descryptedString;
        }
    }
}
