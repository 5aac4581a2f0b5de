using System;

namespace IxmeTor.ClosePeriod.Commands
{
	/// <summary>
	/// Outcome of one finished action. InfoListPanel treats only an exact empty Message as success;
	/// null or any other text is shown as a failure.
	/// </summary>
	public class ActionFinishedEventArgs : EventArgs
	{
    
		/// <summary>
		/// Actions that have executed
		/// </summary>
		public int ActionIndex {
			get { return _actionIndex; }
		}
		int _actionIndex = 0;
    
		/// <summary>
		/// Mensaje producido por la acción.
		/// Si "" entonces no hubo error.
		/// </summary>
		public string Message {
			get { return _message; }
		}
		string _message = "";

		/// <summary>
		/// Actions total
		/// </summary>
		public int TotalActions {
			get { return _totalActions; }
		}
		int _totalActions = 0;
    
		public ActionFinishedEventArgs(int actionIndex, int totalActions, string message)
		{
			_actionIndex = actionIndex;
			_totalActions = totalActions;
			_message = message;
		}		
	}
}
