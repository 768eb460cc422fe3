using System;
using System.Text;
using System.Security.Cryptography;

namespace VVM.Classes
{
    public static class Rijndael
    {
        // Method for encryption
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] encryptBytes = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

            string key = "ENCRYPTION_KEY_PLACEHOLDER";
            // If hashing use get hashcode regards to the key
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
                //Always release the resources and flush data of the Cryptographic service provide. Best Practice
                hashmd5.Clear();
            }
            else
                keyArray = System.Text.Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();

            //set the secret key for the tripleDES algorithm
            tDes.Key = keyArray;
            //mode of operation
            tDes.Mode = CipherMode.ECB;
            //padding mode
            tDes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tDes.CreateEncryptor();
            byte[] resultArray;
            try
            {
                //Transform the specified region of the input byte array
                resultArray = cTransform.TransformFinalBlock(encryptBytes, 0, encryptBytes.Length);
            }
            finally
            {
                cTransform.Dispose();
                //Release all resources held by the current instance of TripleDESCryptoServiceProvider
                tDes.Clear();
            }

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }


        // Method for decryption
        public static string Decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toDecryptArray = Convert.FromBase64String(cipherString);

            string key = "ENCRYPTION_KEY_PLACEHOLDER";
            // If hashing use get hashcode regards to the key
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));

                //Always release the resources and flush data
                hashmd5.Clear();
            }
            else
                keyArray = System.Text.Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();

            //set the secret key for the tripleDES algorithm
            tDes.Key = keyArray;
            //mode of operation
            tDes.Mode = CipherMode.ECB;
            //padding mode
            tDes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tDes.CreateDecryptor();
            byte[] resultArray;
            try
            {
                //Transform the specified region of the input byte array
                resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            }
            finally
            {
                cTransform.Dispose();
                //Release all resources held by the current instance of TripleDESCryptoServiceProvider
                tDes.Clear();
            }

            return System.Text.Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);
        }
    }
}
