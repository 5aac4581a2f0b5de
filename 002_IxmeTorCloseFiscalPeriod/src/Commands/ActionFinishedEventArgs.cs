/*
 * Carries the outcome of one finished action to event handlers: which action it was, how many
 * actions there are in total, and a message. All three are fixed at construction and read-only
 * afterwards.
 */
using System;

namespace IxmeTor.CloseFiscalPeriod.Commands
{
    public class ActionFinishedEventArgs : EventArgs
    {
        private int _actionIndex;
        private string _message;
        private int _totalActions;

        public int ActionIndex {
            get {
                return this._actionIndex;
            }
        }
        public string Message {
            get {
                return this._message;
            }
        }
        public int TotalActions {
            get {
                return this._totalActions;
            }
        }

        /// <summary>
        /// The values are stored unchecked, so nothing here keeps actionIndex within totalActions.
        /// </summary>
        public ActionFinishedEventArgs(int actionIndex, int totalActions, string message) {
            this._actionIndex = actionIndex;
            this._totalActions = totalActions;
            this._message = message;
        }
    }
}
