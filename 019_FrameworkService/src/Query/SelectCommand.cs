/*
 * Builds an IDbCommand from a JSON table model and request parameters. A sql_fragment that is not
 * a SELECT becomes a stored-procedure call. Otherwise a SELECT or COUNT statement is assembled
 * from the model's fields, joins, condition and order. The instance keeps state between Build
 * calls: the first build is the master query and stores a subquery of its ids. Any later build on
 * the same instance reads a cached master table name, turns into a detail query, and limits its
 * rows to that subquery through the relation found in the table configuration.
 */
using System.Data;
using Nii.JSON;
using Framework.ActiveRecord;
using System;
using System.Text;
using System.Diagnostics;
namespace Framework.Service.Query
{
    /// <summary>
    /// Select 命令生成
    /// </summary>
    public class SelectCommand : CommandBuilderBase
    {
        public SelectCommand(IRailsService railsService, DaoServiceEx dao)
            : base(railsService, dao)
        { }

        public override IDbCommand Build(JSONObject model, JSONObject parameter)
        {
            //判断是否为存储过程
            if (IsProcedure(model))
                return BuildProcedure(model, parameter);

            // Runs before any use of TableName, Name or Model below; stored procedures return
            // above without it.
            base.Build(model, parameter);

            if (string.IsNullOrEmpty(TableName)) //表名空
                return null;

            // Reading MasterTableName changes state. On the first Build it stores Model's table
            // key. On any later Build it clears _isMaster. This check must therefore stay ahead of
            // Initialize and every IsMaster test.
            if (string.IsNullOrEmpty(MasterTableName))
                return null;

            // Sets Limit, Sql_type, Order and Conditon, which the WHERE, ORDER BY and SELECT
            // builders below read.
            Initialize(parameter);

            string sql = string.Empty;
            //构建WHERE子句
            string where = string.IsNullOrEmpty(Conditon) ? string.Empty : string.Format(fmtWhere, Conditon);      //构建WHERE子句
            where = ParserFragment(where, TableName, Name);

            //构建ORDER子句   
            string orderBy = string.IsNullOrEmpty(Order) ? string.Empty : string.Format(fmtOrderBy, Order);        //构建ORDER BY子句 
            orderBy = ParserFragment(orderBy, TableName, Name);
            // MakeSelect reads Sql_type, so it must follow Initialize; an empty field list becomes
            // "*" below.
            string fields = MakeSelect(model);                        //构建SELECT子句

            IDbCommand cmd = Dao.CreateCommand();
            // A SELECT-style sql_fragment is wrapped as a derived table aliased by TableName, and
            // model joins are not added. sql_type is not consulted, so no COUNT form is built, and
            // no SubQuery is recorded. Example: fragment "select * from a" with TableName t gives
            // FROM (select * from a) AS t.
            if (!string.IsNullOrEmpty(model.optString("sql_fragment")))
            {
                sql = string.Format(fmtSelect, Limit > 0 ? string.Format("TOP {0} ", Limit) : string.Empty,
                    string.IsNullOrEmpty(fields) ? "*" : fields,
                    string.Format("({0}) AS {1}", model.optString("sql_fragment"), TableName),
                    where, orderBy, string.Empty, string.Empty);
            }
            else
            {
                string from = MakeFrom(model);                            //构建FROM子句


                // Only the master query records SubQuery. It selects just the ids, with the same
                // TOP limit and WHERE but no ORDER BY. Example: TableName order with limit 10
                // gives SELECT TOP 10 [order].[id] FROM [order] followed by its WHERE.
                if (IsMaster)
                {
                    SubQuery = string.Format("SELECT {0}[{1}].[id] FROM {2} {3}", Limit > 0 ? string.Format("TOP {0} ", Limit) : string.Empty, TableName, from, where);
                }

                // An sql_type other than select, identity or count leaves sql empty, and the
                // command is returned with empty text.
                switch (Sql_type)
                {
                    case "select":
                    case "identity":
                        // The last two slots of fmtSelect are always filled with empty strings.
                        // Example: limit 5, fields [t].[a] AS [a], from [t] and no where or order
                        // give "SELECT TOP 5 [t].[a] AS [a] FROM [t] ".
                        sql = string.Format(fmtSelect, Limit > 0 ? string.Format("TOP {0} ", Limit) : string.Empty,
                            string.IsNullOrEmpty(fields) ? "*" : fields,
                            from, where, orderBy, string.Empty, string.Empty);
                        break;
                    case "count":
                        // The count form ignores limit, fields and order. It returns one
                        // RecordCount column over the same FROM and WHERE.
                        sql = string.Format(fmtSelect, string.Empty, "COUNT(*) AS [RecordCount]", from, where, string.Empty, string.Empty, string.Empty);
                        break;

                }
            }


            cmd.CommandText = sql;
            return cmd;
        }

        /// <summary>
        /// True until the MasterTableName getter runs a second time on this instance.
        /// </summary>
        protected bool IsMaster { get { return _isMaster; } }
        private string MasterTableName
        {
            get
            {
                if (string.IsNullOrEmpty(_masterTableName))
                {
                    _masterTableName = Model.optString("table");
                }
                else
                {
                    _isMaster = false;
                }
                return _masterTableName;
            }
        }

        #region private and protected  method
        private string _conditon = string.Empty;
        protected int Limit { get { return _limit; } }
        protected string Sql_type { get { return _sql_type; } }
        private string Conditon { get { return _conditon; } }

        private int _limit = 0;
        private string _sql_type = "select";
        private string _order = string.Empty;
        private string Order { get { return _order; } }
        private string SubQuery { get { return _subQuery; } set { _subQuery = value; } }
        /// <summary>
        /// Set only while building a master query and never cleared, so every later detail build
        /// filters by the most recent master id query.
        /// </summary>
        private string _subQuery = string.Empty;
        /// <summary>
        /// Only MasterTableName sets this, and only to false, so an instance never returns to
        /// master mode.
        /// </summary>
        private bool _isMaster = true;
        private string _masterTableName = string.Empty;

        /// <summary>
        /// A non-empty sql_fragment that does not start with "select" is treated as a procedure
        /// name; case and leading whitespace are ignored. An empty or missing fragment means a
        /// normal table query.
        /// </summary>
        private bool IsProcedure(JSONObject model)
        {
            string sql = model.optString("sql_fragment", string.Empty);
            if (!string.IsNullOrEmpty(sql))
            {
                return !sql.TrimStart().StartsWith("select", StringComparison.CurrentCultureIgnoreCase);
            }
            return false;

        }
        private IDbCommand BuildProcedure(JSONObject model, JSONObject parameter)
        {
            IDbCommand cmd = Dao.CreateCommand();
            if (model != null)
            {
                var para = model.optJSONObject("fields");
                var values = parameter.optJSONObject("procedure");
                if (para != null && values != null)
                {
                    for (int i = 0; i < para.Count; i++)
                    {
                        var name = para[i];
                        if (name.StartsWith("@"))
                        {
                            JSONObject att = para.optJSONObject(name);
                            var value = values.optString(name, string.Empty);
                            if (!cmd.Parameters.Contains("@" + name) && !string.IsNullOrEmpty(value))
                                cmd.Parameters.Add(CreateParameter(name.TrimStart('@'), att, value, ParameterDirection.Input));
                        }
                    }
                }
            }

            cmd.CommandText = model.optString("sql_fragment");
            // StoredProcedure makes the provider treat CommandText as a procedure name rather than
            // SQL text.
            cmd.CommandType = CommandType.StoredProcedure;
            return cmd;

        }
        private void Initialize(JSONObject parameter)
        {
            // A master build takes limit only from the request. A detail build takes it only from
            // the model, defaulting to 0, which means no TOP clause.
            _limit = IsMaster ? parameter.optInt("limit") : Model.optInt("limit", 0);
            // The request's sql_type wins, then the model's, then "select".
            _sql_type = parameter.optString("sql_type", Model.optString("sql_type", "select"));


            string condition = string.Empty;
            if (IsMaster)
            {
                _order = parameter.optString("order", Model.optString("order", string.Empty));
                // "condition" wins; "where" is only read when condition is absent.
                condition = parameter.optString("condition", parameter.optString("where", string.Empty));
            }
            else
            {
                _order = Model.optString("order");
                // Without a stored master subquery, for instance when the master used a
                // sql_fragment, a detail query gets no filter tying it to the master rows.
                if (!string.IsNullOrEmpty(SubQuery))
                {
                    // Looks in the detail table's configuration for a relation whose table is the
                    // master table.
                    var relation = GetRelation(TableName, MasterTableName);
                    if (relation != null)
                    {
                        switch (relation.optString("type"))
                        {
                            case "belongs_to":
                                // Example: Name line and foreign_key order_id give
                                // [line].[order_id] IN (the master id query).
                                condition = string.Format("[{0}].[{1}] IN ({2})", Name, relation.optString("foreign_key"), SubQuery);
                                break;
                            case "has_and_belongs_to_many":
                                var other_table = relation.optString("foreign_table");
                                var foreign_key = relation.optString("foreign_key");
                                var table = relation.optString("table");
                                var out_key = relation.optString("out_key");

                                var relation_other_table = GetRelation(other_table, MasterTableName);
                                if (relation_other_table != null)
                                {
                                    var out_key2 = relation_other_table.optString("foreign_key");
                                    // The other table is the link table. out_key2 is the link
                                    // table's own foreign key to the master. Example: detail tag,
                                    // foreign_table order_tag, foreign_key tag_id, out_key id, and
                                    // order_tag linking by order_id give [tag].[id] IN (SELECT
                                    // [order_tag].[tag_id] FROM [order_tag] WHERE
                                    // [order_tag].[order_id] IN (master ids)). Without that link
                                    // relation, the condition stays empty.
                                    condition = string.Format("[{4}].[{5}] IN (SELECT [{0}].[{1}] FROM [{0}] WHERE [{0}].[{2}] IN ({3}))", other_table, foreign_key, out_key2, SubQuery, Name, out_key);//多对多关系
                                }

                                break;
                            default:
                                // GetRelation only returns belongs_to or has_and_belongs_to_many
                                // relations, so this branch is not reached with its current
                                // filter.
                                Debug.Assert(false);
                                break;
                        }
                    }
                }
            }

            // Joins the model's parsed condition and the computed one with AND. The regex then
            // strips a leading or trailing AND left by an empty side. Example: "" and "[a]=1" give
            // " AND [a]=1", which becomes "[a]=1". Two empty sides give "", so no WHERE is
            // written.
            _conditon = string.Format("{0} AND {1}", ParserFragment(Model.optString("condition"), TableName, Name), condition); //条件

            _conditon = System.Text.RegularExpressions.Regex.Replace(Conditon, @"^\s*AND\s+|\s+AND\s*$", "");
        }


        /// <summary>
        /// Starts from the bracketed base table and appends one clause per join whose type is
        /// belongs_to or has_one; other types add nothing. belongs_to example: join cust, out_table
        /// customer, out_key id, foreign_table order, foreign_key customer_id gives " LEFT JOIN
        /// [customer] [cust] ON ([order].[customer_id] = [cust].[id] ) ". has_one swaps roles: it
        /// inner-joins foreign_table under the alias on out_table.out_key = alias.foreign_key, so
        /// base rows without a match drop.
        /// </summary>
        private string MakeFrom(JSONObject model)
        {
            StringBuilder from = new StringBuilder();
            JSONObject joins = model.optJSONObject("joins");  //Joins            
            if (joins != null)
            {
                for (int i = 0; i < joins.Count; i++)         //构建FROM子句
                {
                    string name = joins[i];
                    JSONObject table = joins.optJSONObject(name);
                    string fragment = string.Empty;
                    switch (table.optString("type"))
                    {
                        case "belongs_to":
                            fragment = " LEFT JOIN [{1}] [{0}] ON ([{3}].[{4}] = [{0}].[{2}] {5}) ";
                            break;
                        case "has_one":
                            fragment = " JOIN [{3}] [{0}] ON ([{1}].[{2}] = [{0}].[{4}] {5}) ";
                            break;
                        default:
                            fragment = string.Empty;
                            break;
                    }
                    if (!string.IsNullOrEmpty(fragment))
                    {
                        // The join's own condition is resolved against its table and alias, then
                        // appended inside the ON clause as " AND (...)".
                        string conditon = ParserFragment(table.optString("condition").Trim(), table.optString("table"), name); //条件
                        from.AppendFormat(fragment, name, table.optString("out_table"), table.optString("out_key"), table.optString("foreign_table"), table.optString("foreign_key"),
                            string.IsNullOrEmpty(conditon) ? string.Empty : string.Format(" AND ({0})", conditon));
                    }
                }
            }

            return string.Format("[{0}]", TableName) + from.ToString();
        }

        /// <summary>
        /// Each field becomes either its fragment expression AS [name] or a bracketed table.column
        /// AS [name], separated by commas. Example: field total with column "o.amount" gives
        /// [o].[amount] AS [total]. With no column and TableName order, it gives [order].[total] AS
        /// [total]. A column value must contain a dot, since the split's second part is read.
        /// </summary>
        private string MakeSelect(JSONObject model)
        {
            StringBuilder select = new StringBuilder();
            JSONObject columns = model.optJSONObject("fields"); //attributes    //构建SELECT子句
            if (columns != null)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    string name = columns[i];
                    var column = columns.optJSONObject(name);
                    // An identity query keeps only pk or out_search fields.
                    if (Sql_type == "identity" && !column.optBoolean("pk", false) && !column.optBoolean("out_search", false))
                    {
                        continue; //如果是检索类型是identity则只查询code类型的字段
                    }
                    var fragment = column.optString("fragment", string.Empty);//扩展Sql
                    if (!string.IsNullOrEmpty(fragment))
                    {
                        select.AppendFormat("{0}{1} AS [{2}]", select.Length > 0 ? "," : "", fragment, name);
                    }
                    else
                    {
                        fragment = column.optString("column", string.Format("{0}.{1}", TableName, name)); //sql属性
                        var columnName = fragment.Split('.');
                        select.AppendFormat("{0}[{1}].[{2}] AS [{3}]", select.Length > 0 ? "," : "", CommandBuilderBase.Trim(columnName[0]), CommandBuilderBase.Trim(columnName[1]), name);

                    }

                }
            }
            return select.ToString(); //构建SELECT子句
        }

        /// <summary>
        /// Reads tableName's configuration from RailsService and returns the first relation
        /// pointing at tableName2 with type belongs_to or has_and_belongs_to_many. It returns null
        /// when either name is empty, the configuration is missing, or nothing matches.
        /// </summary>
        protected JSONObject GetRelation(string tableName, string tableName2)
        {
            if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(tableName2))
            {
                JSONObject modelTable = RailsService.Get("table", tableName);   //配置文件
                if (modelTable != null)
                {

                    JSONArray table_relations = modelTable.optJSONArray("relations");
                    for (int i = 0; table_relations != null && i < table_relations.Count; i++)
                    {
                        JSONObject relation = table_relations.optJSONObject(i);
                        if (relation.optString("table") == tableName2 &&
                            (relation.optString("type") == "has_and_belongs_to_many"
                            || relation.optString("type") == "belongs_to"))
                        {
                            return table_relations.optJSONObject(i);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 查询部分关键字
        /// </summary>
        private const string fmtSelect = "SELECT {0}{1} FROM {2} {3}{4}{5}{6}";
        private const string fmtWhere = " WHERE {0}";
        private const string fmtOrderBy = " ORDER BY {0}";
        #endregion
    }
}
