/*
 * Builds an SQL UPDATE command from a JSON model and parameter object. Vailid rejects models that
 * define sql_fragment. Build runs the base build first, then groups each eligible field by its
 * table into a SET list and a WHERE clause, adding parameters to one shared command as it goes. It
 * then writes one UPDATE statement per table into that command's text.
 */
using System;
using System.Data;

using Nii.JSON;

namespace Framework.Service.Query
{
    /// <summary>
    /// 更新命令构造器
    /// </summary>
    public class UpdateCommand : CommandBuilderBase
    {
        /// <summary>
        /// 初始化<see cref="UpdateCommand"/>的实例
        /// </summary>
        public UpdateCommand(IRailsService railsService, DaoServiceEx dao)
            : base(railsService, dao)
        {
        }

        public override void Vailid(JSONObject model)
        {
            base.Vailid(model);
            // A non-empty sql_fragment only records an error here; Build later returns null once
            // HasError is set.
            if (!string.IsNullOrEmpty(model.optString("sql_fragment")))
                AddErrorMessage("由于定义了sql_fragment属性，系统不支持自动生成Delete/Insert/Update操作.");
        }

        /// <summary>
        /// 生成完整的SQL
        /// </summary>
        public override IDbCommand Build(JSONObject model, JSONObject parameter)
        {
            base.Build(model, parameter);

            // Error state is checked after base.Build, so errors recorded there also stop the
            // build.
            if (HasError)
                return null;

            JSONObject buildTemporary = new JSONObject();
            IDbCommand cmd = ((DaoService)Dao).CreateCommand();
            JSONObject fields = model.optJSONObject("fields");
            for (int i = 0; i < fields.Count; i++)
            {
                string name = fields[i];
                JSONObject field = fields.optJSONObject(name);
                // Timestamp fields and fields with a fragment are never written into SET.
                if (field.optString("dbType") == "timestamp"
                    || !string.IsNullOrEmpty(field.optString("fragment", string.Empty)))
                {
                    continue;
                }
                string tableName = field.optString("table");
                // Only the main table and its extend tables are updated; fields of other tables
                // are skipped.
                if (tableName != TableName && !IsExtendTable(tableName))
                    continue;
                // The WHERE clause is made once per table, on its first field, using the same
                // command so its parameters join the others.
                if (!buildTemporary.has(tableName))
                {
                    JSONObject table = new JSONObject().put("where", MakeIdentWhere(tableName, cmd));
                    buildTemporary.put(tableName, table);
                }
                JSONObject sqlBuilder = buildTemporary.optJSONObject(tableName);
                AddField(sqlBuilder, field, cmd);
            }

            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            for (int i = 0; i < buildTemporary.Count; i++)
            {
                string name = buildTemporary[i];
                JSONObject table = buildTemporary.optJSONObject(name);
                string where = table.optString("where");

                // For example, table Order with sql "[Qty]=@Order_Qty " and where "Id=@Id" gives
                // "UPDATE [Order] SET [Qty]=@Order_Qty  WHERE Id=@Id". An empty where drops the
                // WHERE part.
                sql.AppendFormat("UPDATE [{0}] SET {1}{2}",
                    name, table.optString("sql"),
                    string.IsNullOrEmpty(where) ? string.Empty : string.Format(" WHERE {0}", where));
                sql.AppendLine();
            }

            cmd.CommandText = sql.ToString();
            return cmd;
        }

        JSONObject AddField(JSONObject builder, JSONObject field, IDbCommand cmd)
        {
            string columnName = field.optString("column");
            // The column is expected qualified, as in T.Col; only the part after the first dot is
            // used.
            string[] temp = columnName.Split('.');
            //SET 子句不支持列名限定符 
            columnName = Trim(temp[1]);

            string sql = builder.optString("sql", string.Empty);

            // Primary keys are never set, and a column already present in this table's SET text is
            // not added twice.
            if (sql.IndexOf("[" + columnName + "]", 0) == -1
                && !field.optBoolean("pk", false))
            {
                // The parameter name joins the trimmed table and column, so table Order and column
                // Qty give @Order_Qty; a comma goes before every assignment except the first.
                string fieldName = Trim(field.optString("table")) + "_" + columnName;
                sql += string.Format("{0}[{1}]=@{2} ",
                       string.IsNullOrEmpty(sql) ? string.Empty : ","
                       , columnName
                       , fieldName);
                // The parameter is added only once per name, even if another field maps to it.
                if (!cmd.Parameters.Contains("@" + fieldName))
                {
                    cmd.Parameters.Add(CreateParameter(fieldName, field, null, ParameterDirection.Input));
                }
            }
            return builder.put("sql", sql);
        }
    }
}
