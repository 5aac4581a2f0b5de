/*
 * Finds rows of a named dataset for pick lists by keyword and extra condition, and returns a
 * DataSet holding an ids table and a data table. Query reads the dataset's main table and field
 * list from the rails service and builds a LIKE filter over number and/or name. It left-joins a
 * has_one relation when the table declares one, and runs the id query through the DAO. It then
 * loads full records for at most DEFAULT_SIZE ids through an active record set.
 */
namespace Framework.Service{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Security.Cryptography;
    using System.Data.SqlClient;
    using Framework.ActiveRecord;
    using Nii.JSON;

    public class PicklistService : IPicklistService
    {
        private DaoServiceEx dao;
        private IRailsService railsService;
        private ILogger logger;
        /// <summary>
        /// Cap on how many ids are carried into the record load.
        /// </summary>
        private readonly int DEFAULT_SIZE = 100;

        public PicklistService(ILoggerFactory log,DaoServiceEx dao, IRailsService railsService)
        {
            logger = log.CreateLogger<PicklistService>("PicklistService");
            this.railsService = railsService;
            this.dao = dao;
        }

        #region IService 成员
        public DataSet Query(string name, string keywords, string where,string order)
        {
            JSONObject dataset = railsService.Get("dataset",name);            
            JSONObject tables = dataset.optJSONObject("tables");
            // Only the table definition keyed by tables[0] is used for the table name and fields.
            string tablename = tables.optJSONObject(tables[0]).optString("table");

            string filter = string.Empty;
            JSONObject fields = tables.optJSONObject(tables[0]).optJSONObject("fields");
            // Keyword filtering needs a field list and is skipped when keywords is "*". Each
            // space-separated keyword gets the same clause, joined by or, with single quotes
            // doubled. With both fields and keywords "ab cd", the filter is the number-or-name
            // clause for ab, then or, then the same clause for cd. If neither field exists, part
            // stays empty and the filter holds only the " or " separators.
            if (fields != null && keywords != "*") {
                string part = string.Empty;
                if (fields.has("number") && fields.has("name"))
                {
                    part = @" ( [number] like N'%{0}%' or [name] like N'%{0}%' ) ";
                }
                else if (fields.has("number"))
                {
                    part = @" ( [number] like N'%{0}%' ) ";
                }
                else if (fields.has("name"))
                {
                    part = @" ( [name] like N'%{0}%' ) ";
                }

                string[] keys = keywords.Split(' ');
                for (int i = 0; i < keys.Length; ++i)
                {
                    filter += string.Format(@part,keys[i].Replace("'", "''"));
                    if (i < keys.Length - 1)
                        filter += " or ";
                }
            }

            // The where condition is ANDed with the bracketed keyword filter, or stands alone when
            // there is no keyword filter.
            if (!string.IsNullOrEmpty(where)) {
                filter = string.Format(" {0} {1} ( {2} )", filter == string.Empty ? string.Empty : "(" + filter + ")", filter == string.Empty ? string.Empty : "and", where);
            }
            
            // Only the first has_one relation is used; its table is left-joined on main id equals
            // its foreign key, so filter and order can name its columns.
            JSONArray relations = railsService.Get("table", tablename).optJSONArray("relations");
            string relationTable = string.Empty;
            string relationField = string.Empty;
            bool hasOne = false;
            if (relations != null) {
                for (int i = 0; i < relations.Count; i++)
                {
                    if (relations.optJSONObject(i).optString("type").Equals("has_one")) {
                        hasOne = true;
                        relationTable = relations.optJSONObject(i).optString("table");
                        relationField = relations.optJSONObject(i).optString("foreign_key");
                        break;
                    }
                }
            }

            string SQL;
            if (hasOne)
            {
                // The id column is qualified with the main table so it stays unambiguous once the
                // related table is joined.
                SQL = "select [{0}].[id] from [{1}] left join [{2}] on ([{3}].[id]=[{4}].[{5}])  {6} {7} ";
                SQL = string.Format(SQL, tablename, tablename, relationTable, tablename, relationTable, relationField, string.Format(" {0} {1}", filter == string.Empty ? string.Empty : "where", filter), string.Format(" {0} {1}",string.IsNullOrEmpty(order)?string.Empty :"order by",order));
            }
            else {
                SQL = "select [id] from [{0}] {1} {2} ";
                SQL = string.Format(SQL, tablename, string.Format(" {0} {1}", filter == string.Empty ? string.Empty : "where", filter), string.Format(" {0} {1}", string.IsNullOrEmpty(order) ? string.Empty : "order by", order));
            }

            DataSet result = new DataSet("cache");
            result.Tables.Add(new DataTable("ids"));
            result = ((DaoService)dao).ExecuteDataSet(SQL, result, "ids");

            // The post-decrement stops after DEFAULT_SIZE rows: with 100, rows 1 to 100 are added
            // and the 101st sees zero and breaks.
            int i_default_size = DEFAULT_SIZE;
            List<int> ids = new List<int>();
            foreach (DataRow dr in result.Tables["ids"].Rows)
            {
                if (i_default_size-- == 0)
                    break;

                ids.Add((int)dr["id"]);
            }

            // The found table is copied because a DataTable can belong to only one DataSet. With
            // no ids, an empty table named data keeps the result at two tables.
            if (ids.Count > 0)
            {
                ActiveRecordset ars = new ActiveRecordset(name);
                result.Tables.Add(ars.Find(ids.ToArray()).Tables[0].Copy());
            }
            else {
                result.Tables.Add(new DataTable("data"));
            }

            return result;
        }

        /// <summary>
        /// 使用关键字查询绑定数据源
        /// </summary>
        /// <param name="name">对象名</param>
        /// <param name="keyword">关键字:跟绑定方案结合可以进行筛选过滤</param>
        /// <returns></returns>
        public DataSet Query(string name, string keyword,string where)
        {
            return Query(name,keyword,where,string.Empty);
        }

        /// <summary>
        /// Loads full records for the given ids with no filter or size cap.
        /// </summary>
        public DataTable QueryByIds(string name, int[] ids)
        {
            ActiveRecordset ars = new ActiveRecordset(name);
            return ars.Find(ids).Tables[0];            
        }
        #endregion       
    }
}
