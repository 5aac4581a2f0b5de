// Stand-in for the proxy of the outside IP look-up web service (GetAddressByIP.asmx), which can't be
// had here: it has the members the callers use, and a look-up always fails.
using System;
using System.ComponentModel;

namespace Framework.Win32.WebService
{
    public class GetAddressByIP : Component
    {
        public string Url { get; set; }

        public string GetAddress(string ip)
        {
            throw new NotSupportedException("The IP look-up web service is not available: " + Url);
        }
    }

    public class GetAddressCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetAddressCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class GetIpListByAddressCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetIpListByAddressCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }
}
