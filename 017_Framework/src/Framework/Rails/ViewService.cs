/*
 * Opens named view definitions in the workbench. Show first builds the parameters through
 * GetParameter, which merges the caller's values with the view's stored condition or a filter
 * dialog. It then either reloads an open view with the same name or builds a new view control from
 * the add-in tree. View definitions come from the rails service under "view", fetched in
 * GetParameter and again in NewViewContent. The Get…VisableViewEx helpers look for open content of
 * one concrete type by title, checking the active window first.
 */
using System.Windows.Forms;
using System.Data;

using Nii.JSON;

using Framework.ClientComponents;
using Framework.Base.Gui;
using Framework.Rails.Gui;
using Framework.Kernel;
using Framework.Picklist;
using Framework.Filter;

namespace Framework.Rails {
    public class ViewService {
        private ViewService() {}

        /// <summary>
        /// Resolved once, when the type is first used. Every lookup of a view definition goes
        /// through this shared service.
        /// </summary>
        static IRailsService railsService = ServiceRepository.Instance.GetService<IRailsService>();

        /// <summary>
        /// Opens with an empty parameter set in the current window, with no data set.
        /// </summary>
        public static ViewContent Show(string name) {
            return Show(name, new JSONObject());
        }

        /// <summary>
        /// 显示业务单
        /// </summary>
        /// <param name="name">视图定义名称</param>
        /// <param name="parameter">视图定义附加参数，如指定id可直接打开对应记录</param>
        /// <returns>打开的视图内容</returns>
        public static  ViewContent Show(string name, JSONObject parameter)
        {
            return Show(name, parameter, ViewOpenType.CurrentWindow);
        }

        public static ViewContent Show(string name, JSONObject parameter, ViewOpenType type) {
            return Show(name, parameter, type, null);
        }

        /// <summary>
        /// Returns null when the name is empty or the filter dialog is cancelled. Only
        /// CurrentWindow tries to reuse an open view; any other open type goes to NewViewContent.
        /// </summary>
        public static ViewContent Show(string name, JSONObject parameter, ViewOpenType type, DataSet ds) {
            if(string.IsNullOrEmpty(name)) {
                return null;
            }

            // A null result means the user cancelled the filter dialog, so nothing is opened.
            JSONObject newParam = GetParameter(name, parameter);
            if(newParam == null)
                return null;

            ViewContent viewContent = null;
            if(type == ViewOpenType.CurrentWindow) {
                viewContent = GetVisableView(name);
            }

            if(viewContent != null && newParam != null) {
                // An open view given a non-zero id reloads in place with the merged parameters and
                // is brought to the front. For example, {"id": 42} switches the open view to that
                // record.
                if (type == ViewOpenType.CurrentWindow && newParam.optInt("id") != 0) {
                    ((DefaultView)viewContent.Control).Show(name, newParam); // as a new tab takes it: OpenType, status, the journal's bills
                    viewContent.WorkbenchWindow.SelectWindow();
                }
                else if (parameter.optInt("id") == 0){
                    DefaultView dv = (DefaultView)viewContent.Control;
                    // A clean view, or a declined prompt, reloads the existing view without saving
                    // and selects its window.
                    if (dv.IsDirty && MessageService.AskQuestion("${res:MainWindow.SaveChangesMessage}")) {
                        if (dv.SaveRecord()) {
                            NewViewContent(name, newParam, ds);
                        } 
                    } else {
                        ((viewContent.Control) as DefaultView).Show(name, newParam);
                        viewContent.WorkbenchWindow.SelectWindow();
                    }
                }
                else
                {
                    return NewViewContent(name, newParam, ds);
                }
            }
            else
            {
                // No open view with this name, or any open type other than CurrentWindow, leads
                // here.
                return NewViewContent(name, newParam, ds);
            }

            return viewContent;
        }

        /// <summary>
        /// 获取过滤参数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        internal static JSONObject GetParameter(string name, JSONObject parameter) {
            // Keys are added to a new object merged from the caller's parameter, not to parameter
            // itself.
            JSONObject rParameter = new JSONObject().Merge(parameter);
            JSONObject jsonResult = railsService.Get("view", name);

            #region all the static filter

            // The view definition must exist. The assertion checks this only in debug builds.
            System.Diagnostics.Debug.Assert(jsonResult != null, "找不到名称为" + name + "的view定义.");

            string condition = jsonResult.optString("condition", string.Empty);
            // A non-empty filter entry shows the filter dialog, and its where clause is joined
            // with the stored condition. For example, SqlWhere "a=1" and condition "b=2" give "a=1
            // AND b=2", while an empty condition leaves "a=1". The order and procedure also come
            // from the dialog.
            if(!string.IsNullOrEmpty(jsonResult.optString("filter", string.Empty))){
                FilterDialog fd = new FilterDialog(name);
                if (fd.ShowDialog() == DialogResult.OK){
                    //取条件如果为空，取参数条件
                    rParameter.put("condition", string.IsNullOrEmpty(condition) ? fd.SqlWhere : string.Format("{0} AND {1}", fd.SqlWhere, condition))
                        .put("order", fd.SqlOrderBy)
                        .put("procedure",fd.Procedure);
                }
                else
                {
                    // Cancelling the dialog returns null, which Show treats as opening nothing.
                    return null;
                }
            } else if(!string.IsNullOrEmpty(condition)) {
                // Without a filter, the stored condition is used as is, and no order or procedure
                // is set here.
                rParameter.put("condition", condition);
            }

            #endregion

            return rParameter;
        }

        static ViewContent NewViewContent(string name, JSONObject parameter, DataSet ds){
            JSONObject json = railsService.Get("view", name);

            // The definition's type picks the add-in path. For example, type "gridview" builds
            // /Framework/Views/gridview, and a missing type falls back to cardview.
            DefaultView control = AddInTree.BuildItem(string.Format("/Framework/Views/{0}", json.optString("type", "cardview")), null) as DefaultView;

            ViewContent viewContent = null;
            // If the built item is not a DefaultView, nothing is shown and null is returned.
            if(control != null) {
                //传递业务数据至视图
                control.Show(name, parameter, ds);

                // The control has already loaded its data before it is wrapped and handed to the
                // workbench.
                viewContent = new ViewContent(control);
                WorkbenchSingleton.Workbench.ShowView(viewContent);
            }
            return viewContent;
        }

        /// <summary>
        /// Matches on ViewName. The active window's view wins; otherwise the first match in
        /// workbench order is returned.
        /// </summary>
        static ViewContent GetVisableView(string name) {
            ViewContent viewContent;
            //check activate window
            IWorkbenchWindow ww = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
            if (ww != null) {
                viewContent = ww.ActiveViewContent as ViewContent;
                if (viewContent != null && viewContent.ViewName == name)
                    return viewContent;
            }

            foreach (IViewContent item in WorkbenchSingleton.Workbench.ViewContentCollection) {
                viewContent = item as ViewContent;
                if (viewContent != null && viewContent.ViewName == name)
                    return viewContent;
            }
            return null;
        }

        /// <summary>
        /// Uses the same search as GetVisableView, but matches TitleName and only
        /// BaseDataViewContent instances. The following four methods repeat it for their own
        /// content types.
        /// </summary>
        public static BaseDataViewContent GetVisableViewEx(string titleName)
        {
            BaseDataViewContent dataViewContent;

            //check activate window
            IWorkbenchWindow ww = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
            if (ww != null)
            {
                dataViewContent = ww.ActiveViewContent as BaseDataViewContent;
                if (dataViewContent != null && dataViewContent.TitleName == titleName)
                    return dataViewContent;
            }

            foreach (IViewContent item in WorkbenchSingleton.Workbench.ViewContentCollection)
            {
                dataViewContent = item as BaseDataViewContent;
                if (dataViewContent != null && dataViewContent.TitleName == titleName)
                    return dataViewContent;
            }
            return null;
        }

        /// <summary>
        /// Returns null when no open BusinessDataViewContent has exactly this title.
        /// </summary>
        public static BusinessDataViewContent GetBusinessVisableViewEx(string titleName)
        {
            BusinessDataViewContent businessDataViewContent;

            //check activate window
            IWorkbenchWindow ww = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
            if (ww != null)
            {
                businessDataViewContent = ww.ActiveViewContent as BusinessDataViewContent;
                if (businessDataViewContent != null && businessDataViewContent.TitleName == titleName)
                    return businessDataViewContent;
            }

            foreach (IViewContent item in WorkbenchSingleton.Workbench.ViewContentCollection)
            {
                businessDataViewContent = item as BusinessDataViewContent;
                if (businessDataViewContent != null && businessDataViewContent.TitleName == titleName)
                    return businessDataViewContent;
            }
            return null;
        }

        /// <summary>
        /// Titles compare with ==, so the match is case-sensitive and exact.
        /// </summary>
        public static BOMDataViewContent GetBOMDataCatalogVisableViewEx(string titleName)
        {
            BOMDataViewContent bomDataViewContent;

            //check activate window
            IWorkbenchWindow ww = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
            if (ww != null)
            {
                bomDataViewContent = ww.ActiveViewContent as BOMDataViewContent;
                if (bomDataViewContent != null && bomDataViewContent.TitleName == titleName)
                    return bomDataViewContent;
            }

            foreach (IViewContent item in WorkbenchSingleton.Workbench.ViewContentCollection)
            {
                bomDataViewContent = item as BOMDataViewContent;
                if (bomDataViewContent != null && bomDataViewContent.TitleName == titleName)
                    return bomDataViewContent;
            }
            return null;
        }

        /// <summary>
        /// The active window is checked first, so when several views share the title, the one the
        /// user is working in wins.
        /// </summary>
        public static BomSLevelWhereUseCheckContent GetBomSLevelUnQueryVisableViewEx(string titleName)
        {
            BomSLevelWhereUseCheckContent businessDataViewContent;

            //check activate window
            IWorkbenchWindow ww = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
            if (ww != null)
            {
                businessDataViewContent = ww.ActiveViewContent as BomSLevelWhereUseCheckContent;
                if (businessDataViewContent != null && businessDataViewContent.TitleName == titleName)
                    return businessDataViewContent;
            }

            foreach (IViewContent item in WorkbenchSingleton.Workbench.ViewContentCollection)
            {
                businessDataViewContent = item as BomSLevelWhereUseCheckContent;
                if (businessDataViewContent != null && businessDataViewContent.TitleName == titleName)
                    return businessDataViewContent;
            }
            return null;
        }

        /// <summary>
        /// Works like the single-level lookup above, but for the multi-level content type. Content
        /// of other types with the same title is skipped.
        /// </summary>
        public static BomMLevelWhereUseCheckContent GetBomMLevelUnQueryVisableViewEx(string titleName)
        {
            BomMLevelWhereUseCheckContent businessDataViewContent;

            //check activate window
            IWorkbenchWindow ww = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
            if (ww != null)
            {
                businessDataViewContent = ww.ActiveViewContent as BomMLevelWhereUseCheckContent;
                if (businessDataViewContent != null && businessDataViewContent.TitleName == titleName)
                    return businessDataViewContent;
            }

            foreach (IViewContent item in WorkbenchSingleton.Workbench.ViewContentCollection)
            {
                businessDataViewContent = item as BomMLevelWhereUseCheckContent;
                if (businessDataViewContent != null && businessDataViewContent.TitleName == titleName)
                    return businessDataViewContent;
            }
            return null;
        }
    }
}
