/*
 * Builds and normalizes dataset definitions from the table definitions held by RailsService. When
 * no dataset is found, ConvetNull builds one from a known table and its related tables through
 * MakeTable and GetColumnsFromTable, and registers it under "dataset". Optimize walks each table
 * of a dataset and turns every field's column into "table.column" form. It also gathers the
 * foreign tables those columns point to as joins and hands them to MakeJoins. MakeJoins matches
 * those joins with the table's relations and merges the column definitions into the fields. All
 * changes are written into the JSON objects passed in, which then go through the base Optimize.
 */
using System;
using System.Diagnostics;

using Nii;
using Nii.JSON;
using Framework;

namespace Framework.Service
{
    internal class DatasetModel : DefaultModel
    {
        public DatasetModel(IRailsService railsService)
            : base(railsService)
        {
        }

        /// <summary>
        /// Acts only when no dataset was found and a table definition of the same name exists;
        /// otherwise obj is returned unchanged. The built dataset is captioned with the table name
        /// and starts with that table itself.
        /// </summary>
        public override JSONObject ConvetNull(JSONObject obj, string name)
        {
            if (obj == null && RailsService.Get("table").has(name))
            {
                var res = new JSONObject()
                                .put("caption", name)
                                .put("tables", new JSONObject()
                                    .put(name, this.MakeTable(name))
                                );
                // 处理关联表
                var relations = RailsService.Get("table", name).optJSONArray("relations");
                // Only two relation kinds pull in extra tables: has_many marked dependent, and
                // has_and_belongs_to_many, which adds both the target table and its cross table;
                // other kinds add nothing here.
                if (relations != null)
                {
                    var tables = res.optJSONObject("tables");
                    for (int i = 0; i < relations.Count; i++)
                    {
                        var relation = relations.optJSONObject(i);
                        var type = relation.optString("type");
                        var tableName = relation.optString("table");
                        if (type == "has_many" && relation.optBoolean("dependent", false))
                        {
                            tables.put(tableName, this.MakeTable(tableName));
                        }
                        else if (type == "has_and_belongs_to_many")
                        {
                            tables.put(tableName, this.MakeTable(tableName));
                            // The cross table name comes from cross_table when given, else from
                            // MakeCrossTableName applied to this table and the target table.
                            tableName = relation.optString("cross_table", DefaultModel.MakeCrossTableName(name, relation.optString("table")));
                            tables.put(tableName, this.MakeTable(tableName));
                        }
                    }
                }
                // Registering the result in the dataset collection lets later lookups for this
                // name find it instead of building it again.
                RailsService.Get("dataset").put(name, res);
                return res;
            }
            return obj;
        }

        /// <summary>
        /// 优化json文件
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override JSONObject Optimize(JSONObject obj)
        {
            // The dataset is changed in place, since res is the same object as obj; its tables
            // entry must exist, because its Count is read without a null check.
            var res = obj;
            var tables = res.optJSONObject("tables");
            for (int i = 0; i < tables.Count; i++)
            {
                // An integer index yields the key at that position, so name is the table's key in
                // the dataset.
                string name = tables[i];
                var table = tables.optJSONObject(name);
                if (table != null)
                {
                    table.put("_name", name);
                    // The physical table defaults to the dataset key; for example, key "orders"
                    // with no table entry gives table "orders".
                    string table_name = table.optString("table", name);
                    table.put("table", table_name);
                    var fields = table.optJSONObject("fields");
                    if (fields != null)
                    {
                        // joins collects one object per foreign table referenced by a field's
                        // column, which MakeJoins later fills from the relations; tables that
                        // carry a sql_fragment skip MakeJoins and keep no joins.
                        JSONObject joins = new JSONObject();
                        for (int j = 0; j < fields.Count; j++)
                        {
                            // name is reused here for the field key; the table key is not needed
                            // again inside this loop.
                            name = fields[j];
                            // Null field entries are kept as placeholders and get no processing.
                            if (fields.isNull(name))
                            {
                                // 此字段为null、为了下级的继承性而定义的
                                continue;
                            }
                            var field = fields.optJSONObject(name).put("_name", name);
                            // A fragment field holds raw SQL, so it only gets a dbType (varchar by
                            // default) and its sysType; its column is cleared and it takes no part
                            // in joins.
                            if (field.has("fragment"))
                            {
                                // Sql碎片，无需解释
                                var dbType = field.optString("dbType", "varchar");
                                field.put("dbType", dbType)
                                    .put("sysType", this.ConvertDbTypeToSysType(dbType))
                                    .put("column", null);
                                continue;
                            }
                            // Example: table orders with field total and no column gives
                            // "orders.total"; a column of "customers.name" stays as is.
                            string column = MakeFullColumn(field.optString("column"), table_name, name);
                            field.put("column", column)// "[MyTable].[name]"
                                .put("fragment", null);
                            var rcs = column.Split('.');
                            // The first segment of the column names the table the value comes
                            // from; only when that is the dataset table itself is the field's
                            // table set here, while other fields get theirs in MakeJoins.
                            var rcs_table_name = Trim(rcs[0]);
                            if (rcs_table_name == table_name)
                            {
                                field.put("table", table_name);
                            }
                            var jos = new JSONObject();
                            // An explicit join replaces the table taken from the column and
                            // records the column's second segment as foreign_key, which MakeJoins
                            // compares with belongs_to relations.
                            if (field.has("join"))
                            {
                                // 如果指定join为true,强制连接表
                                rcs_table_name = field.optString("join");
                                jos.put("foreign_key", Trim(rcs[1]));
                            }
                            // Each foreign table enters joins once, with the first field that
                            // references it deciding the entry; the dataset table itself never
                            // becomes a join.
                            if (!joins.has(rcs_table_name) && rcs_table_name != table_name)
                                joins.put(rcs_table_name, jos);
                        }
                        // 设置关联表
                        if (string.IsNullOrEmpty(table.optString("sql_fragment")))
                            this.MakeJoins(table, joins);

                    }
                }
            }
            // The base optimization runs only after all tables have been normalized.
            return base.Optimize(res);
        }
        /// <summary>
        /// Returns a column in "table.column" form: an empty column becomes tableName.name, a bare
        /// column gets tableName prefixed, and anything containing a dot is returned unchanged; for
        /// example, ("qty", "items", "q") gives "items.qty".
        /// </summary>
        string MakeFullColumn(string column, string tableName, string name)
        {
            string str = string.IsNullOrEmpty(column)
                        ? string.Format("{0}.{1}", tableName, name)
                        : column;
            var rcs = str.Split('.');
            if (rcs.Length == 1)// 没有表名
            {
                str = string.Format("{0}.{1}", tableName, rcs[0]);
            }
            return str;
        }
        /// <summary>
        /// 生成表
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        JSONObject MakeTable(string tableName)
        {
            var fields = new JSONObject();

            // Fields are keyed by column name, and each holds only its "table.column" reference.
            this.GetColumnsFromTable(fields, tableName);
            return new JSONObject().put("fields", fields);
        }
        /// <summary>
        /// 从指定的表获取字段定义，以相关表的字段定义为无参照表的列
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="tableName"></param>
        void GetColumnsFromTable(JSONObject fields, string tableName)
        {
            // Debug.Assert only fires in debug builds, where a missing table is reported with its
            // name and the fields gathered so far.
            var table = RailsService.Get("table", tableName);
            Debug.Assert(table != null, string.Format("企图访问一个不存在的表定义[{0}],{1}", tableName, fields.ToString()));
            var columns = table.optJSONObject("columns");
            for (int i = 0; i < columns.Count; i++)
            {
                var name = columns[i];
                // Names already present are not overwritten, so on a clash the first table visited
                // wins; the starting table's columns take precedence over those of has_one tables.
                if (!fields.has(name))
                {
                    fields.put(name, new JSONObject().put("column", string.Format("{0}.{1}", tableName, name)));
                }
            }
            var relations = table.optJSONArray("relations");
            if (relations != null)
            {
                for (int i = 0; i < relations.Count; i++)
                {
                    var relation = relations.optJSONObject(i);
                    // Only has_one relations are followed, recursively, so the columns of
                    // one-to-one related tables appear as fields of the starting table.
                    if (relation.optString("type") == "has_one")
                    {
                        this.GetColumnsFromTable(fields, relation.optString("table"));
                    }
                }
            }
        }
        /// <summary>
        /// 生成Joins 
        /// </summary>
        /// <param name="table"></param>
        void MakeJoins(JSONObject table, JSONObject joins)
        {
            // Relations are read from the physical table named by the table's table entry, which
            // Optimize has just set.
            var tableName = table.optString("table");
            var relations = RailsService.Get("table", tableName).optJSONArray("relations");
            if (relations != null)
            {
                for (int i = 0; i < relations.Count; i++)
                {
                    var relation = relations.optJSONObject(i);
                    if (relation.optString("type") == "belongs_to")
                    {
                        // For belongs_to, the foreign key defaults to the related table name plus
                        // _id. Every gathered join whose own key (foreign_key, else the join name
                        // plus _id) matches gets the relation merged in. For example, belongs_to
                        // customers without a foreign_key gives customers_id, which matches a join
                        // named customers that has no foreign_key.
                        var tempForeignKey = relation.optString("foreign_key", string.Format("{0}_id", relation.optString("table")));
                        var joinKeys = joins.keys();
                        while (joinKeys.MoveNext())
                        {
                            var join = joinKeys.Current.ToString();
                            var jp = joins.optJSONObject(join);
                            string foreignKey = jp.optString("foreign_key", string.Format("{0}_id", join));
                            if (foreignKey == tempForeignKey)
                            {
                                jp.Merge(relation);
                            }
                        }
                    }
                    else if (relation.optString("type") == "has_one")
                    {
                        // A has_one relation is merged only into a join already gathered under the
                        // same table name.
                        var jp = joins.optJSONObject(relation.optString("table"));
                        if (jp != null)
                        {
                            jp.Merge(relation);
                        }
                    }
                    else if (relation.optString("type") == "has_many" || relation.optString("type") == "has_and_belongs_to_many")
                    {
                        // has_many and has_and_belongs_to_many relations always add a join,
                        // replacing any entry of that name. The join is a copy of the relation
                        // made by reparsing its text, so changes to the join do not reach the
                        // table definition.
                        joins.put(relation.optString("table"), new JSONObject(relation.ToString()));
                    }
                }
            }
            // 设置字段表名
            var fields = table.optJSONObject("fields");
            if (fields != null)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    string name = fields[i];
                    var field = fields.optJSONObject(name);
                    // Null placeholders and fields without a column are left as they are.
                    if (field != null && field.has("column"))
                    {
                        //"column": "[MyTable].[name]"
                        var comlumn = field.optString("column");
                        var rcs = comlumn.Split('.');
                        var table_d = Trim(rcs[0]);
                        // If the column's table is a gathered join, the field's table becomes that
                        // join's table entry, which comes from the merged relation.
                        if (joins.has(table_d))
                        {
                            field.put("table", joins.optJSONObject(table_d).optString("table"));
                        }
                        // tableName now holds the field's own table: set in Optimize for dataset
                        // columns, or just above for joined ones.
                        tableName = field.optString("table");
                        // The column name is the second segment of the field's column, so every
                        // column here must contain a dot, which MakeFullColumn ensures.
                        var name_d = Trim(rcs[1]);
                        var column_d = RailsService.Get("table", tableName);
                        Debug.Assert(column_d != null, string.Format("mdl.dataset模型企图引用一个不存在的表[{0}],字段为[{1}],请查看dataset模型和table模型的定义", tableName, name));
                        column_d = column_d.optJSONObject("columns").optJSONObject(name_d);
                        Debug.Assert(column_d != null, string.Format("mdl.dataset模型企图引用一个不存在的表字段定义[{0}].[{1}],请查看dataset模型和table模型的定义", tableName, name_d));
                        // The table's column definition and the field are combined with MergeTo,
                        // and the result replaces the field in fields.
                        column_d = column_d.MergeTo(field);
                        fields.put(name, column_d);
                    }
                }
            }
            // joins is stored on the table even when it is empty.
            table.put("joins", joins);
        }
    }
}
