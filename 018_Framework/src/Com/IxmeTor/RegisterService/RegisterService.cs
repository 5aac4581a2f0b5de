using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Framework.Com.IxmeTor.RegisterService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RegisterServiceSoap", Namespace="http://registerservice.example/")]
    public class RegisterService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RegistOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public RegisterService() {
            this.Url = global::Framework.Com.IxmeTor.RegisterService.Properties.Settings.Default.Framework_ServerComponents_com_ixmetor_registerservice_RegisterService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event RegistCompletedEventHandler RegistCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://registerservice.example/Regist", RequestNamespace="http://registerservice.example/", ResponseNamespace="http://registerservice.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Regist(string xmlData) {
            object[] results = this.Invoke("Regist", new object[] {
                        xmlData});
            return ((string)(results[0]));
        }
        
        public void RegistAsync(string xmlData) {
            this.RegistAsync(xmlData, null);
        }
        
        public void RegistAsync(string xmlData, object userState) {
            if ((this.RegistOperationCompleted == null)) {
                this.RegistOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistOperationCompleted);
            }
            this.InvokeAsync("Regist", new object[] {
                        xmlData}, this.RegistOperationCompleted, userState);
        }
        
        private void OnRegistOperationCompleted(object arg) {
            if ((this.RegistCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistCompleted(this, new RegistCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
