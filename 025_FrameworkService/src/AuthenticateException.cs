using System;
using System.Runtime.Serialization;

namespace Framework.Service
{
    /// <summary>
    /// 权限验证时，创造此错误
    /// </summary>
    [Serializable]
    public class AuthenticateException : Exception
    {
        /// <summary>
        /// 创建新实例
        /// </summary>
        public AuthenticateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 创建新实例
        /// </summary>
        public AuthenticateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 创建新实例
        /// </summary>
        public AuthenticateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
