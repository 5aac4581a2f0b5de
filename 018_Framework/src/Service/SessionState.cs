/*
 * Holds one session's key/value data in a Hashtable and tracks idleness as a simple counter. Every
 * change through the indexer, Remove or RemoveAll raises ValueChanged. Reading IsTimeouted
 * advances the counter and Activate resets it, so callers are expected to poll IsTimeouted
 * periodically and call Activate on user activity.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Framework.Service
{
    [Serializable]
    public class SessionState : ISessionState
    {
        private int activeTime;
        private int timeout;
        private Hashtable values;

        /// <summary>
        /// Subscribers are excluded from serialization, so a deserialized instance starts with no
        /// listeners until handlers are attached again.
        /// </summary>
        [NonSerialized]
        private EventHandler valueChangedHandler;

        public SessionState(int timeout, Hashtable value)
        {
            this.timeout = timeout;
            this.values = value;
        }

        public event EventHandler ValueChanged
        {
            add
            {
                valueChangedHandler += value;
            }
            remove
            {
                valueChangedHandler -= value;
            }
        }

        private void Notify()
        {
            if (valueChangedHandler != null)
                valueChangedHandler(this, EventArgs.Empty);
        }

        public bool IsTimeouted
        {
            get 
            {
                // Each read counts as one tick, so with timeout 3 the fourth read after Activate
                // returns true.
                activeTime++;
                return activeTime > timeout;
            }
        }

        public void Activate()
        {
            this.activeTime = 0;
        }

        public object this[string key]
        {
            get
            {
                // A missing key yields null from Hashtable rather than throwing.
                return this.values[key];
            }
            set
            {
                this.values[key] = value;
                Notify();
            }
        }

        public void RemoveAll()
        {
            // Five session keys survive the clear; a key that was absent comes back as an entry
            // with a null value.
            object sessionID = this.values["Framework.SessionService.SessionID"];
            object userName = this.values["Framework.SessionService.CurrentUser"];
            object clientAddress = this.values["Framework.SessionService.ClientAddress"];
            object key = this.values["Framework.SessionService.EncryptKey"];
            object loggingTime = this.values["Framework.SessionService.LoggingTime"];

            this.values.Clear();

            this.values["Framework.SessionService.SessionID"] = sessionID;
            this.values["Framework.SessionService.CurrentUser"] = userName;
            this.values["Framework.SessionService.ClientAddress"] = clientAddress;
            this.values["Framework.SessionService.EncryptKey"] = key;
            this.values["Framework.SessionService.LoggingTime"] = loggingTime;

            Notify();
        }

        public void Remove(string key)
        {
            this.values.Remove(key);
            Notify();
        }

    }
}
