/*
 * Event data holding an action's index, the total action count and a message, all fixed at
 * construction and exposed read-only.
 */
using System;

namespace IxmeTor.ConfigWizard {
    public class ActionFinishedEventArgs : EventArgs {
        private int _actionIndex;
        private string _message;
        private int _totalActions;

        public int ActionIndex {
            get { return _actionIndex; }
        }

        public string Message {
            get { return _message; }
        }

        public int TotalActions {
            get { return _totalActions; }
        }

        /// <summary>
        /// Arguments come in the order index, total, message, which differs from the field
        /// declaration order.
        /// </summary>
        public ActionFinishedEventArgs(int actionIndex,
                                       int totalActions,
                                       string message) {
            _actionIndex = actionIndex;
            _totalActions = totalActions;
            _message = message;
        }
    }
}
