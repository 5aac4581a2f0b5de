/*
 * Serves the data layer for bill-style datasets. Query fills a DataSet with one SELECT per table
 * described in a JSON model, and Save writes every changed table back through a data adapter
 * inside one ReadCommitted transaction. When status checking is on, Save first reads the header
 * row's stored status. It then picks an IStatus parser by the header's "type" and lets it post the
 * bill's side effects inside the same transaction. Failures are not thrown to the caller but
 * stored as an "error" extended property on the returned DataSet. The Execute* members pass raw
 * SQL straight to the DAO, and one of them runs inside its own transaction scope.
 */
using Nii.JSON;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Transactions;
using Framework.Service.Query;

namespace Framework.Service
{
    public class ActiveRecordService : Framework.IActiveRecordService
    {
        /// <summary>
        /// Supplies connections, data adapters and raw SQL execution, and is also handed to every
        /// command builder.
        /// </summary>
        DaoServiceEx dao;
        ILogger logger;
        /// <summary>
        /// Passed, together with dao, to each Select, Update, Delete and Insert command builder.
        /// </summary>
        Framework.IRailsService railsService;
        /// <summary>
        /// Status parsers keyed by lowercase bill type. Each key holds one parser instance that
        /// every Save call reuses, and "default" must stay registered because GetStatusPaser falls
        /// back to it.
        /// </summary>
        Dictionary<string, IStatus> _status = new Dictionary<string, IStatus>();
        public ActiveRecordService(ILoggerFactory log, DaoServiceEx dao, Framework.IRailsService railsService)
        {
            logger = log.CreateLogger<ActiveRecordService>("Framework/ActiveRecordService");

            this.dao = dao;
            this.railsService = railsService;
            // The "default" entry serves any bill type that has no parser of its own.
            this.AddStatusPaser("default", new StatusParserBase());//默认方法
            this.AddStatusPaser("win", new WinStatusParser());
            this.AddStatusPaser("xout", new XoutStatusParser());
            this.AddStatusPaser("pyin", new PyinStatusParser());
            this.AddStatusPaser("pkout", new PkoutStatusParser());
            this.AddStatusPaser("check", new CheckStatusParser());
            this.AddStatusPaser("poord", new PoordStatusParser());
            this.AddStatusPaser("seord", new SeordStatusParser());
            this.AddStatusPaser("icbom", new IcbomStatusParser());
            this.AddStatusPaser("scout", new ScoutStatusParser());
            this.AddStatusPaser("morpt", new MorptStatusParser());
            this.AddStatusPaser("scrap", new ScrapStatusParser());
            this.AddStatusPaser("cin", new CinStatusParser());
            this.AddStatusPaser("cbtzd", new CbtzdStatusParser());
            this.AddStatusPaser("arbeg", new ArbegStatusParser());
            // "apbeg" is served by a second ArbegStatusParser instance rather than by a class of
            // its own.
            this.AddStatusPaser("apbeg", new ArbegStatusParser());
            this.AddStatusPaser("othar", new OtharStatusParser());
            this.AddStatusPaser("othap", new OthapStatusParser());
            this.AddStatusPaser("rpysk", new RpyskStatusParser());
            this.AddStatusPaser("rpyfk", new RpyfkStatusParser());
            this.AddStatusPaser("wlhxd", new WlhxdStatusParser());
            this.AddStatusPaser("rpskd", new RpskdStatusParser());
            this.AddStatusPaser("rpfkd", new RpfkdStatusParser());
            this.AddStatusPaser("sktkd", new SktkdStatusParser());
            this.AddStatusPaser("fktkd", new FktkdStatusParser());
            this.AddStatusPaser("qcpur", new QcpurStatusParser());
            this.AddStatusPaser("qmrjt", new QmrjtStatusParser());
            this.AddStatusPaser("procr", new ProcrStatusParser());
            this.AddStatusPaser("qcpro", new QcproStatusParser());
            this.AddStatusPaser("fyftd", new FyftdStatusParser());
            this.AddStatusPaser("qcs", new QcsStatusParser());
            this.AddStatusPaser("qmstd", new QmstdStatusParser());
            this.AddStatusPaser("quote", new QuoteStatusParser());
            this.AddStatusPaser("wword", new WwordStatusParser());
            this.AddStatusPaser("wwout", new WwoutStatusParser());
            this.AddStatusPaser("wwin", new WwinStatusParser());
            this.AddStatusPaser("gxjhd", new GxjhdStatusParser());
            this.AddStatusPaser("taskd", new TaskdStatusParser());
            this.AddStatusPaser("gxhbd", new GxhbdStatusParser());
            this.AddStatusPaser("jobpy", new JobpyStatusParser());
        }
        /// <summary>
        /// The lookup trims and lowercases the name, so " PYIN " finds the "pyin" parser. An
        /// unregistered type gets the StatusParserBase registered as "default", and a null name
        /// throws NullReferenceException from Trim.
        /// </summary>
        internal IStatus GetStatusPaser(string name)
        {
            if (_status.ContainsKey(name.Trim().ToLower()))
            {
                logger.DebugFormat("GetStatus {0}", name);
                return _status[name.Trim().ToLower()];
            }
            else
            {
                return _status["default"];
            }
        }

        /// <summary>
        ///添加状态解析
        /// </summary>
        public void AddStatusPaser(string name, IStatus parser)
        {
            // Keys are stored exactly as given, while GetStatusPaser lowercases before looking up,
            // so a key must be registered in lowercase to be found. A repeated name replaces the
            // earlier parser.
            if (_status.ContainsKey(name))
            {
                _status.Remove(name);
            }
            _status.Add(name, parser);
        }
        /// <summary>
        /// Rows already in ds are removed first. Every table described under the model's "tables"
        /// is then loaded over a single open connection, one SELECT each, in the model's key order.
        /// </summary>
        public DataSet Query(DataSet ds, JSONObject model, JSONObject parameter)
        {
            var cmdFactory = new SelectCommand(railsService, dao);

            ds.Clear();
            using (var cnn = dao.GetConnection())
            {
                cnn.Open();

                var adapter = dao.CreateDataAdapter();



                var tables = model.optJSONObject("tables");

                // The builder receives a copy rebuilt from the JSON text of parameter, not the
                // caller's object itself. One copy is shared by every table in the loop.
                var para = new JSONObject(parameter.ToString());
                for (int i = 0; i < tables.Count; i++)
                {
                    var key = tables[i];
                    var tableModel = tables.optJSONObject(key);

                    var cmd = cmdFactory.Build(tableModel, para) as DbCommand;
                    cmd.Connection = cnn as DbConnection;
                    adapter.SelectCommand = cmd;
                    Trace.WriteLine(cmd.CommandText);
                    // The adapter names its result "Table" by default. Remapping it to the model
                    // key makes Fill load into, or create, the DataTable named after that key, so
                    // each pass lands in its own table.
                    adapter.TableMappings.Clear();
                    adapter.TableMappings.Add("Table", key);
                    adapter.Fill(ds);
                }
            }
            return ds;
        }

        /// <summary>
        /// Saves without status checks or bill posting.
        /// </summary>
        public DataSet Save(DataSet ds, JSONObject tables)
        {
            return Save(ds, tables, false);
        }
        /// <summary>
        /// Saves every table listed under the "tables" key whose DataTable exists in ds and has
        /// changes. The first key names the header table, and the whole set is written once per
        /// header row. Returns ds itself; on any exception nothing is rethrown and the message goes
        /// into ds.ExtendedProperties["error"], so callers must test for that key.
        /// </summary>
        public DataSet Save(DataSet ds, JSONObject tables, bool checkStatus)
        {
            int rs = 0;
            var model = tables;
            try
            {
                // A stale "error" from a previous call is removed so the key reflects only this
                // save. Without this, the Add in the catch blocks would also throw on a duplicate
                // key.
                if (ds.ExtendedProperties.Contains("error"))
                    ds.ExtendedProperties.Remove("error");

                TransactionOptions options = new TransactionOptions();
                options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                options.Timeout = TransactionManager.DefaultTimeout;
                // The per-table saves and the status parsers open their own Required scopes, which
                // join this one. Nothing commits unless ts.Complete below is reached.
                using (var ts = new System.Transactions.TransactionScope(TransactionScopeOption.Required, options))
                {
                    var tablesSub = model.optJSONObject("tables");
                    string oldStatus = string.Empty, newStatus = string.Empty;
                    bool opOrCk = true;  //操作或者反操作，true 操作 false 反操作
                    DataRow newParentDataRow = null;

                    // On later passes the data tables already written have no pending changes,
                    // because the adapter accepts rows as it updates them. Save(DataTable, ...)
                    // therefore returns 0 for them.
                    for (int n = 0; n < ds.Tables[tablesSub[0]].Rows.Count; n++)
                    {
                        if (checkStatus)
                        {
                            if (ds.Tables.Contains(tablesSub[0]))
                            {
                                DataTable dtChecked = ds.Tables[tablesSub[0]];
                                if (dtChecked.Columns.Contains("status"))
                                {
                                    newParentDataRow = dtChecked.Rows[n];
                                    //查询数据库原来状态

                                    var rs1 = new Framework.ActiveRecord.ActiveRecordset(tablesSub[0]);
                                    // The stored status is read before this pass writes the
                                    // tables, so it is the value in the database, not the edited
                                    // value in the row. The header needs an int "id" column.
                                    var dt = rs1.Find((int)newParentDataRow["id"]).Tables[0];

                                    oldStatus = dt.Rows[0]["status"].ToString();
                                    // Only the first header row's stored status sets the
                                    // direction: OP gives true (check), CK gives false (uncheck),
                                    // and anything else keeps true.
                                    if (n == 0)
                                    {
                                        if (oldStatus == "OP")
                                        {
                                            opOrCk = true;
                                        }
                                        else if (oldStatus == "CK")
                                        {
                                            opOrCk = false;
                                        }

                                    }
                                }
                            }
                        }
                        for (int i = 0; i < tablesSub.Count; i++)
                        {
                            var key = tablesSub[i];
                            if (ds.Tables.Contains(key))
                            {
                                // rs counts the rows the adapter reports as written, and it
                                // decides whether DataChanged fires.
                                rs += Save(ds.Tables[key], tablesSub.optJSONObject(key));
                            }
                        }
                        if (checkStatus)
                        {
                            // The parser is chosen by the header row's "type" value; for example
                            // "pyin" selects PyinStatusParser.
                            IStatus status = GetStatusPaser(newParentDataRow["type"].ToString());
                            // Changeable is always asked about OP and CK here, whatever the row's
                            // actual statuses. A false answer throws StatusException with the
                            // parser's message, which aborts the transaction and ends up in ds's
                            // "error" property.
                            if (status.Changeable(newParentDataRow, "OP", "CK"))
                            {
                                // Only a bill going from or to OP/CK is checked or unchecked; 结案/作废 and their undoing
                                // (CK -> CO, OP -> CA, CO -> CK, ...) post nothing.
                                newStatus = newParentDataRow["status"].ToString().Trim();
                                if ((oldStatus.Trim() == "OP" || oldStatus.Trim() == "CK") && (newStatus == "OP" || newStatus == "CK"))
                                    status.OperateBill(opOrCk);
                            }
                            else
                            {
                                throw new StatusException(status.ErrorMessage);
                            }
                        }
                        else
                        {
                            if (oldStatus != newStatus)
                            {
                                IStatus status = GetStatusPaser(newParentDataRow["type"].ToString());
                                if (status.Changeable(newParentDataRow, oldStatus, newStatus))
                                {
                                    status.Operate();
                                }
                                else
                                {
                                    throw new StatusException(status.ErrorMessage);
                                }
                            }
                        }
                    }
                    // Reached only when every pass succeeded. Disposing the scope without it rolls
                    // back the table writes and the parser postings.
                    ts.Complete();
                }

                // DataChanged fires only after the scope has completed and at least one row was
                // written, and it is raised with a null sender.
                if(rs>0)
                if (DataChanged != null) DataChanged(null, EventArgs.Empty);
            }
            catch (StatusException ex)
            {
                // Status rejections and all other exceptions are handled the same way: the message
                // goes into the "error" property and the full exception into the log.
                ds.ExtendedProperties.Add("error", ex.Message);
                logger.Error("保存过程中发生未处理错误。", ex);
            }
            catch (Exception ex)
            {
                ds.ExtendedProperties.Add("error", ex.Message);
                logger.Error("保存过程中发生未处理错误。", ex);
            }

            return ds;
        }

        /// <summary>
        /// Writes one DataTable using adapter commands built from the table's JSON description. It
        /// returns the adapter's count of written rows, or 0 at once when the table has no changes.
        /// </summary>
        int Save(DataTable dt, JSONObject parameter)
        {
            int rs = 0;
            if (!HasChanges(dt)) return 0;


            // Server-generated numbers are filled in before the commands are built and the adapter
            // runs, so inserted and updated rows carry them.
            SetServerValue(dt, parameter);


            System.Transactions.TransactionOptions options = new System.Transactions.TransactionOptions();
            options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            options.Timeout = System.Transactions.TransactionManager.DefaultTimeout;

            using (var ts = new System.Transactions.TransactionScope(TransactionScopeOption.Required, options))
            {
                using (IDbConnection cnn = dao.GetConnection())
                {
                    cnn.Open();

                    var adapter = dao.CreateDataAdapter() as System.Data.Common.DbDataAdapter;
                    // Rows are accepted as each one is written, which clears their pending state;
                    // a second call on the same table then finds no changes.
                    adapter.AcceptChangesDuringUpdate = true;


                    //Update
                    System.Data.Common.DbCommand cmd = null;

                    // All three commands are built from the same table description with an empty
                    // parameter object, and they share the one open connection.
                    cmd = new UpdateCommand(railsService, dao).Build(parameter, new JSONObject()) as System.Data.Common.DbCommand;
                    cmd.Connection = cnn as System.Data.Common.DbConnection;

                    adapter.UpdateCommand = cmd;

                    //Delete
                    cmd = new DeleteCommand(railsService, dao).Build(parameter, new JSONObject()) as System.Data.Common.DbCommand;
                    cmd.Connection = cnn as System.Data.Common.DbConnection;

                    adapter.DeleteCommand = cmd;

                    //Insert
                    cmd = new InsertCommand(railsService, dao).Build(parameter, new JSONObject()) as System.Data.Common.DbCommand;
                    cmd.Connection = cnn as System.Data.Common.DbConnection;

                    adapter.InsertCommand = cmd;

                    // Update runs the insert, update or delete command for each changed row
                    // according to its RowState.
                    rs += adapter.Update(dt);

                }
                ts.Complete();
            }

            return rs;
        }

        protected bool HasChanges(DataTable dt)
        {
            // GetChanges returns null when no row is added, modified or deleted.
            return !(dt.GetChanges() == null);
        }

        /// <summary>
        /// For each field whose default has type "numberServer", every added or modified row's value is
        /// replaced with NumberServer's result; deleted and unchanged rows are skipped.
        /// </summary>
        protected void SetServerValue(DataTable dt, JSONObject tablePara)
        {
            if (dt != null && tablePara != null && tablePara.has("fields"))
            {
                var fields = tablePara.optJSONObject("fields");
                if (fields != null && fields.Count > 0)
                {
                    //遍历table中所有字段
                    for (int i = 0; i < fields.Count; i++)
                    {
                        // Fields are visited by index in the JSON object's order. The column
                        // written is the field's "_name" entry, not the field key.
                        string fieldName = fields[i];
                        var fieldPara = fields.optJSONObject(fieldName);
                        if (fieldPara != null && fieldPara.has("default"))
                        {
                            var paraDefault = fieldPara.optJSONObject("default");
                            if (paraDefault != null && paraDefault.optString("type", string.Empty) == "numberServer")
                            {
                                NumberServer factory;
                                foreach (DataRow r in dt.Rows)
                                {
                                    if (r.RowState != DataRowState.Added && r.RowState != DataRowState.Modified) continue;
                                    factory = new NumberServer();
                                    if (factory != null)
                                    {
                                        //传入的参数r 是为了获取字段的“值”。原本是获取生成单号的关键字段值
                                        r[fieldPara.optString("_name")] = factory.Parse(paraDefault, r[fieldPara.optString("_name")], r);
                                    }
                                }
                            }

                        }
                    }
                }

            }
        }

        /// <summary>
        /// Raised by Save after its scope has completed and at least one row was written.
        /// </summary>
        public event EventHandler DataChanged;

        #region 执行
        /// <summary>
        /// These ExecuteDataSet overloads are thin pass-throughs to dao, and no transaction scope
        /// is opened here.
        /// </summary>
        public DataSet ExecuteDataSet(string commandText, DataSet ds, string tableName, params IDbDataParameter[] commandParameters)
        {
            return dao.ExecuteDataSet(commandText, ds, tableName, commandParameters);
        }
        

        public System.Data.DataSet ExecuteDataSet(System.String commandText, params System.Data.IDbDataParameter[] commandParameters)
        {
            return dao.ExecuteDataSet(commandText,   commandParameters);
        }
        public System.Data.DataSet ExecuteDataSet(System.String commandText, System.Data.DataSet ds, System.String tableName)
        {
            return dao.ExecuteDataSet(commandText, ds, tableName);
        }
        public System.Data.DataSet ExecuteDataSet(System.String commandText)
        {
            return dao.ExecuteDataSet(commandText);
        }


        public int ExecuteNonQuery(System.String commandText, params System.Data.IDbDataParameter[] commandParameters)
        {
            //基于数据库的存储过程，调用不需要时候控制事务。因为所使用的数据库本身op就是在事务中运作的。
            return dao.ExecuteNonQuery(commandText, commandParameters);
        }
        /// <summary>
        /// Unlike the overload with parameters, this one runs in its own ReadCommitted scope. That
        /// scope joins an ambient transaction if one exists, so it commits only together with it.
        /// </summary>
        public int ExecuteNonQuery(System.String commandText)
        {
            int rs = 0;
            System.Transactions.TransactionOptions options = new System.Transactions.TransactionOptions();
            options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            options.Timeout = System.Transactions.TransactionManager.DefaultTimeout;

            using (var scp = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required, options))
            {
                rs = dao.ExecuteNonQuery(commandText);
                scp.Complete();

            }
            return rs;

        }


        public System.Object ExecuteScalar(System.String commandText, params System.Data.IDbDataParameter[] commandParameters)
        {
            return dao.ExecuteScalar(commandText, commandParameters);
        }
        public System.Object ExecuteScalar(System.String commandText)
        {
            return dao.ExecuteScalar(commandText);
        }

        /// <summary>
        /// The reader is returned as dao produced it, and closing it is left to the caller.
        /// </summary>
        public System.Data.IDataReader ExecuteReader(System.String commandText)
        {
            return dao.ExecuteReader(commandText);
        }
        #endregion
    }
}
