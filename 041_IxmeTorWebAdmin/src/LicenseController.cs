/*
 * Produces a registration key code. Register shows Computer.SID and three registration types, and
 * KeyCode shows a page without data. GetCode packs the submitted form fields and fixed values into
 * an XML document, sends it to the registration service and shows the returned code on the keycode
 * view. Register and KeyCode skip SecurityFilter so they work without a login, and GetCode
 * failures go to the RegisterError rescue view.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Castle.MonoRail.Framework;
using Castle.Windsor;
using Framework.CommunicationContext;
using Framework.Service;

using System.Collections;
using System.Security.Cryptography;
using Framework.Win32;


namespace IxmeTor.Web.Admin
{
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    public class LicenseController : SmartDispatcherController
    {
        
        [Layout("master")]
        public void Index()
        {

        }
        [SkipFilter]
        public void Register()
        {

            // The value shown here is expected back as the "SID" request parameter in GetCode.
            PropertyBag.Add("SID", Framework.Win32.Computer.SID);

            // Each label is paired with the code 1, 2 or 3. GetCode copies the submitted "type"
            // into the XML as it is.
            IList registerType = new RegisterType[]
            {
                new RegisterType("注册正式版",1),
                new RegisterType("重新注册正式版",2),
                new RegisterType("注册试用版",3)
            };
            PropertyBag.Add("registerType", registerType);
        }
        [SkipFilter]
        public void KeyCode()
        {
            
        }

        [Rescue("RegisterError")]
        public void GetCode()
        {
         

            Dictionary<string, string> RegInfo = new Dictionary<string, string>();
            RegInfo.Add("Name", Request.Params["name"]);
            RegInfo.Add("Tel", Request.Params["phone"]);
            RegInfo.Add("Address", Request.Params["address"]);
            RegInfo.Add("Mail", Request.Params["email"]);
            RegInfo.Add("Mail2", Request.Params["email1"]);
            RegInfo.Add("SerialNumber", Request.Params["serial"]);
            RegInfo.Add("ComputerName", Framework.Win32.Computer.Name);
            RegInfo.Add("SID", Request.Params["SID"]);
            RegInfo.Add("ProductName", "");
            RegInfo.Add("Version", "");
            RegInfo.Add("UseProductName", "");
            RegInfo.Add("UseVersion", "");
            RegInfo.Add("Type",Request.Params["type"]);
            RegInfo.Add("Module", "*");
            RegInfo.Add("Users", "1");
            RegInfo.Add("RegisterDate", System.DateTime.Today.ToString());
            // The expiry is always 30 days after today, whichever registration type was chosen.
            RegInfo.Add("ExpiresDate", System.DateTime.Today.AddDays(30).ToString());
            RegInfo.Add("PurchaseDate", System.DateTime.Today.ToString());
            RegInfo.Add("Dealer", "");
            RegInfo.Add("CustomerID", Request.Params["email"]);
            RegInfo.Add("Password", "password");


            StringBuilder xml = new StringBuilder();
            xml.Append("<Root>");
            foreach (KeyValuePair<string, string> o in RegInfo)
            {
                // Each entry becomes <Key>value</Key> under <Root>. A null value gives an empty
                // element, and other values are escaped, so "a&b" becomes "a&amp;b" and cannot
                // break the XML.
                xml.AppendFormat("<{0}>{1}</{0}>", o.Key, o.Value == null ? "" : System.Security.SecurityElement.Escape(o.Value));
            }
            xml.Append("</Root>");
            // The service object is disposed when the using block ends, after its result is in the
            // property bag and the view is chosen.
            using (global::Framework.Com.IxmeTor.RegisterService.RegisterService registerservice = new global::Framework.Com.IxmeTor.RegisterService.RegisterService())
            {
                PropertyBag.Add("SerialNumber", Request.Params["serial"]);
                PropertyBag.Add("KeyCode", registerservice.Regist(xml.ToString()));
             
                RenderView("keycode");
            }

           }

    }
    /// <summary>
    /// Pairs a display label with a numeric code. Both can still be changed after construction.
    /// </summary>
    public class RegisterType
    {
        private string _key;
        private int _value;
        public RegisterType(string key,int value)
        {
            _key = key;
            _value = value;
        }
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
    }
}
