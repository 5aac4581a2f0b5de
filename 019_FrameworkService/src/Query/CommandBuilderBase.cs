/*
 * Base for turning a JSON query model into a database command. Build stores the model and runs
 * Vailid, which records problems in an error list instead of throwing; callers read HasError and
 * ErrorMessages afterwards. Table metadata comes from RailsService.Get("table", name): a columns
 * object keyed by column name, each with sysType, length, _name and pk, plus a relations array.
 * Helpers use it to create typed parameters, build primary-key WHERE clauses, detect has_one
 * extension tables and qualify bracketed column names with a table alias.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Nii.JSON;

namespace Framework.Service.Query
{
    public abstract class CommandBuilderBase
    {
        /// <summary>
        /// Stores both services as given. Nothing is checked here, so a null only shows up when a
        /// helper uses it.
        /// </summary>
        public CommandBuilderBase(IRailsService railsService, DaoServiceEx dao)
        {
            this.dao = dao;
            this.railsService = railsService;
        }

        /// <summary>
        /// 获取错误信息集合。
        /// </summary>
        public List<string> ErrorMessages
        {
            // Returns the live list. Nothing shown clears it, so errors from an earlier Build on
            // the same instance remain.
            get { return _errorMessages; }
        }

        /// <summary>
        /// 是否有生成命令错误。
        /// </summary>
        public bool HasError
        {
            get
            {
                return _errorMessages.Count > 0;
            }
        }

        /// <summary>
        /// 获取当前正在执行的命令对象模型(JSON Model)。
        /// </summary>
        public JSONObject Model
        {
            get
            {
                // Null until Build has run.
                return _model;
            }
        }

        /// <summary>
        /// 数据库访问服务对象。
        /// </summary>
        protected DaoServiceEx Dao
        {
            get
            {
                return dao;
            }
            set
            {
                dao = value;
            }
        }

        protected IRailsService RailsService
        {
            get
            {
                return railsService;
            }
            set
            {
                railsService = value;
            }
        }

        protected string TableName
        {
            get
            {
                // The table property with brackets and spaces removed from both ends, e.g.
                // "[ICBOM] " gives "ICBOM"; empty before Build.
                return _model == null ? string.Empty : Trim(_model.optString("table", string.Empty));
            }
        }

        protected string Name
        {
            get
            {
                return _model == null ? string.Empty : Trim(_model.optString("_name", string.Empty));
            }
        }

        /// <summary>
        /// 添加错误信息。
        /// </summary>
        /// <param name="message">错误消息</param>
        protected void AddErrorMessage(string message)
        {
            _errorMessages.Add(message);
        }

        /// <summary>
        /// Characters stripped from both ends by Trim.
        /// </summary>
        private static char[] COLUMN_TRIM = new char[] { '[', ']', ' ' };

        /// <summary>
        /// 名字主键列。
        /// </summary>
        protected const string PK_COLUMN = "id";

        /// <summary>
        /// 创建数据库参数信息，参数为表&amp;列集合中存在情况下使用。
        /// </summary>
        /// <param name="parameterName">生成参数名字</param>
        /// <param name="tableName">表名</param>
        /// <param name="columnName">列名</param>
        /// <param name="val">参数值</param>
        /// <param name="direction">参数类型</param>
        /// <returns></returns>
        protected IDbDataParameter CreateParameter(string parameterName, string tableName, string columnName, object val, ParameterDirection direction)
        {
            // Returns null when the table or column is not in the metadata, so callers must check
            // before adding the parameter.
            JSONObject table = RailsService.Get("table", tableName);
            if (table != null)
            {
                JSONObject columns = table.optJSONObject("columns");
                if (columns != null && columns.has(columnName))
                {
                    JSONObject field = columns.optJSONObject(columnName);
                    return CreateParameter(parameterName, field, val, direction);
                }
            }
            return null;
        }

        /// <summary>
        /// 创建数据库参数信息，参数为字段模型情况下使用。
        /// </summary>
        /// <param name="parameterName">生成参数名字</param>
        /// <param name="field">字段模型</param>
        /// <param name="val">参数值</param>
        /// <param name="direction">参数类型</param>
        /// <returns></returns>
        protected IDbDataParameter CreateParameter(string parameterName, JSONObject field, object val, ParameterDirection direction)
        {
            if (field == null) return null;
            // dao is cast to DaoService, so it must be that type at run time. The name gets an @
            // prefix, the type comes from sysType, the size defaults to -1 and the source column
            // is the field's _name.
            IDbDataParameter param = ((DaoService)dao).CreateParameter("@" + parameterName, ConvertToDbType(field.getString("sysType")), field.optInt("length", -1), field.optString("_name"), direction);
            if (val != null)
            {
                // Guid columns are detected case-insensitively and parse the value's string form,
                // so a non-Guid string throws; a null val leaves Value unset.
                if (field.getString("sysType").ToLower() == "System.Guid".ToLower())
                {
                    param.Value = new Guid(val.ToString());
                }
                else
                    param.Value = val;
            }

            return param;
        }

        /// <summary>
        /// 生成表标识条件。
        /// </summary>
        /// <param name="table">表模型</param>
        /// <param name="cmd">命令</param>
        /// <returns></returns>
        protected string MakeIdentWhere(JSONObject table, IDbCommand cmd)
        {
            string s = string.Empty;
            if (table != null)
            {
                JSONObject columns = table.optJSONObject("columns");
                if (columns != null)
                {
                    // Walks the columns in order and joins each pk column as [col]=@col. Example:
                    // pk columns id and code give "[id]=@id AND [code]=@code". No pk column, or no
                    // table, gives an empty string.
                    for (int i = 0; i < columns.Count; i++)
                    {
                        string columnName = columns[i];
                        JSONObject field = columns.optJSONObject(columnName);
                        if (field.optBoolean("pk", false))
                        {
                            s += string.Format("{0}[{1}]=@{1}", string.IsNullOrEmpty(s) ? string.Empty : " AND ", columnName);

                            // A parameter already on the command is kept, so callers can add
                            // valued ones first; new ones get no value.
                            if (!cmd.Parameters.Contains("@" + columnName))
                            {
                                cmd.Parameters.Add(CreateParameter(columnName, field, null, System.Data.ParameterDirection.Input));
                            }
                        }
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// 生成表标识条件。
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="cmd">命令</param>
        /// <returns></returns>
        protected string MakeIdentWhere(string tableName, IDbCommand cmd)
        {
            JSONObject table = RailsService.Get("table", tableName);
            return MakeIdentWhere(table, cmd);
        }

        /// <summary>
        /// Relations of the model's table, loaded on first use and then reused even if Build later
        /// sets a model for another table.
        /// </summary>
        JSONArray _relations;
        /// <summary>
        /// 检查当前表是否扩展表，目前检查属于一对一关系的表即为扩展表。
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <returns></returns>
        protected bool IsExtendTable(string tableName)
        {
            if (_relations == null)
            {
                _relations = RailsService.Get("table", TableName).optJSONArray("relations");
            }

            if (_relations != null)
            {
                for (int i = 0; i < _relations.Count; i++)
                {
                    JSONObject relation = _relations.optJSONObject(i);
                    // Only a has_one relation whose table equals tableName exactly counts,
                    // compared case-sensitively.
                    if (relation.optString("type") == "has_one" && relation.optString("table") == tableName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 解析查询条件中表字段追踪信息，为字段信息[field]增加表的引用[a].[field]。
        /// </summary>
        /// <param name="fragment">表字段信息</param>
        /// <param name="tableName">表名称</param>
        /// <param name="tableNameAs">表别名</param>
        /// <returns></returns>
        protected string ParserFragment(string fragment, string tableName, string tableNameAs)
        {
            if (string.IsNullOrEmpty(fragment)) return fragment;

            JSONObject table = RailsService.Get("table", tableName);
            if (table != null)
            {
                JSONObject columns = table.optJSONObject("columns");
                if (columns != null)
                {
                    //临时的[name_xxxx]处理
                    fragment = fragment.Replace(".[", ".[_");

                    // Before the loop, references already qualified as x.[col] became x.[_col], so
                    // they no longer match [col]; the last step turns .[_ back into .[. Example,
                    // alias a, columns qty and price: "[qty]>0 and b.[price]=1" becomes
                    // "[a].[qty]>0 and b.[price]=1".
                    for (int i = 0; i < columns.Count; i++)
                    {
                        string columnName = Trim(columns[i]);
                        // A column named like the table, ignoring case, is searched as [_name]
                        // instead.
                        if (string.Compare(columnName, tableName, true) == 0)
                            columnName = "_" + columnName;

                        // Replace hits every occurrence, so all bare uses of the column get the
                        // alias.
                        fragment = fragment.Replace("[" + columnName + "]", string.Format("[{0}].[{1}]", tableNameAs, columnName));
                    }
                    //临时的[name_xxxx]处理
                    fragment = fragment.Replace(".[_", ".[");
                }
            }
            return fragment;
        }

        /// <summary>
        /// 修剪字符串开头和末尾的引号。
        /// </summary>
        /// <param name="val">等待修剪的字符串</param>
        /// <returns></returns>
        protected static string Trim(string val)
        {
            // Removes '[', ']' and spaces from the ends only: "[ name ]" gives "name".
            return val.Trim(COLUMN_TRIM);
        }

        /// <summary>
        /// 将数据类型转变为类型系统类型信息。
        /// </summary>
        /// <param name="type">数据类型</param>
        /// <returns></returns>
        protected static DbType ConvertToDbType(Type type)
        {
            return ConvertToDbType(type.ToString());
        }

        /// <summary>
        /// 将数据类型转变为类型系统类型信息。
        /// </summary>
        /// <param name="type">数据类型</param>
        /// <returns></returns>
        protected static DbType ConvertToDbType(string type)
        {
            // Strips every "System." and maps Byte[] to Binary before a case-sensitive Enum.Parse.
            // "System.Int32" gives DbType.Int32 and "System.Byte[]" gives DbType.Binary; a name
            // with no DbType member throws ArgumentException.
            string typeName = type.Replace("System.", "");
            typeName = typeName.Replace("Byte[]", "Binary");

            return (DbType)Enum.Parse(DbType.Date.GetType(), typeName);
        }

        DaoServiceEx dao;
        IRailsService railsService;
        JSONObject _model;

        /// <summary>
        /// 用来验证指定的查询对象是否合法的过程。
        /// </summary>
        /// <param name="model">待验证的查询对象</param>
        public virtual void Vailid(JSONObject model)
        {
            // TableName reads the stored model, not the argument, so this relies on Build having
            // set it first.
            if (string.IsNullOrEmpty(TableName))
                AddErrorMessage("模型必须定义table属性.");

            // A missing table or fields only adds a message; nothing is thrown here.
            JSONObject fields = model.optJSONObject("fields");
            if (fields == null)
                AddErrorMessage("模型必须定义fields属性.");
        }

        /// <summary>
        /// 用来构建执行命令对象的过程。
        /// </summary>
        /// <param name="model">模型对象</param>
        /// <returns></returns>
        public virtual IDbCommand Build(JSONObject model, JSONObject parameter)
        {
            if (model == null)
                throw new ArgumentNullException();

            // Stored before Vailid, so TableName and Name already refer to this model. The base
            // returns null and leaves the command to overriding builders.
            _model = model;
            Vailid(model);
            return null;
        }

        #region 变量定义

        private List<string> _errorMessages = new List<string>();

        #endregion
    }
}
