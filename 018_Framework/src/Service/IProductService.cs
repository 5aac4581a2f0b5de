/*
 * Declares a licensing contract that hands out and takes back string name/value pairs (GetInfo,
 * Register) and answers a yes/no check (Verify); RegisterException wraps a failed registration
 * with its inner cause.
 */
using System;
using System.Collections.Generic;

namespace Framework.Service
{
    /// <summary>
    /// 产品授权服务。
    /// </summary>
    public interface IProductService
    {
        Dictionary<string, string> GetInfo();
        void Register(Dictionary<string, string> info);
        bool Verify();
    }

    /// <summary>
    /// 产品注册失败。
    /// </summary>
    [Serializable]
    public class RegisterException : Exception
    {
        public RegisterException(string message, Exception innerException) : base(message, innerException) { }
    }
}
