/*
 * Keeps the connection string in the current session rather than in a field, so inherited methods
 * that read ConnectionString, including GetConnection, reach whichever database Connect last chose
 * for that session.
 */
using System.Data.Common;

namespace Framework.Service
{
    public class DaoServiceEx : DaoService
    {
        private ISessionService sessionService;

        public DaoServiceEx(ILoggerFactory log, ISessionService sessionService, string provider, string server, bool integrated, string uid, string pwd)
            : base(log, provider, server, integrated, uid, pwd)
        {
            this.sessionService = sessionService;
        }


        override internal string ConnectionString
        {
            get
            {
                // Connect must already have stored a value for this session, since the stored
                // entry is converted with ToString.
                return sessionService.CurrentSession["CONNECTION_STRING"].ToString();
            }
            set
            {
                sessionService.CurrentSession["CONNECTION_STRING"] = value;
            }
        }
    }
}
