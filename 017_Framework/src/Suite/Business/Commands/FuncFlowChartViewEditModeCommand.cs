/*
 * Opens one flow chart editor view, reusing an open one found by GetActiveView.GetView, which
 * checks the active window before all workbench views. ViewContentHelper.GetActivePanel separately
 * returns the active view's control, or its active child control, cast to a requested type matched
 * by full name.
 */
using System;
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 功能流程图编辑器
    /// </summary> 
    public class FuncFlowChartViewEditModeCommand : AbstractCommand
    {
        public override void Run()
        {
            // The using block disposes the wait cursor once lookup and view creation finish, even
            // if they throw.
            using (WaitCursor w = new WaitCursor())
            {
                //取出当前以打开的管理列表
                FlowChartEditModeView flowChart = GetActiveView.GetView<FlowChartEditModeView>("流程图编辑器") as FlowChartEditModeView;
                //判断只开了一个
                if (flowChart != null)
                    flowChart.WorkbenchWindow.SelectWindow();
                else
                {
                    // The title given here is the one GetView searches for, so the two strings
                    // must match.
                    flowChart = new FlowChartEditModeView("流程图编辑器");
                    WorkbenchSingleton.Workbench.ShowView(flowChart);
                }
            }
        }
    }

    internal class GetActiveView
    {

        /// <summary>
        /// A match needs type T or a subclass and an exact, case-sensitive title; the result is
        /// typed object, so callers cast it.
        /// </summary>
        public static object GetView<T>(string title)
           where T : AbstractViewContent
        {

            T view;
            IWorkbenchWindow window = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;

            if (window != null)
            {
                // The active window is tried first, so the view the user is looking at wins over
                // another open view with the same type and title.
                view = window.ActiveViewContent as T;
                if (view != null && view.TitleName == title)
                {
                    return view;
                }
            }

            foreach (IViewContent v in WorkbenchSingleton.Workbench.ViewContentCollection)
            {
                view = v as T;
                if (view != null && view.TitleName == title)
                {
                    return view;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// 视图内容
    /// </summary>
    public class ViewContentHelper
    {
        /// <summary>
        /// 获取当前活动的面板
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetActivePanel<T>()
        {
            // With no active window activeView stays null; otherwise the view's main control is
            // tried first and replaced by its active child control when the type name does not
            // match T.
            IWorkbenchWindow window = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
            object activeView = window == null ? null : window.ActiveViewContent.Control;
            if (window != null && !IsEquals(activeView, typeof(T).FullName))
                activeView = window.ActiveViewContent.ActiveControl;

            try
            {
                // A mismatched control makes the cast throw InvalidCastException, which becomes
                // default(T); a null activeView yields null for a reference type T.
                return (T)activeView;
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// 判断对象的类型、接口或基类是否与指定类型名相同
        /// </summary>
        /// <param name="o"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        private static bool IsEquals(object o, string typeName)
        {
            if (o == null)
                return false;

            // Matching is by full type name string, so a type with the same full name from another
            // assembly also counts as equal.
            Type type = o.GetType();
            if (type.FullName == typeName)
                return true;

            foreach (Type t in type.GetInterfaces())
                if (t.FullName == typeName)
                    return true;

            // The assignment runs before each comparison, so the walk starts at the direct base
            // class and ends after System.Object.
            while ((type = type.BaseType) != null)
                if (type.FullName == typeName)
                    return true;

            return false;
        }
    }
}
