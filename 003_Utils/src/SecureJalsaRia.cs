/*
 * Encrypts and decrypts strings with AES. Each call derives the key and IV from a password and a
 * fixed salt through Rfc2898DeriveBytes, so Encrypt and Decrypt round-trip only when they are
 * given the same password. Plain text is encoded as UTF-16, and the ciphertext travels as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Utils {
    public static class SecureJalsaRia {
        public static string Encrypt(string theString, string dateTimeNow = "ENCRYPTION_KEY_PLACEHOLDER") {
            byte[] bytesToBeEncrypted = Encoding.Unicode.GetBytes(theString);

            using Aes encryptor = Aes.Create();

            Rfc2898DeriveBytes pdb = new(dateTimeNow, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            // The key and then the IV are read from one derivation stream, so these two calls must
            // come in the same order in both methods.
            encryptor.Key = pdb.GetBytes(32);
            encryptor.IV = pdb.GetBytes(16);

            using MemoryStream ms = new();

            using (CryptoStream cs = new(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write)) {
                cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
            }

            theString = Convert.ToBase64String(ms.ToArray());

            return theString;
        }

        public static string Decrypt(string cipherText, string encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER") {
            // Restores '+' characters that URL or form decoding turned into spaces, which would
            // otherwise break Base64 parsing.
            cipherText = cipherText.Replace(" ", "+");

            byte[] bytesToBeDecrypted = Convert.FromBase64String(cipherText);

            using Aes encryptor = Aes.Create();
            Rfc2898DeriveBytes pdb = new(encryptionKey, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            encryptor.Key = pdb.GetBytes(32);
            encryptor.IV = pdb.GetBytes(16);

            using MemoryStream ms = new();

            using (CryptoStream cs = new(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write)) {
                cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                cs.Close();
            }

            cipherText = Encoding.Unicode.GetString(ms.ToArray());

            return cipherText;
        }
    }
}
