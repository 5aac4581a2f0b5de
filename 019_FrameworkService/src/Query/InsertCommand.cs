/*
 * Builds one parameterised SQL batch that inserts a record into the main table and its extension
 * tables, then into tables linked by has_one relations. Build fills a JSON map keyed by table
 * name, and each entry holds a comma-joined column list, a parameter list and an optional trailing
 * identity select. The same IDbCommand collects every parameter, and a name is only added if it is
 * not already there. Each child table's foreign key is bound to the parent's new identity, through
 * an output parameter when the main table has one and otherwise through @@IDENTITY.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Nii.JSON;

namespace Framework.Service.Query
{
    public class InsertCommand : CommandBuilderBase
    {
        public InsertCommand(IRailsService railsService, DaoServiceEx dao) : base(railsService, dao) { }

        /// <summary>
        /// Rejects models that define sql_fragment, because the generated INSERT has no way to
        /// include a custom fragment.
        /// </summary>
        public override void Vailid(JSONObject model)
        {
            base.Vailid(model);
            if (!string.IsNullOrEmpty(model.optString("sql_fragment")))
                AddErrorMessage("由于定义了sql_fragment属性，系统不支持自动生成Delete/Insert/Update操作.");
        }

        public override IDbCommand Build(JSONObject model, JSONObject parameter)
        {
            base.Build(model, parameter);
            // Stops when base validation recorded errors, so callers get null instead of a
            // command.
            if (HasError) return null;

            JSONObject builders = new JSONObject();
            IDbCommand cmd = ((DaoService)Dao).CreateCommand();
            // Fills builders from the model's own fields before the relations are handled, so the
            // main table's entry is created before any child entry.
            MakeCommand(builders, model, cmd);

            JSONObject table = RailsService.Get("table", TableName);
            JSONArray relations = table.optJSONArray("relations");
            if (relations != null)
            {
                for (int i = 0; i < relations.Count; i++)
                { //处理相关表，形成多语句插入SQL
                    JSONObject relation = relations.optJSONObject(i);
                    if (relation.optString("type") == "has_one")
                    {
                        string childTableName = relation.optString("table", string.Empty);
                        if (!builders.has(childTableName))
                        {
                            MakeCommand(builders, childTableName, cmd);
                        }
                        // Runs even when the child's builder already existed, so the foreign key
                        // always points at the parent's identity.
                        SetIdentity(builders, relation, cmd);
                    }
                }
            }

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < builders.Count; i++)
            {
                string tableName = builders[i];
                JSONObject sql = builders.optJSONObject(tableName);
                // Each statement is followed on the same line by its return fragment and then a
                // line break, e.g. INSERT INTO [T] ( [A], [B]) VALUES ( @T_A, @T_B) SELECT
                // @pk=SCOPE_IDENTITY().
                builder.AppendFormat("INSERT INTO [{0}] ({1}) VALUES ({2}) ", tableName, sql.optString("fields"), sql.optString("values"));
                builder.AppendLine(sql.optString("return", string.Empty));
            }
            cmd.CommandText = builder.ToString();
            return cmd;
        }

        private void SetIdentity(JSONObject builders, JSONObject relation, IDbCommand cmd)
        { //给子表字段赋值为父记录的自动编号
            string tableName = Trim(relation.optString("table", string.Empty));
            string fk = Trim(relation.optString("foreign_key")); //关联主键
            string parameterName = tableName + "_" + fk;
            JSONObject builder = builders.optJSONObject(tableName);
            string strFields = builder.optString("fields");
            string strValues = builder.optString("values");

            // Adds the foreign key column only when it is missing, which keeps the column list
            // free of duplicates.
            if (!strFields.Contains(string.Format("[{0}]", fk)))
            {
                strFields += string.Format("{0} [{1}]", (string.IsNullOrEmpty(strFields) ? string.Empty : ","), fk);
                strValues += string.Format("{0} @{1}", (string.IsNullOrEmpty(strValues) ? string.Empty : ","), parameterName);
                if (!cmd.Parameters.Contains("@" + parameterName))
                {
                    cmd.Parameters.Add(CreateParameter(parameterName, tableName, fk, null, ParameterDirection.Input));
                }
                builder.put("fields", strFields).put("values", strValues);
            }
            // Swaps the placeholder for the parent's output parameter when MakeSelectIdentity
            // registered it, else for @@IDENTITY, so the SQL reads the key produced by the parent
            // INSERT earlier in the batch.
            strValues = strValues.Replace("@" + parameterName, cmd.Parameters.Contains("@" + PK_COLUMN) ? "@" + PK_COLUMN : "@@IDENTITY");
            builder.put("values", strValues);
        }

        /// <summary>
        /// Looks up the table definition by name and reuses the model overload, so a child table
        /// contributes its own columns.
        /// </summary>
        private JSONObject MakeCommand(JSONObject builders, string tableName, IDbCommand cmd)
        {
            JSONObject table = RailsService.Get("table", tableName);
            return MakeCommand(builders, table, cmd);
        }

        /// <summary>
        /// Adds one builder entry per qualifying table and appends its columns; a null model leaves
        /// builders unchanged.
        /// </summary>
        private JSONObject MakeCommand(JSONObject builders, JSONObject model, IDbCommand cmd)
        {
            if (model != null)
            {
                JSONObject fields = model.optJSONObject("fields"); //这种结构是Orm组件生成的Json对象
                if (fields == null) fields = model.optJSONObject("columns"); //这种才是表定义的真正来源
                for (int i = 0; i < fields.Count; i++)
                {
                    string fieldName = fields[i];
                    JSONObject field = fields.optJSONObject(fieldName);
                    // Timestamp columns are set by the database and fragment columns are computed,
                    // so neither gets an insert value.
                    if (field.optString("dbType") == "timestamp" || !string.IsNullOrEmpty(field.optString("fragment", string.Empty))) continue;
                    string tName = field.optString("table");
                    if (tName == TableName || IsExtendTable(tName))
                    { //避免出现多个Insert语句的情况
                        JSONObject builder;
                        if (!builders.has(tName))
                        {
                            // The identity select is computed only once per table, when that
                            // table's entry is first created.
                            builder = new JSONObject().put("fields", string.Empty).put("values", string.Empty).put("return", MakeSelectIdentity(tName, cmd));
                            builders.put(tName, builder);
                        }
                        builder = builders.optJSONObject(tName);
                        AddField(builder, field, cmd);
                    }
                }
            }
            return builders;
        }

        /// <summary>
        /// Only the main table gets a trailing select; when no column matches the pk check, the
        /// result is empty.
        /// </summary>
        private string MakeSelectIdentity(string tableName, IDbCommand cmd)
        {
            if (tableName == TableName)
            {
                JSONObject table = RailsService.Get("table", tableName);
                if (table != null)
                {
                    JSONObject columns = table.optJSONObject("columns");
                    if (columns != null)
                    {
                        for (int i = 0; i < columns.Count; i++)
                        {
                            string columnName = columns[i];
                            JSONObject column = columns.optJSONObject(columnName);
                            if (columnName == PK_COLUMN && column.optBoolean("pk", false))
                            {
                                if (!cmd.Parameters.Contains("@" + columnName))
                                {
                                    // Output direction lets the caller read the new key from the
                                    // parameter after the command runs.
                                    cmd.Parameters.Add(CreateParameter(columnName, column, null, ParameterDirection.Output));
                                }
                                return string.Format("SELECT @{0}=SCOPE_IDENTITY()", columnName);
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        private JSONObject AddField(JSONObject builder, JSONObject field, IDbCommand cmd)
        {
            // The column is expected in table.column form, and only the part after the dot names
            // the field.
            string[] s = field.optString("column").Split('.');
            string fieldName = Trim(s[1]);
            string strFields = builder.optString("fields", string.Empty);
            string strValues = builder.optString("values", string.Empty);
            // Primary key columns are left out so the database generates them, and the
            // bracketed-name check stops a column from appearing twice.
            if (strFields.IndexOf("[" + fieldName + "]", 0) == -1 && !field.optBoolean("pk", false)) //是主键不处理，有特殊状况时需要处理
            {
                string parameterName = Trim(field.optString("table")) + "_" + fieldName;
                // The first entry gets no leading comma, so an empty list becomes " [A]" and then
                // " [A], [B]".
                strFields += string.Format("{0} [{1}]", (string.IsNullOrEmpty(strFields) ? string.Empty : ","), fieldName);
                strValues += string.Format("{0} @{1}", (string.IsNullOrEmpty(strValues) ? string.Empty : ","), parameterName);
                if (!cmd.Parameters.Contains("@" + parameterName))
                {
                    cmd.Parameters.Add(CreateParameter(parameterName, field, null, ParameterDirection.Input));
                }
            }
            return builder.put("fields", strFields).put("values", strValues);
        }
    }
}
