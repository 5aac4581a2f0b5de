/*
 * Declares internal messaging: Send takes a Service.Message, and Query returns the messages that
 * match a where text. ChangeStatus marks one or several of an owner's message ids, and
 * GetMessageCount counts an owner's messages in a given state. MessageInfo pairs an owner with an
 * unread count.
 */
using System;
using System.Data;

namespace Framework
{
    /// <summary>
    /// 内部消息服务。
    /// </summary>
    public interface IMessageService
    {
        DataTable Query(string where);
        void Send(Service.Message message);
        void ChangeStatus(string owner, int id, MessageStatusType status);
        void ChangeStatus(string owner, int[] ids, MessageStatusType status);
        int GetMessageCount(string owner, MessageStatusType status);
    }

    /// <summary>
    /// The values form pairs of an action and its reverse: read against unread, and deleted against
    /// undeleted.
    /// </summary>
    public enum MessageStatusType
    {
        MarkAsReaded,
        MarkAsUnReaded,
        MarkAsDeleted,
        MarkAsUnDeleted
    }

    // In Framework.Service, its only users, so it hides no System.Windows.Forms.Message in the client.
    namespace Service
    {
        public class Message
        {
            /// <summary>
            /// Send_on takes the local time at construction, and Readed and Deleted start as false.
            /// </summary>
            public Message(string from, string to, string cc, string subject, string content, string type)
            {
                From = from;
                To = to;
                Cc = cc;
                Subject = subject;
                Content = content;
                Type = type;
                Send_on = DateTime.Now;
            }

            public string Type { get; set; }
            public string From { get; set; }
            public string To { get; set; }
            public string Cc { get; set; }
            public string Subject { get; set; }
            public string Content { get; set; }
            public DateTime Send_on { get; set; }
            public bool Readed { get; set; }
            public bool Deleted { get; set; }
        }
    }

    /// <summary>收件人及其未读消息数。</summary>
    public class MessageInfo
    {
        /// <summary>
        /// The setters are private, so Owner and Unread stay fixed once the object is built.
        /// </summary>
        public MessageInfo(string owner, int unread)
        {
            Owner = owner;
            Unread = unread;
        }

        public string Owner { get; private set; }
        public int Unread { get; private set; }
    }
}
