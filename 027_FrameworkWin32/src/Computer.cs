using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Management;
using System.Security.Cryptography;
using Framework;
using System.IO;
using win32=Microsoft.Win32;
using Framework.Win32.WebService;
using System.Net.NetworkInformation;

namespace Framework.Win32
{
public static partial class Computer
{ 
    [DllImport("Iphlpapi.dll")]
    private static extern int SendARP(Int32 dest, Int32 host, ref Int64 mac, ref Int32 length);
    [DllImport("Ws2_32.dll", EntryPoint = "inet_addr")]
    private static extern Int32 Net_addr(string ip);
    /// <summary>
    /// 本机主机名称
    /// </summary>
    public static string HostName
    {
        get
        {
            return Dns.GetHostName();
        }
    }

    /// <summary>
    /// CPU的序列号
    /// </summary>
    public static string CpuId
    {
        get
        {
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();
            string strId = null;
            foreach (ManagementObject mo in moc)
            {
                strId = mo.Properties["ProcessorID"].Value.ToString();
                break;
            }
            return strId;
        }
    }

    /// <summary>
    /// 主硬盘的ID
    /// </summary>
    public static string MainHardDiskId
    {
        get
        {
            ManagementObjectSearcher querySF = new ManagementObjectSearcher(@"SELECT * FROM Win32_PhysicalMedia");
            string strId=null;
            foreach (ManagementObject mo in querySF.Get())
            {
                strId = mo["SerialNumber"].ToString().Trim();
                break;
            }
            return strId;
        }
    }

    /// <summary>
    /// 主机IP
    /// </summary>
    public static string HostIP
    {
        get
        {
            string hostip = string.Empty;
            IPAddress[] arrIP = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            return arrIP[0].ToString();
        }
    }

    /// <summary>
    /// 主机MAC地址
    /// </summary>
    public static string HostMAC
    {
        get
        {
            string hostmac = string.Empty;
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (((Boolean)mo["IPEnabled"]) == true)
                    hostmac = mo["MacAddress"].ToString();
            }
            return hostmac;
        }
    }

    /// <summary>
    /// 获客户端的MAC
    /// </summary>
    /// <param name="HostIP">The host IP.</param>
    /// <param name="CustomerIP">The customer IP.</param>
    public static string GetCustomerMacInfo(string HostIP, string CustomerIP)
    {   
        Int32 ldest = Net_addr(CustomerIP);
        Int32 lhost = Net_addr(HostIP);
        Int64 macinfo = new Int64();
        Int32 len = 6;

        SendARP(ldest, 0, ref macinfo, ref len);

        string srcmac = Convert.ToString(macinfo, 16);
        if (srcmac.Length < 12)
        {
            srcmac = srcmac.PadLeft(12, '0');
        }

        string mac = string.Empty;
        if (srcmac != "000000000000" && srcmac.Length == 12)
        {
            string a = srcmac.Substring(10, 2);
            string b = srcmac.Substring(8, 2);
            string c = srcmac.Substring(6, 2);
            string d = srcmac.Substring(4, 2);
            string e = srcmac.Substring(2, 2);
            string f = srcmac.Substring(0, 2);
            mac = a + "-" + b + "-" + c + "-" + d + "-" + e + "-" + f;
        }

        return mac.ToUpper();
    }

    /// <summary>
    /// 根据IP地址查询区域
    /// </summary>
    public static string GetAddressByIp(string ip)
    {
        Framework.Win32.WebService.GetAddressByIP service = new Framework.Win32.WebService.GetAddressByIP();

        service.Url = "http://www.ipsearch.example/IpSearch/GetAddressByIP.asmx";

        return service.GetAddress(ip).ToString();
    }
    /// <summary>
    /// 获取 系统类型
    /// </summary>
    public static string SystemType
    {
        get
        {
            try
            {
                string OSType = "";
                ManagementClass ComputerClassManagement;
                ManagementObjectCollection ComputerClassManagementReturn;
                ManagementObject ComputerTmpObject;
                ComputerClassManagement = new ManagementClass("Win32_ComputerSystem");
                ComputerClassManagementReturn = ComputerClassManagement.GetInstances();
                foreach (ManagementObject ComputerTmpObject_loopVariable in ComputerClassManagementReturn)
                {
                    ComputerTmpObject = ComputerTmpObject_loopVariable;
                    OSType = ComputerTmpObject["SystemType"].ToString();
                }
                ComputerClassManagementReturn = null;
                ComputerClassManagement = null;
                return OSType;
            }
            catch
            {
                return "unknow";
            }
            finally
            {
            }
        }
    }
    /// <summary>
    /// 返回物理内存信息
    /// </summary>
    public static string PhysicalMemory
    {
        get
        {
            try
            {
                string physicalMemory = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection mn = mc.GetInstances();
                foreach (ManagementObject mo in mn)
                {
                    physicalMemory = mo["TotalPhysicalMemory"].ToString();
                }
                mn = null;
                mc = null;
                return physicalMemory;
            }
            catch
            {
                return "unknow";
            }
            finally
            {
            }
        }
    }
    /// <summary>
    /// 获取系统安装时间
    /// </summary>
    public static DateTime SystemTime
    {
        get
        {
            DateTime soft_time = DateTime.MinValue;
            int loopLimit = 20;
            string folder_path = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // Other systems have no System folder: the runtime's own folder of system DLLs stands for it.
            if (folder_path.Length == 0) folder_path = Path.GetDirectoryName(typeof(object).Assembly.Location);
            foreach (string f in Directory.GetFiles(folder_path, "*.dll"))
            {
                if (loopLimit-- == 0) break;
                DateTime utime = File.GetLastAccessTime(f);
                if (utime > soft_time) soft_time = utime;
            }
            return soft_time;
        }
    }
}

namespace WebService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetAddressCompletedEventHandler(object sender, GetAddressCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetIpListByAddressCompletedEventHandler(object sender, GetIpListByAddressCompletedEventArgs e);
}
}
