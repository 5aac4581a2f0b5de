/*
 * Runs a list of setup actions one after another, logging start, finish and exceptions to a trace
 * file. It raises Doing before each action, Done after it and Finished at the end. An action can
 * jump ahead by naming the Id of the next action to run, and actions in between are skipped. A
 * failure does not stop the run: it is logged, stored in the action's Message and flagged in
 * ErrorOccuredDuringInstallation.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.IO;
using Framework.Base.Gui;

namespace IxmeTor.ConfigWizard
{
    public class InstallerController
    {
        public delegate void ActionFinishedEventHandler(
            object sender, ActionFinishedEventArgs args);

        private ArrayList _actions = null;
        private bool _errorOccuredDuringInstallation = false;

        public ArrayList Actions
        {
            get { return _actions; }
        }

        public bool ErrorOccuredDuringInstallation
        {
            get { return _errorOccuredDuringInstallation; }
        }

        public InstallerController(string logFileName)
        {
            _actions = new ArrayList();
            // The old log is removed first so each run starts a fresh file. The listener joins the
            // process-wide Trace.Listeners, so every new controller adds another one.
            File.Delete(logFileName);
            TextWriterTraceListener listener =
                new TextWriterTraceListener(logFileName);

            Trace.Listeners.Add(listener);
        }

        public void AddAction(IAction action)
        {
            _actions.Add(action);
        }

        public void RemoveAction(IAction action)
        {
            _actions.Remove(action);
        }

        public void Install()
        {
            if (_actions.Count != 0)
            {
                int index = 0;
                // Empty means the next action runs, and after an action runs this becomes its
                // NextId. Example: with actions A, B, C and A.NextId = "C", A runs, B is skipped
                // and C runs.
                string nextActionId = string.Empty;
                foreach (IAction action in _actions)
                {
                    if (Doing != null)
                    {
                        // Doing is raised for every action, including ones the NextId rule skips.
                        Doing(action, EventArgs.Empty);
                    }

                    try
                    {
                        Trace.WriteLine(string.Format("Action Start: {0} - {1}", action.GetType().Name, DateTime.Now));
                        if (string.IsNullOrEmpty(nextActionId) || nextActionId == action.Id)
                        {
                            using (new WaitCursor())
                            {
                                action.Do();
                            }
                        }                       
                        Trace.WriteLine(string.Format("Action Finished: {0} - {1}", action.GetType().Name, DateTime.Now));

                    }
                    catch (Exception x)
                    {
                        _errorOccuredDuringInstallation = true;

                        Trace.Indent();
                        Trace.WriteLine("------------------------------------------------------------------");
                        Trace.WriteLine("Exception:");
                        Trace.Indent();
                        Trace.WriteLine(x.ToString());
                        Trace.Unindent();
                        Trace.WriteLine("------------------------------------------------------------------");
                        Trace.Unindent();

                        // The exception text replaces the action's Message so the Done handler can
                        // show it.
                        action.Message = x.ToString();
                    }

                    if (Done != null && (string.IsNullOrEmpty(nextActionId) || nextActionId == action.Id))
                    {
                        // index counts skipped actions too, so it is the action's position in the
                        // list.
                        Done(action, new ActionFinishedEventArgs(index, _actions.Count, action.Message));
                    }
                    if (string.IsNullOrEmpty(nextActionId) || nextActionId == action.Id)
                        nextActionId = action.NextId;
                    ++index;
                }

                // Finished is raised only when the list was non-empty.
                if (Finished != null)
                {
                    Finished(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler Doing;
        public event ActionFinishedEventHandler Done;
        public event EventHandler Finished;
    }
}
