/*
 * Runs the close-period actions registered under /Framework/Wizards/ClosePeriodAction in tree
 * order, in one direction chosen by the boolean "type" property. Do and Undo both go to Action,
 * which raises Doing before each action, Done after each action that ran, and Finished once at the
 * end. Actions are chained by Id: after an action runs, only the action whose Id equals its NextId
 * runs next. The first failure stops the loop. HasError reports whether any run on this instance
 * threw.
 */
using System;
using IxmeTor.ClosePeriod.Actions;
using Framework.Kernel;
using System.Diagnostics;
using Framework.Base.Gui;

namespace IxmeTor.ClosePeriod.Commands
{
    /// <summary>
    /// 行为执行器
    /// </summary>
    public class ActionService
    {
        /// <summary>
        /// 行为
        /// </summary>
        private IAction[] actions;

        /// <summary>
        /// 是否发生错误
        /// </summary>
        public bool HasError
        {
            get { return _HasError; }
        }
        /// <summary>
        /// Only ever set to true and never cleared, so once an action fails it stays true for this
        /// instance.
        /// </summary>
        private bool _HasError = false;

        /// <summary>
        /// 构造
        /// </summary>
        public ActionService()
        {
            // Built once per instance; an empty list makes Do and Undo return without raising any
            // event.
            actions = (IAction[])AddInTree.BuildItems("/Framework/Wizards/ClosePeriodAction", this, false).ToArray(typeof(IAction));
        }

        /// <summary>
        /// 执行Do动作
        /// </summary>
        /// <param name="properties">属性集合</param>
        public void Do(Properties properties)
        {
            if (actions.Length > 0)
            {
                Action(properties);
            }
        }

        /// <summary>
        /// 执行Undo动作
        /// </summary>
        /// <param name="properties">属性集合</param>
        public void Undo(Properties properties)
        {
            if (actions.Length > 0)
            {
                Action(properties);
            }
        }

        /// <summary>
        /// 动作
        /// </summary>
        /// <param name="properties">配置信息</param>
        private void Action(Properties properties)
        {
            int step = 0;
            string id = string.Empty;

            // A missing "type" defaults to false, which runs Undo on every action.
            bool isDo = properties.Get<bool>("type", false);
            foreach (IAction action in actions)
            {
                string message = string.Empty;

                // Raised for every action reached, including ones the NextId chain skips.
                if (Doing != null)
                {
                    Doing(action, EventArgs.Empty);
                }

                try
                {
                    Trace.WriteLine(string.Format("Action Start: {0} - {1}", action.GetType().Name, DateTime.Now));

                    // An empty id means any action may run. For example, with A (NextId "C"), B
                    // and C, A runs, id becomes "C", B is skipped and C runs; an empty NextId lets
                    // the following action run.
                    if (id == string.Empty || id == action.Id)
                    {
                        using (WaitCursor wc = new WaitCursor())
                        {
                            if (isDo)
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
                catch (Exception e)
                {
                    _HasError = true;

                    Trace.Indent();
                    Trace.WriteLine("------------------------------------------------------------------");
                    Trace.WriteLine("Exception:");
                    Trace.Indent();
                    Trace.WriteLine(e.Message);
                    Trace.Unindent();
                    Trace.WriteLine("------------------------------------------------------------------");
                    Trace.Unindent();

                    // The message is passed to Done so the caller can show why the step failed.
                    message = e.Message;
                }

                // Done fires only for actions that ran. Step counts every action, skipped ones
                // included, so its index matches the position in the list.
                if (Done != null && (id == string.Empty || id == action.Id))
                {
                    Done(action, new ActionFinishedEventArgs(step, actions.Length, message));
                }
                // The loop stops after the first failure, yet Finished is still raised below.
                if (_HasError == true) break;

                if (id == string.Empty || id == action.Id)
                {
                    id = action.NextId;
                }
                step++;
            }
            if (Finished != null)
            {
                Finished(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 行为执行前事件
        /// </summary>
        public event EventHandler Doing;

        /// <summary>
        /// 行为执行完成事件
        /// </summary>
        public event ActionFinishedEventHandler Done;

        /// <summary>
        /// 全部执行完成事件
        /// </summary>
        public event EventHandler Finished;

        /// <summary>
        /// 行为执行完成事件处理
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="args">事件参数</param>
        public delegate void ActionFinishedEventHandler(object sender, ActionFinishedEventArgs args);

    }

}
