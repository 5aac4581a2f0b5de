/*
 * Base action whose Do and Undo are empty and overridable; Title can be set by anyone, while Id
 * and NextId have only getters, so only derived classes can assign them through the protected
 * fields.
 */
using Framework.Kernel;

namespace IxmeTor.CloseFiscalPeriod.Actions
{
	public class ActionBase : IAction
	{
        /// <summary>
        /// The fields start as empty strings rather than null, so the getters return empty strings
        /// until something assigns them.
        /// </summary>
        protected string title = string.Empty;
        protected string id = string.Empty;
        protected string nextId = string.Empty;

        public ActionBase()
		{
		}

        public string Title
        {
            get {
                return title;
            }
            set {
                title = value;
            }
        }

        public string Id
        {
            get { return id; }
        }

        public string NextId
        {
            get { return nextId; }
        }

        #region IAction Members
        public virtual void Do(Properties properties) {
            
        }

        public virtual void Undo(Properties properties) {
        }

        #endregion
    }
}
