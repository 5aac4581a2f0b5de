// Stand-in for the proxy of the web server's configuration web service (<site>/WebService.asmx), which
// can't be had here: it has the members the callers use, and every call fails (005's WriteConfig then
// writes its settings to webserver\db\config.yap instead).
using System;
using System.ComponentModel;

namespace ixmetor.Config
{
    public class WebService : Component
    {
        public string Url { get; set; }

        public int Timeout { get; set; }

        public void Config(string json)
        {
            throw new NotSupportedException("The configuration web service is not available: " + Url);
        }
    }

    public class WebInvokeCompletedEventArgs : AsyncCompletedEventArgs
    {
        public WebInvokeCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class GetCompanyListCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetCompanyListCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class CheckNewVerCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CheckNewVerCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }
}
