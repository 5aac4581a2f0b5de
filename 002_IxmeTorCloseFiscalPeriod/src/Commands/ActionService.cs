/*
 * Runs the period-close steps registered under an add-in tree path, in order and in a single
 * direction, and reports progress through events. Doing fires before each step, Done after each
 * step that actually ran, and Finished once at the end, even after a failure. An exception from a
 * step is caught, its message is passed through Done, HasError is set and the loop stops. Steps
 * chain through NextId: after a step runs, later steps are skipped until one with that Id comes
 * up.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using System.Windows.Forms;
using IxmeTor.CloseFiscalPeriod.Actions;
using Framework.Kernel;
namespace IxmeTor.CloseFiscalPeriod.Commands
{
    public class ActionService
    {
        public delegate void ActionFinishedEventHandler(object sender,ActionFinishedEventArgs args);

        /// <summary>
		/// Raised before each step was executed.
		/// </summary>
		public event EventHandler Doing;

        /// <summary>
        /// Raised after each step was executed.
        /// </summary>
        public event ActionFinishedEventHandler Done;

        /// <summary>
        /// Raised After all steps have been executed.
        /// </summary>
        public event EventHandler Finished;

        IAction [] actions;
        /// <summary>
        /// Once set, nothing here clears this flag, so a clean run needs a new ActionService.
        /// </summary>
        bool _HasError = false;
        public  bool HasError
        {
            get {return _HasError;}
        }

        public ActionService()
        {
            // Steps run in the order the add-in tree returns them; any item that is not an IAction
            // makes the array conversion throw.
            actions = (IAction[])AddInTree.BuildItems("/Framework/Wizards/CloseFiscalPeriodAction", this, false).ToArray(typeof(IAction));
        }

        /// <summary>
        /// This method and ActionServiceUndo both call Action, which picks Do or Undo from the
        /// "type" property, not from which method was called. With no steps, no event is raised,
        /// not even Finished.
        /// </summary>
        public void ActionServiceDo(Framework.Kernel.Properties properties)
        {
            if(actions.Length > 0)
            {
                Action(properties);
            }
        }
        public void ActionServiceUndo(Framework.Kernel.Properties properties)
        {
            if(actions.Length > 0)
            {
                Action(properties);
            }
        }
        private void Action(Framework.Kernel.Properties properties)
        {
            int currentStepNo = 0;
            string nextId = string.Empty;
            // If "type" is missing, every step runs Undo.
            bool type = properties.Get<bool>("type", false);            //期末结帐还是反期末结帐
            foreach (IAction action in actions)
            {
                string msg = string.Empty;
                if (Doing != null)
                {
                    Doing(action, EventArgs.Empty);
                }
                try
                {
                    Trace.WriteLine(string.Format("Action Start: {0} - {1}", action.GetType().Name, DateTime.Now));
                    // Example: if A has NextId "C" and is followed by B and then C, then A runs, B
                    // is skipped and C runs. An empty NextId lets the following step run.
                    if (nextId == string.Empty || nextId == action.Id)
                    {
                        using (WaitCursor dlg = new WaitCursor())
                        {
                            if (type)
                            {
                                action.Do(properties);
                            }
                            else
                            {
                                action.Undo(properties);
                            }
                        }
                    }
                    Trace.WriteLine(string.Format("Action Finished: {0} - {1}", action.GetType().Name, DateTime.Now));
                }
                catch (Exception ex)
                {
                    _HasError = true;
                    Trace.Indent();
                    Trace.WriteLine("------------------------------------------------------------------");
                    Trace.WriteLine("Exception:");
                    Trace.Indent();
                    Trace.WriteLine(ex.Message);
                    Trace.Unindent();
                    Trace.WriteLine("------------------------------------------------------------------");
                    Trace.Unindent();

                    msg = ex.Message;
                }

                if (Done != null && (nextId == string.Empty || nextId == action.Id))
                {
                    // The step number is zero-based and also counts skipped steps; an empty
                    // message means the step succeeded.
                    Done(action, new ActionFinishedEventArgs(currentStepNo, actions.Length, msg));
                }

                if (_HasError == true)
                {
                    break;
                }
                if (nextId == string.Empty || nextId == action.Id)
                {
                    nextId = action.NextId;
                }
                currentStepNo++;
            }

            if (Finished != null)
            {
                Finished(this, EventArgs.Empty);
            }
        }
    }
}
