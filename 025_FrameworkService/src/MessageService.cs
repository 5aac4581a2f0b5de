/*
 * Stores messages and per-recipient entries through active record sets, updates read and deleted
 * flags, and counts an owner's entries by state. Send writes one message row plus one messageEntry
 * row for each email address the pattern finds in To, saves them together, then raises
 * ReceiveMessage. ChangeStatus updates flags, saves, and then raises StatusChanged with the
 * owner's unread count from GetMessageCount, so subscribers see the count after the change.
 */
namespace Framework.Service{
    using System;
    using System.Data;
    using System.Linq;
    using Framework.ActiveRecord;
    using System.Text.RegularExpressions;

    [Serializable]
    public class MessageService : IMessageService
    {
        /// <summary>
        /// Matches email-like tokens: a local part, an @, then either a bracketed numeric host
        /// prefix or dotted name labels, ending in a 2 to 4 letter or 1 to 3 digit final part.
        /// </summary>
        private const string PATTERN = @"([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)";
        private ILogger logger;

        public MessageService(ILoggerFactory log)
        {
            logger = log.CreateLogger<MessageService>("MessageService");
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region IMessageService 成员

        /// <summary>
        /// Private backing events behind the public add and remove accessors. Send and ChangeStatus
        /// raise them with a null sender.
        /// </summary>
        private event EventHandler<CommonEventArgs<Message>> ReceiveMessageEvent;
        public event EventHandler<CommonEventArgs<Message>> ReceiveMessage
        {
            add { ReceiveMessageEvent += value; }
            remove { ReceiveMessageEvent -= value; }
        }

        private event EventHandler<CommonEventArgs<MessageInfo>> StatusChangedEvent;
        public event EventHandler<CommonEventArgs<MessageInfo>> StatusChanged
        {
            add { StatusChangedEvent += value; }
            remove { StatusChangedEvent -= value; }
        }

        public DataTable Query(string where)
        {
            ActiveRecordset ars = new ActiveRecordset("ds_list_message");
            return ars.Find(where).Tables[0];
        }

        public void Send(Message message)
        {
            ActiveRecordset ars = new ActiveRecordset("ds_message");

            DataRow drMessage = ars.New();
            drMessage["type"] = message.Type;
            drMessage["from"] = message.From;
            drMessage["to"] = message.To;
            drMessage["cc"] = message.Cc;
            drMessage["subject"] = message.Subject;
            drMessage["content"] = message.Content;
            drMessage["send_on"] = message.Send_on;
            ars.Add(drMessage);

            Regex r = new Regex(PATTERN);

            // test email for match
            MatchCollection mc = r.Matches(message.To);            
            foreach (Match m in mc)
            {
                DataRow drEntry = ars.New(drMessage, "messageEntry");
                drEntry["owner"] = m.Value;
                drEntry["readed"] = message.Readed;
                drEntry["deleted"] = message.Deleted;
                ars.Add(drEntry);
            }

            ars.Save();

            // 信息发送成功,触发ReceiveMessage事件通知信息收件人
            if (this.ReceiveMessageEvent != null)
            {
                ReceiveMessageEvent(null, new CommonEventArgs<Message>(message));
            }            
        }

        public void ChangeStatus(string owner, int id, MessageStatusType status)
        {
            ChangeStatus(owner, new int[] { id }, status);
        }

        /// <summary>
        /// The sign of the first id picks the table: positive means messageEntry ids, zero or
        /// negative means message ids. Every id is then made positive in the caller's array, so
        /// {-3, -7} updates message rows 3 and 7. An empty array returns without raising
        /// StatusChanged. A status outside the switch changes no rows but still saves and raises
        /// the event.
        /// </summary>
        public void ChangeStatus(string owner, int[] ids, MessageStatusType status)
        {
            if (ids.Length <= 0)
                return;
            string tablename = ids[0] > 0 ? "messageEntry" : "message";
            for (int i = 0; i < ids.Length; i++)
                ids.SetValue(Math.Abs(ids[i]), i);
           
            ActiveRecordset ars = new ActiveRecordset(tablename);

            DataTable dt = ars.Find(ids).Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                switch (status)
                { 
                    case MessageStatusType.MarkAsReaded:
                        dr["readed"] = 1;
                        break;
                    case MessageStatusType.MarkAsUnReaded:
                        dr["readed"] = 0;
                        break;
                    case MessageStatusType.MarkAsDeleted:
                        dr["deleted"] = 1;
                        break;
                    case MessageStatusType.MarkAsUnDeleted:
                        dr["deleted"] = 0;
                        break;
                }
            }
            ars.Save();

            // 触发StatusChanged事件
            MessageInfo info = new MessageInfo(owner, this.GetMessageCount(owner, MessageStatusType.MarkAsUnReaded));        
            if (this.StatusChangedEvent != null)
            {
                this.StatusChangedEvent(null, new CommonEventArgs<MessageInfo>(info));
            }
            
        }

        /// <summary>
        /// Builds a messageEntry filter for the owner; the read and unread counts also exclude
        /// deleted entries. A status outside the four cases leaves the format string empty, so
        /// Count is called with an empty filter.
        /// </summary>
        public int GetMessageCount(string owner, MessageStatusType status)
        {           
            string sql = string.Empty;
            switch (status)
            { 
                case MessageStatusType.MarkAsReaded:
                    sql = "[owner]='{0}' and [readed]='1' and [deleted]='0'";
                    break;
                case MessageStatusType.MarkAsUnReaded:
                    sql = "[owner]='{0}' and [readed]='0' and [deleted]='0'";
                    break;
                case MessageStatusType.MarkAsDeleted:
                    sql = "[deleted]='1' and [owner]='{0}'";
                    break;
                case MessageStatusType.MarkAsUnDeleted:
                    sql = "[deleted]='0' and [owner]='{0}'";
                    break;
            }
            return new ActiveRecordset("messageEntry").Count(string.Format(sql, EscapeSql(owner)));
        }

        #endregion
    }
}
