/*
 * Turns a text and a key string into Base64 ciphertext in one static call that keeps no state
 * between calls.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace garvizo
{
    public class DESCrypter
    {
        //DES-CBC, PKCS7, key and IV both the first 8 bytes of key; Base64 out
        public static string Encrypt(string text, string key)
        {
            byte[] keyBytes = new byte[8];
            // The key must encode to at least 8 UTF-8 bytes or Array.Copy throws; any bytes past
            // the eighth are ignored.
            Array.Copy(Encoding.UTF8.GetBytes(key), keyBytes, 8);
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = des.CreateEncryptor(keyBytes, keyBytes))
                {
                    // PKCS7 pads to the next 8-byte block, so the 12-byte text {"zipVer":3}
                    // becomes 16 bytes and 24 Base64 characters.
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
