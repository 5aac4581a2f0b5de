/*
 * Exposes the machine name and a machine identifier. The identifier is the SID of the Windows
 * account domain. When the Windows identity call throws NotImplementedException, it falls back to
 * the contents of /etc/machine-id, trimmed of surrounding whitespace such as the trailing newline.
 */
using System;
using System.IO;
using System.Security.Principal;

namespace Framework.Win32
{
    public static partial class Computer
    {
        /// <summary>
        /// 计算机名称
        /// </summary>
        public static string Name
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// 计算机标识：Windows 上为本机帐户域的 SID，其它系统上为 /etc/machine-id。
        /// </summary>
        public static string SID
        {
            get
            {
                try
                {
                    return WindowsIdentity.GetCurrent().User.AccountDomainSid.Value;
                }
                catch (NotImplementedException)
                {
                    return File.ReadAllText("/etc/machine-id").Trim();
                }
            }
        }
    }
}
