/*
 * Lists the live connections of one account, or of all accounts, for the system area's connect
 * pages. GetConnectList takes IConnectService from the application's Windsor container, parses its
 * reply as a JSON object and maps each entry to a ConnInfo. Index pages that list by 20, and
 * AccountOptController reuses it for an account's page in pages of 10. Every action passes the
 * security filter first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using Framework;
using Framework.CommunicationContext;
using Framework.Service;
using Nii.JSON;
using Framework.Win32;

namespace IxmeTor.Web.Admin
{
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [ControllerDetails("connect", Area = "system")]
    public class ConnectController : SmartDispatcherController
    {
        public void Index(string number)
        {
            PropertyBag["connectList"] = PaginationHelper.CreatePagination(GetConnectList(number), 20);
        }

        /// <summary>
        /// Empty action; only its view is rendered.
        /// </summary>
        public void List(string accountNumber) { }

        /// <summary>
        /// Both null and empty number mean every connection; otherwise only that account's
        /// connections are returned. The reply is wrapped in a new JSONObject and each entry is
        /// read as a nested object, with missing fields becoming empty strings.
        /// </summary>
        public IList GetConnectList(string number)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            IConnectService connectService = container.Resolve<IConnectService>();
            JSONObject info = new JSONObject();
            if (number != String.Empty && number != null)
                info = new JSONObject(connectService.GetConnects(number));
            else
                info = new JSONObject(connectService.GetConnects());
            List<ConnInfo> data = new List<ConnInfo>();
            for (int i = 0; i < info.Count; i++)
            {
                ConnInfo conn = new ConnInfo();
                JSONObject ack = info.getJSONObject(info[i]);
                conn.SessionId = ack.optString("sessionId", "");
                conn.Number = ack.optString("number", "");
                conn.UserName = ack.optString("userName", "");
                conn.UserNumber = ack.optString("userNumber", "");
                conn.ClientAddress = ack.optString("clientAddress", "");
                conn.LoggingTime = ack.optString("loggingTime", "");
                data.Add(conn);
            }
            return data;
        }

        /// <summary>
        /// One connection row for the view; every field is a plain string copied from the service
        /// reply.
        /// </summary>
        public class ConnInfo
        {
            private string clientAddress;
            private string sessionId;
            private string number;
            private string userName;
            private string userNumber;
            private string loggingTime;

            public ConnInfo() { }

            /// <summary>
            /// Setting the last two through their fields rather than the properties has the same
            /// effect, since each setter only stores the value.
            /// </summary>
            public ConnInfo(string sessionId, string number, string userNumber, string userName, string clientAddress, string loggingTime)
            {
                SessionId = sessionId;
                Number = number;
                UserNumber = userNumber;
                UserName = userName;
                this.clientAddress = clientAddress;
                this.loggingTime = loggingTime;
            }

            public string SessionId
            {
                get { return sessionId; }
                set { sessionId = value; }
            }

            public string Number
            {
                get { return number; }
                set { number = value; }
            }

            public string UserNumber
            {
                get { return userNumber; }
                set { userNumber = value; }
            }

            public string UserName
            {
                get { return userName; }
                set { userName = value; }
            }

            public string ClientAddress
            {
                get { return clientAddress; }
                set { clientAddress = value; }
            }

            public string LoggingTime
            {
                get { return loggingTime; }
                set { loggingTime = value; }
            }
        }
    }
}
