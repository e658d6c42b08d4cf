/*
 * Encrypts a string with TripleDES in ECB mode with PKCS7 padding under a fixed embedded key and
 * returns the ciphertext as Base64, while null or empty input returns an empty string instead.
 */
using System;
using System.Text;
using System.Security;
using System.Security.Cryptography;


namespace Assets.App.Class
{
    public static class Crypt
    {
        public static string Encrypt(string toEncrypt, bool useHashing = true)
        {
            if (toEncrypt == "" || toEncrypt == null)
            {
                return "";
            }
            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

            string key = "YOUR_ENCRYPTION_KEY";

            if (useHashing)
            {
                MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
                // MD5 yields 16 bytes, which TripleDES accepts as a two-part key.
                keyArray = hashMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashMD5.Clear();
            }
            else
            {
                // The raw key bytes must be 16 or 24 long, or setting Key below throws.
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }
            TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();

            tDes.Key = keyArray;
            tDes.Mode = CipherMode.ECB;
            tDes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tDes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tDes.Clear();

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
    }
}
