/*
 * Holds the search state shared by the tool bar, the slider and the result pad, and runs searches.
 * Setting SearchInfo, FindPattern or DateCondition sets the Cando flag. Search checks Cando, the
 * type and the pattern, then GetResult finds or creates the Result for the type and copies in the
 * current pattern and type. Result.Search builds a SQL condition from the type's view and dataset
 * configuration, loads a new ResultView and counts its rows, and Active shows it in
 * SearchResultPad. Up to five results are cached by type name, newest first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Framework.Kernel;
using Framework.Rails;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Nii.JSON;
using Suite.BravoTec.Gui;

namespace Suite.BravoTec.Services
{
    /// <summary>
    /// One cached search per type name, holding its own pattern, type config, result view and row
    /// count. The change flag decides whether Search queries again or only shows the current view.
    /// </summary>
    class Result
    { 
        JSONObject searchInfo;
        bool change;

        ResultView resultViewInstance;
        /// <summary>
        /// The getter builds an empty ResultView when none exists; Search replaces it with a new
        /// one on every query.
        /// </summary>
        public ResultView ResultViewInstance
        {
            get {
                if (resultViewInstance == null)
                {
                    resultViewInstance = new ResultView();
    
                }
                return resultViewInstance; 
            }
            set { resultViewInstance = value; }
        }
        Framework.IRailsService railsService = ServiceRepository.Instance.GetService<Framework.IRailsService>();
        string findPattern = string.Empty;
        /// <summary>
        /// Rows in the first table of the last load; 0 until a query has run.
        /// </summary>
        long count = 0;
        public long Count
        {
            get { return count; }
        }

        public string FindPattern
        {
            get
            {
                return findPattern;
            }
            // Marks a change for a new pattern, and also for an unchanged one once any date
            // condition has been set. Nothing here sets HasSetDateCondition back to false, so once
            // the slider sets a condition every repeat search queries again.
            set
            {
                if (findPattern != value)
                {
                    findPattern = value;
                    change = true;
                }
                else if (SearcherService.HasSetDateCondition)
                {
                    change = true;
                }
                else
                {
                    change = false;
                }
            }
        }

        public JSONObject SearchInfo
        {
            get { return searchInfo; }
            set { searchInfo = value; }
        }

        /// <summary>
        /// Builds OR'd LIKE tests for one column, one per space-separated token of this result's own pattern (a refresh searches it again). Tokens starting
        /// with "/" and empty tokens from double spaces are skipped. Quotes are doubled. Example:
        /// "abc o'k /x" on Title gives " [Title] like '%abc%'OR [Title] like '%o''k%'".
        /// </summary>
        string GetPattern(string name) 
        {
            StringBuilder sb =  new StringBuilder();

            string[] patterns = findPattern.Split(' ');
            for (int i = 0; i < patterns.Length; i++)
            {
                string pattern = patterns[i].Trim();
                if (!pattern.StartsWith("/"))
                {
                    if (!string.IsNullOrEmpty(pattern))
                    {
                        sb.AppendFormat("{0} [{1}] like '%{2}%'", string.IsNullOrEmpty(sb.ToString()) ? "" : "OR", name, pattern.Replace("'", "''"));
                    }
                }
            }
            return sb.ToString();
        }

        public void Search()
        {
            // With no change, the current view is shown without a query. RefreshSearchCommand
            // calls this directly, so a refresh queries only when the last pattern assignment
            // marked a change.
            if (!change)
            {
                Active();
                return;
            }
                using (new WaitCursor(DateTime.Now)) 
                {
                    //得到类型的视图
                    JSONObject s = railsService.Get("view", this.searchInfo.optString("_name")) as JSONObject; 
                    // The type's view config is looked up under its _name and must name a dataset.
                    // Either failure logs a warning, shows a status message and returns without
                    // showing anything new.
                    if (s == null || string.IsNullOrEmpty(s.optString("dataset", string.Empty)))
                    {
                        LoggingService.WarnFormatted("查询类型{0}不存在或配置有误.", this.searchInfo.optString("_name"));

                        StatusBarService.SetMessage("${res:Suite.BravoTec.SearcherToolBar.SearchErrorConfigMessage}", MessageType.Error);
                        return;
                    }
                    
                    //获取数据集
                    JSONObject ds = railsService.Get("dataset", s.optString("dataset", string.Empty)) as JSONObject;
                    if (ds == null)
                    {
                        LoggingService.WarnFormatted("查询类型{0}配置有误.", this.searchInfo.optString("_name"));

                        StatusBarService.SetMessage("${res:Suite.BravoTec.SearcherToolBar.TypeErrorConfigMessage}", MessageType.Error);
                        return;
                    }
                    //获取表
                    JSONObject tables = ds.optJSONObject("tables");
                    //查找主表
                    JSONObject theTable = tables.optJSONObject(tables[0]);

                    JSONObject fields = theTable.optJSONObject("fields");
                    StringBuilder sb = new StringBuilder();
                    string dateSql = string.Empty;

                    for (int i = 0; i < fields.Count; i++)
                    {
                        string key = fields[i] as string;
                        JSONObject field = fields.optJSONObject(key);
                        if (field.optBoolean("searchable", false))
                        {
                            // Searchable DateTime fields get the date test, but only the first
                            // one, since dateSql is filled just once. Every other searchable field
                            // adds GetPattern's LIKE tests, and the fields are joined by OR.
                            if (field.optString("sysType", string.Empty) == "System.DateTime")
                            {
                                if (string.IsNullOrEmpty(dateSql))
                                {
                                    if (!string.IsNullOrEmpty(SearcherService.DateCondition))
                                    {
                                        // The slider's condition holds a [FieldName] placeholder,
                                        // which becomes the bracketed column name, such as
                                        // [Created].
                                        dateSql = SearcherService.DateCondition.Replace("[FieldName]", string.Format("[{0}]", key));
                                    }
                                }
                            }
                            else 
                            {
                                string pattern =  GetPattern(key);
                                if (!string.IsNullOrEmpty(pattern))
                                {

                                    sb.AppendFormat(" {0} {1} ", string.IsNullOrEmpty(sb.ToString()) ? "" : "OR", pattern);

                                }
                            
                            }
                        }
                    }

                    string condition = sb.ToString();
                    // With view condition Status=1, date test D and text tests T, the result reads
                    // Status=1 And D And (T). With no date test it reads Status=1 And (T). Each
                    // part is left out when it is empty.
                    if(!string.IsNullOrEmpty(dateSql))
                    {
                        condition = string.Format("  {0} {1} {2} "
                            , string.IsNullOrEmpty(s.optString("condition", string.Empty)) ? "" :  s.optString("condition") + " And  "
                            , dateSql, string.IsNullOrEmpty(condition.Trim()) ? "" : " And (" + condition + ")"
                            );
                    }
                    else
                    {
                        condition = string.Format(" {0} {1}"
                            ,string.IsNullOrEmpty(s.optString("condition", string.Empty)) ? "" :  s.optString("condition") + (string.IsNullOrEmpty(condition.Trim()) ? "" : " And ")
                            ,string.IsNullOrEmpty(condition.Trim()) ? "" : " ("+ condition +")"
                            );
                    }

                    // Each query builds a fresh view named after the type plus "_result_view" and
                    // passes it the condition, the view config's order and sql_type identity.
                    ResultViewInstance = new ResultView();
                    ResultViewInstance.Show(searchInfo.optString("_name")+"_result_view", new JSONObject().put("condition", condition).put("order", s.optString("order", string.Empty)).put("sql_type","identity"));
                    DataSet ds2 = ResultViewInstance.DataSet;
                    // The count is taken right after loading and is shown in the pad label and in
                    // the result menu.
                    count = ds2.Tables[0].Rows.Count;

                    Active();
                }
        }

        public void Active()
        {
            // Makes this result the active one, brings the pad forward and puts this result's view
            // in it.
            SearcherService.ActiveResule = this.searchInfo.optString("_name");
            WorkbenchSingleton.Workbench.GetPad(typeof(SearchResultPad)).BringPadToFront();
            SearchResultPad.Instance.AddControl(resultViewInstance);
            // the pad's result drop-down names the result shown (after 关闭 or a search of another type too)
            SearchResultPad.Instance.Control.Controls.OfType<System.Windows.Forms.ToolStrip>().Single().Items["Results"].Text = string.Format("{0} ({1})", StringParser.Parse(searchInfo.optString("caption")), count);
        }


    
    }


    public sealed class SearcherService
    {
        /// <summary>
        /// Persisted under "RenrelixSearch.Searchs". It holds FindPatterns, LastType,
        /// MaxFindPatterns and the slider range.
        /// </summary>
        static Properties properties = Framework.Kernel.PropertyService.Get<Properties>("RenrelixSearch.Searchs",new Properties());
        /// <summary>
        /// findPattern is the pattern last searched; InputPattern is the box text, written on every
        /// text change.
        /// </summary>
        static string findPattern = string.Empty;
        static string InputPattern = string.Empty;
        /// <summary>
        /// results maps type name to Result, and names keeps the same keys newest first, capped at
        /// max.
        /// </summary>
        static Dictionary<string,Result> results = new Dictionary<string, Result>();
        static List<string> names = new List<string>();
        static string activeResule = string.Empty;

        static JSONObject searchInfo = null;
        /// <summary>
        /// Becomes true on the first DateCondition change and stays true; Result.FindPattern reads
        /// it to query an unchanged pattern again.
        /// </summary>
        static bool hasSetDateCondition = false;
        static string dateCondition = string.Empty;
        internal static bool HasSetDateCondition
        {
            get { return hasSetDateCondition; }
        }
        public static string DateCondition
        {
            get { return dateCondition; }
            set {
                // Only a different value is stored, and it also sets Cando, so a search with the
                // same pattern may run again.
                if (dateCondition != value)
                {
                    dateCondition = value;
                    hasSetDateCondition = true;
                    cando = true;
                }
            
            }
        }
        /// <summary>
        /// The range is stored under the same keys DateSlider reads at start, so it comes back on
        /// the next run.
        /// </summary>
        public static int LastValueMin
        {
            get { return properties.Get<int>("lastValueMin", 0); }
            set { properties.Set<int>("lastValueMin", value); }
        }
        public static int LastValueMax
        {
            get { return properties.Get<int>("lastValueMax", 30); }
            set { properties.Set<int>("lastValueMax", value); }
        }
        private SearcherService()
        { }
      

        public static string InputFindPattern
        {
            get { return InputPattern; }
            set { InputPattern = value; }
        }
        public static string ActiveResule
        {
            get { return activeResule; }
            set { activeResule = value; }
        }

        public static List<string> Names
        {
            get { return names; }
        }

        /// <summary>
        /// Returns null for an unknown name.
        /// </summary>
        internal static Result GetResultByName(string name)
        {
            if (results.ContainsKey(name))
            {
                return results[name];
            }
            else
            { 
                return null; 
            }
            
        }

        /// <summary>
        /// Raised by the SearchInfo setter, with the new config as sender.
        /// </summary>
        public static event EventHandler SearchInfoChanged;

        /// <summary>
        /// Cando is true when something that affects the query changed since the last completed
        /// Search; Search refuses to run while it is false.
        /// </summary>
        static bool cando = false;
        internal static bool Cando
        {
            get { return SearcherService.cando; }
            set { SearcherService.cando = value; }
        }
        public static JSONObject SearchInfo
        {
            get { return SearcherService.searchInfo; }
            // Every assignment sets Cando, even of the same config, so choosing a type always
            // allows a new search.
            set 
            { 
                SearcherService.searchInfo = value;
                SearcherService.cando = true;
                if (SearchInfoChanged != null) SearchInfoChanged(value, EventArgs.Empty);
            }
        }

        public static Properties Properties
        {
            get { return SearcherService.properties; }
        }
        
        public static string FindPattern
        {
            get{
                return findPattern;
            }
            // A new pattern moves to the front of the history with no duplicates, capped at
            // MaxFindPatterns (default 10).
            set{
                if (value != SearcherService.findPattern)
                {
                    findPattern = value;

                    List<string> colls = new List<string>(SearcherService.FindPatterns());

                    colls.RemoveAll(match => match == value);
                    //保存最近查询的规格
                    int maxFind = properties.Get<int>("MaxFindPatterns", 10);
                    // With a cap of 10 and 10 stored entries, RemoveRange(9, 1) keeps 9, and the
                    // insert brings the list back to 10.
                    if(colls.Count >= maxFind)colls.RemoveRange(maxFind -1, colls.Count - maxFind + 1);
                    colls.Insert(0, value);

                    // Writing FindPatterns is the property change that makes SearchComboBox refill
                    // its list.
                    properties.Set<string>("FindPatterns",String.Join("ÿ",colls.ToArray()));
                    SearcherService.cando = true;
                }
            }
        }

        public static string[] FindPatterns()
        {
            // With no stored history the result is an empty array.
            if (!properties.Contains("FindPatterns"))
            {
                return new string[0];
            }
            return properties.Get<string>("FindPatterns", "").ToString().Split('ÿ');
        }


        static Result GetResult(string name)
        {
            Result r = null;
            // When the cache is full, a new name evicts names[max - 1], the oldest. With names [e,
            // d, c, b, a], adding f removes a and gives [f, e, d, c, b]. A name already cached
            // keeps its place.
            if (!results.ContainsKey(name))
            {
                if (names.Count >= max)
                {
                    results.Remove(names[max - 1]);
                    names.RemoveAt(max - 1);
                }

                r = new Result();

                results.Add(name, r);
                names.Insert(0, name);

            }

            r = results[name];
			// Assigning the pattern here is what sets the Result's change flag before its Search
			// runs.
			r.FindPattern = findPattern;
            r.SearchInfo = SearchInfo;
            return r;
        }
        /// <summary>
        /// Removes the named result if it is cached, then shows the newest remaining one, or clears
        /// the pad and the active name when none remain.
        /// </summary>
        public static void Remove(string name) { 
            if (results.ContainsKey(name))
            {
                results.Remove(name);
                names.Remove(name);
            }
            if (names.Count > 0)
            {
                // Activates names[0], the newest remaining result, since new names are inserted at 0.
                ActiveResule = names[0];
                Result r = GetResultByName(ActiveResule);
                r.Active();
            }
            else
            {
                ActiveResule = string.Empty;   
                SearchResultPad.Instance.Clear();
            
            }
        }
        public static void Search()
        {
            // The guards run in order: nothing changed, no type chosen, empty pattern. Each shows
            // its own warning and returns.
            if (!SearcherService.Cando)
            {
                StatusBarService.SetMessage("${res:Suite.BravoTec.Searchbar.NewKeyWordMessage}", Framework.Kernel.MessageType.Warning);
                return;
            }
            if (SearcherService.SearchInfo == null)
            {
                StatusBarService.SetMessage("${res:Suite.BravoTec.SearchBar.SearchTypeMessage}", Framework.Kernel.MessageType.Warning);
                return;
            }
            if (string.IsNullOrEmpty(SearcherService.FindPattern))
            {
                StatusBarService.SetMessage("${res:Suite.BravoTec.SearchComboBox.SearchKeyWordMessage}", Framework.Kernel.MessageType.Warning);
                return;
            }
            try
            {
                //循环处理过，防止内存溢出
                GetResult(SearcherService.SearchInfo.optString("_name")).Search(); 
                // Cando is cleared only when Result.Search returns. An exception is logged and
                // leaves Cando set, so the same search can be tried again.
                cando = false;
            }
            catch (Exception ex)
            {
                LoggingService.Warn(ex);
            }
        }

        /// <summary>
        /// Opens the view named by the active result for the given record id.
        /// </summary>
        public static void ShowView(int id)
        {
            using (new WaitCursor(DateTime.Now))
            {
                ViewService.Show(SearcherService.ActiveResule,new JSONObject().put("id",id));
            }
        }

        /// <summary>
        /// Cache size shared by results and names.
        /// </summary>
        const int max = 5;
    }
}
