/*
 * Base IAction implementation that stores a Properties object plus title, id, next id and message
 * strings, all freely settable; Do and Undo are empty virtual methods, so subclasses supply the
 * behaviour.
 */
using Framework.Kernel;

namespace IxmeTor.ConfigWizard.Actions {
    public class ActionBase : IAction {
        private Properties _properties;
        private string _title;
        private string _id;
        private string _nextId;
        private string _message;

        /// <summary>
        /// Only Properties is set here; the string properties stay null until assigned.
        /// </summary>
        public ActionBase(Properties properties) {
            _properties = properties;
        }

        public Properties Properties {
            get { return _properties; }
            set { _properties = value; }
        }
        
        public string Title {
            get { return _title; }
            set { _title = value; }
        }

        public string Id {
            get { return _id; }
            set { _id = value; }
        }

        public string NextId {
            get { return _nextId; }
            set { _nextId = value; }
        }

        public string Message {
            get { return _message; }
            set { _message = value; }
        }

        public virtual void Do() { }

        /// <summary>
        /// Calling Undo on a subclass that doesn't override it has no effect.
        /// </summary>
        public virtual void Undo() { }

    }
}
