/*
 * Checks and records a product license for this machine and sends registration requests to a
 * remote SOAP service. A license key is passed through Framework.Stringencrypt.DecryptString,
 * parsed as XML and checked against the embedded RSA public key as an XML digital signature. Its
 * elements are then copied into a shared properties dictionary, whose Status entry holds a
 * LicenseStatus name. Register either validates and stores a supplied key or posts machine details
 * to the register service. GetInfo re-checks the stored file and returns that same dictionary, and
 * a one-minute timer started in the constructor keeps running for the life of the instance.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Collections.Generic;
using Framework.Com.IxmeTor.RegisterService;
using System.Timers;
using System.Transactions;

namespace Framework.Service
{
    /// <summary>
    /// 用于产品授权与注册
    /// </summary>
    public sealed class ProductService : IProductService
    {
        #region local variable defines

        /// <summary>
        /// RSA public key in .NET XML key format, loaded in Valid to check license signatures.
        /// </summary>
        private static readonly string PUB_KEY_STRING = "<RSAKeyValue><Modulus>zmKJdub5m3Yh8FbO7gmDjODDx7L8kC5G5ESiIWn6DjkBUult/sJNdTywZkLi/jShZR55+ykM3j3l/kq3pRWdXjXzsJk5kd6ud4aOAH71afaj3OBKqFm2OHVdiXEsaFy3HQhpIxAxf6tV3Puf1vSAb/VbPBS5GhFBsV8FET0KgUE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        /// <summary>
        /// Replaces the URL the proxy reads from settings; it has no port, so the proxy's
        /// local-host rule, which needs port 1024 or higher, does not apply.
        /// </summary>
        private static readonly string REGISTER_SERVICE_URL = "http://registerservice.example/registerservice.asmx";
        private ILogger logger;
        private string fileName = string.Empty;
        /// <summary>
        /// Holds the last license check: the license's element values plus Status, SID and
        /// SystemTime; GetInfo hands this same instance to callers.
        /// </summary>
        private Dictionary<string, string> properties = new Dictionary<string, string>();
        /// <summary>
        /// Milliseconds: 60000 is one minute.
        /// </summary>
        private static readonly double TIMER_INTERVAL = 60000;//1分钟
        private Timer _timer;
        #endregion local variable defines

        public ProductService(ILoggerFactory log)
        {
            logger = log.CreateLogger<SystemService>("Framework");
            // Path of the license file; Save writes it and Verify(bool) reads it.
            fileName = Path.Combine(Framework.CommunicationContext.DefaultHttpApplication.ServerPath, "db\\Product.yap");
            _timer = new Timer(TIMER_INTERVAL);
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            // The timer starts at once and repeats, since AutoReset defaults to true.
            _timer.Start();
        }

        #region IProductService 成员

        /// <summary>
        /// 获得产品授权信息
        /// </summary>
        /// <returns>产品授权信息</returns>
        public Dictionary<string, string> GetInfo()
        {
            // Refreshes Status and SID without raising Verifyed.
            Verify(false);
            // Removed first because Dictionary.Add throws on an existing key.
            if (properties.ContainsKey("SystemTime")) properties.Remove("SystemTime");
            properties.Add("SystemTime", Framework.Win32.Computer.SystemTime.ToLongDateString());
            return properties;
        }

        /// <summary>
        /// 注册新的产品信息.
        /// </summary>
        /// <param name="info">需要注册的产品信息.</param>
        public void Register(Dictionary<string, string> info)
        {
            try
            {
                // A KeyCode entry means the caller already holds a key to check and store;
                // anything else is a registration request.
                if (info.ContainsKey("KeyCode"))
                {
                    //保存产品授权
                    SaveLicense(info);
                }
                else
                {
                    //注册产品授权
                    RegisterLicense(info);
                }
            }
            catch (LicenseException lex)
            {
                throw new RegisterException(lex.Message, lex);
            }
            catch (Exception ex)
            {
                // Every failure, including a rejected key, reaches the caller as RegisterException
                // with the original as the inner exception.
                throw new RegisterException(ex.Message, ex);
            }
        }

        /// <summary>
        /// 获得产品授权是否验证成功
        /// </summary>
        /// <returns></returns>
        public bool Verify()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Status ends as Unregister when the file is missing, as the carried status for a
        /// LicenseException, as InValid for any other failure such as bad XML or an unparsable
        /// date, and as Valid when Valid(keyCode) returns normally.
        /// </summary>
        private bool Verify(bool raise)
        {
            try
            {
                if (!File.Exists(fileName)) throw new LicenseException(LicenseStatus.Unregister);
                string keyCode = string.Empty;
                using (StreamReader reader = File.OpenText(fileName))
                {
                    keyCode = reader.ReadToEnd();
                }
                // Valid clears and refills properties, so the SID and Status set afterwards
                // survive; when the file is missing, nothing is cleared and earlier entries stay.
                Valid(keyCode);
                Set("Status", LicenseStatus.Valid.ToString());
            }
            catch (LicenseException lex)
            {
                Set("Status", lex.Status.ToString());
            }
            catch (Exception)
            {
                Set("Status", LicenseStatus.InValid.ToString());
            }
            // SID is always overwritten with this computer's SID, replacing the value copied from
            // the license.
            Set("SID", Framework.Win32.Computer.SID);
            //如果出现验证错误的情况执行事件通知
            if (Verifyed != null && Get("Status") != "Valid" && raise)
            {
                // Raised with a null sender and the live properties dictionary.
                Verifyed(null, new CommonEventArgs<Dictionary<string, string>>(properties));
            }
            return Get("Status") == "Valid";
        }

        /// <summary>
        /// 授权验证失败时触发的事件，一般用于失败警告
        /// </summary>
        public event EventHandler<CommonEventArgs<Dictionary<string, string>>> Verifyed;

        /// <summary>
        /// 保存授权文件
        /// </summary>
        /// <param name="info"></param>
        private void SaveLicense(Dictionary<string, string> info)
        {
            string keyCode = info["KeyCode"];
            Valid(keyCode);
            // Save runs only when Valid returns, so a rejected key never replaces the stored file.
            Save(keyCode);
        }

        /// <summary>
        /// 注册产品授权
        /// </summary>
        private void RegisterLicense(Dictionary<string, string> info)
        {
            // Dictionary.Add throws ArgumentException if the caller already supplied any of these
            // keys; Register wraps it as RegisterException.
            info.Add("ComputerName", Framework.Win32.Computer.Name);
            info.Add("SID", Framework.Win32.Computer.SID);
            info.Add("CpuId", Framework.Win32.Computer.CpuId);
            info.Add("HostId", Framework.Win32.Computer.HostIP);
            info.Add("HostMAC", Framework.Win32.Computer.HostMAC);
            info.Add("MainHardDiskId", Framework.Win32.Computer.MainHardDiskId);
            info.Add("SystemType", Framework.Win32.Computer.SystemType);
            info.Add("PhysicalMemory", Framework.Win32.Computer.PhysicalMemory);
            StringBuilder xml = new StringBuilder();
            xml.Append("<Root>");
            foreach (KeyValuePair<string, string> kvp in info)
            {
                // Each entry becomes an element named by its key with the value as text, and null
                // gives an empty element; SID=X becomes <SID>X</SID>.
                xml.AppendFormat("<{0}>{1}</{0}>", kvp.Key, kvp.Value == null ? "" : kvp.Value);
            }
            xml.Append("</Root>");

            // The proxy's constructor sets a URL from settings, which is replaced before the call.
            Framework.Com.IxmeTor.RegisterService.RegisterService srv = new Framework.Com.IxmeTor.RegisterService.RegisterService();
            try
            {
                srv.Url = REGISTER_SERVICE_URL;
                // The string reply is not used; a SOAP or transport error propagates as an
                // exception.
                srv.Regist(xml.ToString());
            }
            finally
            {
                // Dispose runs even when Regist throws.
                srv.Dispose();
            }
        }

        /// <summary>
        /// 授权验证
        /// </summary>
        /// <param name="keyCode">产品序列号.</param>
        private void Valid(string keyCode)
        {
            //清除现在产品授权信息
            properties.Clear();

            //载入验证公用密钥
            RSA pub = RSA.Create();
            pub.FromXmlString(PUB_KEY_STRING);

            //加载授权信息
            XmlDocument doc = new XmlDocument();
            // The key is trimmed because Save writes it with WriteLine, which adds a line break;
            // the decrypted text must be well-formed XML or LoadXml throws.
            doc.LoadXml(Framework.Stringencrypt.DecryptString(keyCode.Trim()));

            //数据签名认证
            if (!VerifyXmlDocument(pub, doc)) throw new LicenseException(LicenseStatus.InValid);


            //验证计算机SID是否匹配
            foreach (XmlElement element in doc.DocumentElement.ChildNodes)
            {
                // Every child element of the root becomes a property named after it, and a
                // repeated name keeps the last value; a non-element child fails the cast and ends
                // as InValid.
                Set(element.Name, element.InnerText);
            }
            // The license must carry this computer's SID; a missing SID reads as string.Empty and
            // fails the match.
            if (Framework.Win32.Computer.SID != Get("SID")) throw new LicenseException(LicenseStatus.InValid);

            //验证到期日
            string dt = Get("ExpiresDate");
            // An absent or empty ExpiresDate means no expiry; otherwise the date is parsed with
            // the current culture, and one earlier than the system time marks the license expired.
            if (!string.IsNullOrEmpty(dt) && DateTime.Parse(dt) < Framework.Win32.Computer.SystemTime)
                throw new LicenseException(LicenseStatus.DateExpires);
        }

        /// <summary>
        /// 验证授权证书文件
        /// </summary>
        /// <param name="key">验证密钥</param>
        /// <param name="doc">授权证书文档</param>
        /// <returns>验证成功或失败</returns>
        private bool VerifyXmlDocument(RSA key, XmlDocument doc)
        {
            // Create a SignedXml object.
            SignedXml signedXml = new SignedXml(doc);

            // Retrieve the value of the "Signature" element in the XML document.
            try
            {
                // Only the first Signature element in the xmldsig namespace is used; if none
                // exists or it cannot be loaded, the lookup or LoadXml throws and the document
                // counts as unsigned.
                XmlNode SignNode = doc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
                signedXml.LoadXml((XmlElement)SignNode);
            }
            catch
            {
                return false;
            }

            // Check the signature and return the result.               
            return signedXml.CheckSignature(key);
        }

        /// <summary>
        /// 设置授权信息
        /// </summary>
        /// <param name="property">属性名</param>
        /// <param name="val">属性值</param>
        private void Set(string property, string val)
        {
            // Adds or overwrites, so Set never throws on a repeated name.
            if (properties.ContainsKey(property))
            {
                properties[property] = val;
            }
            else
            {
                properties.Add(property, val);
            }
        }

        /// <summary>
        /// 获得授权信息
        /// </summary>
        /// <param name="property">属性名</param>
        /// <returns>属性值，没有则返回string.Empty</returns>
        private string Get(string property)
        {
            if (properties.ContainsKey(property))
            {
                return properties[property];
            }
            return string.Empty;
        }

        /// <summary>
        /// 保存授权文件
        /// </summary>
        /// <param name="keyCode">授权证书文档.</param>
        private void Save(string keyCode)
        {
            // Any earlier license file is removed before the new one is written.
            if (File.Exists(fileName)) File.Delete(fileName);
            using (StreamWriter sr = File.CreateText(fileName))
            {
                // WriteLine appends a line break, which Valid removes with Trim when the file is
                // read back.
                sr.WriteLine(keyCode);
                sr.Close();
            }
        }

        /// <summary>
        /// 定时检查使用期限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread once a minute.
            Verify();
        }

        #region fields

        /// <summary>
        /// 授权状态
        /// </summary>
        private enum LicenseStatus
        {
            /// <summary>
            /// 合法
            /// </summary>
            Valid = 0,
            /// <summary>
            /// 未注册
            /// </summary>
            Unregister = 1,
            /// <summary>
            /// 非法
            /// </summary>
            InValid = 2,
            /// <summary>
            /// 期限到期
            /// </summary>
            DateExpires = 3
        }

        /// <summary>
        /// 授权异常类
        /// </summary>
        private class LicenseException : Exception
        {
            /// <summary>
            /// Carries the LicenseStatus that Verify(bool) copies into the Status property.
            /// </summary>
            public LicenseException(LicenseStatus status)
            {
                _status = status;
            }

            public LicenseException(LicenseStatus status, string message)
                : base(message)
            {
            }


            public LicenseStatus Status
            {
                get { return _status; }
                set { _status = value; }
            }
            private LicenseStatus _status = LicenseStatus.InValid;
        }

        #endregion fields
    }
}
