/*
 * Encrypts and decrypts byte arrays with any SymmetricAlgorithm passed in. Both the key and the IV
 * are derived from the SHA256 hash of a text key, so the same text always yields the same
 * transform. Both directions share Transform, which writes the whole input through a CryptoStream
 * into memory.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Framework
{
    /// <summary>
    /// 对称加密：密钥与初始向量都由密钥文本的 SHA256 散列取得。
    /// </summary>
    public class GenericSymmetricCryptor
    {
        private readonly SymmetricAlgorithm algorithm;

        public GenericSymmetricCryptor(SymmetricAlgorithm algorithm)
        {
            this.algorithm = algorithm;
        }

        public byte[] Encrypto(byte[] data, string key)
        {
            return Transform(data, key, true);
        }

        public byte[] Decrypto(byte[] data, string key)
        {
            return Transform(data, key, false);
        }

        private byte[] Transform(byte[] data, string key, bool encrypt)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create()) hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            // The key takes the first KeySize/8 hash bytes and the IV the last BlockSize/8.
            // Example: a 256-bit key with a 128-bit block uses all 32 bytes as key and bytes 16 to
            // 31 as IV. A key longer than 256 bits makes Copy throw.
            byte[] rgbKey = new byte[algorithm.KeySize / 8];
            byte[] rgbIV = new byte[algorithm.BlockSize / 8];
            System.Array.Copy(hash, rgbKey, rgbKey.Length);
            System.Array.Copy(hash, hash.Length - rgbIV.Length, rgbIV, 0, rgbIV.Length);
            using (ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor(rgbKey, rgbIV) : algorithm.CreateDecryptor(rgbKey, rgbIV))
            using (MemoryStream stream = new MemoryStream())
            {
                // Disposing the CryptoStream writes the final padded block into stream, so ToArray
                // runs only after this block ends.
                using (CryptoStream crypto = new CryptoStream(stream, transform, CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                }
                return stream.ToArray();
            }
        }
    }
}
