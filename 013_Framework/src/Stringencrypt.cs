/*
 * Wraps SecurityHelper's DES calls with one constant key for both directions, so DecryptString
 * reverses what EncryptString produced.
 */
namespace Framework
{
    /// <summary>
    /// 可还原的字符串加密（如用户口令），以固定密钥走 SecurityHelper 的 DES 加解密。
    /// </summary>
    public static class Stringencrypt
    {
        private const string KEY = "Framework.Stringencrypt";

        public static string EncryptString(string value)
        {
            return SecurityHelper.DESEncrypt(value, KEY);
        }

        public static string DecryptString(string value)
        {
            return SecurityHelper.DESDecrypt(value, KEY);
        }
    }
}
