/*
 * Signs UTF-8 text with the RSA private key read as XML from the RSAPrivateKey app setting, using
 * SHA-256 with PKCS#1 v1.5 padding, and returns the signature as Base64.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace CRM.Encryption
{
    public static class RSAEncryption
    {
        public static string PrivateEncryption(string plainText)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(ConfigurationManager.AppSettings["RSAPrivateKey"]);
                return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(plainText), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }
        }
    }
}
