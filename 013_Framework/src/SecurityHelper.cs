/*
 * Hashes serializable objects with SHA-1 and wraps DES encryption and decryption for byte arrays
 * and for strings. The string overloads turn text into UTF-8 bytes, call the byte overloads, and
 * carry the ciphertext as Base64. DESDecrypt(string) therefore expects exactly what
 * DESEncrypt(string) produced with the same key. Each call hands the cipher work to
 * GenericSymmetricCryptor over a fresh DES instance.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Framework
{
    /// <summary>
    /// 安全哈希编码
    /// </summary>
    public class SecurityHelper
    {
        /// <summary>
        /// HashObject
        /// </summary>
        /// <param name="valueToHash">OBJECT哈希编码</param>
        public static string HashObject(Object valueToHash)
        {
            // A null argument is replaced by the void Type object, so every null hashes to the
            // same fixed string rather than failing in the serializer.
            valueToHash = valueToHash ?? typeof(void);

            SHA1 sha = new SHA1CryptoServiceProvider();
            // Serialization throws for objects whose type is not serializable.
            BinaryFormatter format = new BinaryFormatter();

            using (MemoryStream stm = new MemoryStream())
            {
                //序列化至内存流
                format.Serialize(stm, valueToHash);
                // The 20-byte SHA-1 digest of the serialized bytes becomes a 28-character Base64
                // string.
                return Convert.ToBase64String(
                    sha.ComputeHash(stm.ToArray()));
            }
        }

        #region DES加密解密

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="data">输入</param>
        /// <param name="key">密钥</param>
        /// <returns></returns>
        public static byte[] DESEncrypt(byte[] data, string key)
        {
            // Null yields null, and an empty array is returned as the same instance without being
            // encrypted.
            if (data == null) return null;
            if (data.Length == 0)
                return data;

            return new GenericSymmetricCryptor(DES.Create()).Encrypto(data, key);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] DESDecrypt(byte[] data, string key)
        {
            // These are the same guards as on encryption, so empty input decrypts to empty output.
            if (data == null) return null;
            if (data.Length == 0)
                return data;

            return new GenericSymmetricCryptor(DES.Create()).Decrypto(data, key);
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string DESEncrypt(string data, string key)
        {
            // A null string throws here. An empty string gives an empty array, which the byte
            // overload returns unencrypted, so the result is an empty string.
            byte[] buffer = Encoding.UTF8.GetBytes(data);
            return Convert.ToBase64String(DESEncrypt(buffer, key));
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string DESDecrypt(string data, string key)
        {
            // The input must be valid Base64, otherwise a FormatException is thrown before any
            // decryption.
            byte[] buffer = Convert.FromBase64String(data);
            return Encoding.UTF8.GetString(
                SecurityHelper.DESDecrypt(buffer, key));
        }
        #endregion
    }
}
