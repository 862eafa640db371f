// Stand-in for the maker's ClassSecurity.Security (not to be had here): DES with the first eight
// bytes of the Key and IV text, the result as Base64 text. It makes no key of its own.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ClassSecurity
{
    public class Security
    {
        public string IV { get; set; }

        public string Key { get; set; }

        public string Encrypt(string text)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform encryptor = des.CreateEncryptor(EightBytes(Key), EightBytes(IV)))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static byte[] EightBytes(string text)
        {
            byte[] bytes = new byte[8];
            byte[] source = Encoding.ASCII.GetBytes(text ?? string.Empty);
            Array.Copy(source, bytes, Math.Min(8, source.Length));
            return bytes;
        }
    }
}
