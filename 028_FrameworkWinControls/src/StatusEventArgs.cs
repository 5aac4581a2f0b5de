/*
 * Carries a status change as an old and a new value, typed as object, plus a Cancel flag that
 * starts false and can be set by whoever handles the event.
 */
using System;

namespace Framework.WinControls
{
	/// <summary>
	/// StatusEventArgs ◊¥Ã¨¿‡Ê
	/// </summary>
	public class StatusEventArgs : EventArgs
	{
		#region Ω¿Ω”I
		private object oldStatus = null;
		private object newStatus = null;
		private bool cancel = false;
		#endregion

		#region ππ‘Ï∫Ží∑ª
		/// <summary>
		/// Either value may be null, as when nothing was selected before or nothing matches now.
		/// </summary>
		public StatusEventArgs(object oldStatus, object newStatus)
		{
			this.oldStatus = oldStatus;
			this.newStatus = newStatus;
		}
		#endregion

		#region Õ‚‘∆Ù
		public bool Cancel
		{
			get{return cancel;}
			set{cancel = value;}
		}
		public object OldStatus
		{
			get{return oldStatus;}
			set{oldStatus = value;}
		}
		public object NewStatus
		{
			get{return newStatus;}
			set{newStatus = value;}
		}
		#endregion
	}
}
