/*
 * Base IAction whose Do and Undo do nothing until a subclass overrides them; Id and NextId are
 * read-only, so only subclasses can set them through the protected id and nextId fields.
 */
using Framework.Kernel;

namespace IxmeTor.ClosePeriod.Actions
{
	public class ActionBase : IAction
	{
		protected string title = string.Empty;
		protected string id = string.Empty;
		protected string nextId = string.Empty;		
		
		public ActionBase()
		{
		}
		#region IAction Members
		public string Title {
			get {
				return title;
			}
			set { title = value; }
		}
		public string Id {
			get { return id; }
		}
		public string NextId { 
			get { return nextId; }
		}
		
		public virtual void  Do(Properties properties)
		{
		}
		
		public virtual void  Undo(Properties properties)
		{
		}
		
		#endregion
	}
}
