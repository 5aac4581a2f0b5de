/*
 * Table helper for the "table" kind that expands a table definition in place. Each column is
 * merged with its "type" definition and primary key flags are set. Table-level "defaults" and
 * "validates" entries are spread onto the columns they list. Each relation is paired with its
 * reciprocal in the other table, and both receive the same foreign key description.
 * GetReferenceRelation finds that reciprocal and, for many-to-many links, first adds belongs_to
 * relations to the cross table through AddRelation. Those helpers read and change the stored table
 * definitions directly, so optimizing one table can alter others before they are optimized.
 */
using System;
using Nii.JSON;
using System.Diagnostics;

namespace Framework.Service
{
    internal class TableModel : DefaultModel
    {
        public TableModel(IRailsService railsService) : base(railsService) { }
        public override JSONObject Optimize(JSONObject obj)
        {
            JSONObject instance = obj;
            string table = instance.optString("_name");
            // A "columns" object is required; it is read with get rather than opt.
            JSONObject columns = instance.getJSONObject("columns");
            for (int j = 0; j < columns.Count; j++)
            {
                string key = columns[j];
                // Every column records its own key as "_name".
                JSONObject column = columns.optJSONObject(key).put("_name", key);
                string type = column.getString("type");
                // Column types come from the "type" kind through the service, so type definitions
                // are themselves optimized and may inherit.
                JSONObject type_of_col = RailsService.Get("type", type);
                Debug.Assert(type_of_col != null, String.Format("mdl.type中不存在[{0}]的定义.", type));
                // The type definition and the column are merged, and "type" is cleared afterwards.
                column = type_of_col.MergeTo(column).put("type", null);
                // A column named "id" or flagged "pk" is always a non-nullable primary key.
                if (key == "id" || column.optBoolean("pk"))
                {
                    column.put("nullable", false);
                    column.put("pk", true);
                }
                // A single "validate" object is converted into a one-item "validates" array, so
                // table-level rules can be appended later.
                if (column.has("validate"))
                {
                    JSONArray jsonArr = new JSONArray().put(column.optJSONObject("validate"));
                    column.put("validates", jsonArr);
                    column.put("validate", null);
                }
                columns.put(key, column); //优化列参数
            }

            //default参数优化
            JSONArray defaults = instance.optJSONArray("defaults");
            if (defaults != null)
            {
                for (int j = 0; j < defaults.Count; j++)
                {
                    JSONObject item = defaults.optJSONObject(j);
                    // "columns" is a comma-separated list; names are trimmed and unknown names are
                    // ignored.
                    String[] keys = item.optString("columns").Split(',');
                    foreach (string key in keys)
                    {
                        if (columns.has(key.Trim()))
                        {
                            JSONObject column = columns.optJSONObject(key.Trim());
                            // With a "value" entry the column default is that value; otherwise the
                            // default is a copy of the whole item minus its "columns" list.
                            // Example: {"columns": "a, b", "value": 0} sets default 0 on columns a
                            // and b.
                            column.put("default", item.has("value") ? item.opt("value") : new JSONObject(item.ToString()).put("columns", null));
                        }
                    }
                }
            }
            //validates参数优化
            JSONArray validates = instance.optJSONArray("validates");
            if (validates != null)
            {
                for (int j = 0; j < validates.Count; j++)
                {
                    JSONObject item = validates.optJSONObject(j);
                    String[] keys = item.optString("columns").Split(',');
                    foreach (string key in keys)
                    {
                        if (columns.has(key.Trim()))
                        {
                            JSONObject column = columns.optJSONObject(key.Trim());
                            JSONArray cValidates = column.optJSONArray("validates") ?? new JSONArray();
                            // Each listed column gets its own copy of the rule, minus "columns",
                            // appended after any rule from its own "validate".
                            cValidates.put(new JSONObject(item.ToString()).put("columns", null));
                            column.put("validates", cValidates);
                        }
                    }
                }
            }
            //relations优化
            JSONArray relations = instance.optJSONArray("relations");
            if (relations != null)
            {
                for (int j = 0; j < relations.Count; j++)
                {
                    JSONObject relation = relations.optJSONObject(j);
                    // Relations already carrying "_name" were completed while optimizing the other
                    // side and are skipped.
                    if (relation.has("_name")) //优化过的连接项目
                    {

                    }
                    else
                    {
                        // Fetched first because, for many-to-many, this call also adds the
                        // belongs_to relations the cross table needs below.
                        JSONObject refRlt = GetReferenceRelation(table, relation);
                        // Without a matching relation on the other side, this relation is left as
                        // is.
                        if (refRlt == null) continue;//内部连接，没有从表

                        JSONObject rlt = null; //连接参数中的rlt项

                        switch (relation.optString("type"))
                        {
                            case "belongs_to":
                                //主动belongs_to，关系中从table->主表对主键连接，从表为对方表，主表是当前表
                                rlt = new Relation(table, relation).ToJSONObject();
                                break;
                            case "has_many":
                            case "has_one":
                                // Built from the other table's matching relation, so the key lives
                                // in the other table and points back at this one.
                                rlt = new Relation(relation.optString("table"), refRlt).ToJSONObject();
                                break;
                            case "has_and_belongs_to_many":
                                //主动多对多，自动添加belongs_to，从表添加有relations项
                                String cross_table = relation.optString("cross_table", MakeCrossTableName(table, relation.optString("table")));
                                JSONObject objCrossTable = RailsService.Get("table").optJSONObject(cross_table);
                                JSONArray objCrossTableRelations = objCrossTable.optJSONArray("relations");
                                for (int k = 0; k < objCrossTableRelations.Count; k++)
                                {
                                    JSONObject crossItem = objCrossTableRelations.optJSONObject(k);
                                    // Every relation of the cross table is completed with its own
                                    // key description.
                                    rlt = new Relation(cross_table, crossItem).ToJSONObject();
                                    crossItem.Merge(rlt);
                                    if (crossItem.optString("table") == table)
                                    {
                                        // Only the cross table relation that points back at this
                                        // table is copied into the relation being optimized.
                                        relation.Merge(rlt); //中间表存储的是本表中的关系
                                    }
                                }
                                // Both sides were already updated inside the loop, so the shared
                                // merge below is skipped.
                                rlt = null;
                                break;
                        }
                        if (rlt != null)
                        {
                            // Both ends of the link receive the same description, including
                            // "_name", so the other table skips this relation when it is
                            // optimized.
                            refRlt.Merge(rlt);//添加到被连接的表参数中
                            relation.Merge(rlt);
                        }
                    }
                }
            }
            // Inheritance is resolved last, after the table's own columns and relations.
            return base.Optimize(instance); ;
        }
        /// <summary>
        /// Returns the relation in the other table that mirrors relation, or null after a trace
        /// message when that table, its relations or a match is missing.
        /// </summary>
        private JSONObject GetReferenceRelation(string tableName, JSONObject relation)
        {
            try
            {
                String outTable = relation.optString("table");
                String fKey = String.Empty;
                switch (relation.optString("type"))
                {
                    case "belongs_to":
                        // For belongs_to, the key is named after the other table: belongs_to
                        // "user" expects "user_id".
                        fKey = relation.optString("foreign_key", outTable + "_id");
                        break;
                    case "has_many":
                    case "has_one":
                        // For has_many and has_one, the key is named after this table and lives in
                        // the other table.
                        fKey = relation.optString("foreign_key", tableName + "_id");
                        break;
                    case "has_and_belongs_to_many":
                        //添加两个belongs_to
                        outTable = relation.optString("foreign_table", relation.optString("cross_table", MakeCrossTableName(outTable, tableName)));
                        fKey = relation.optString("foreign_key", tableName + "_id");
                        AddRelation(outTable,
                            new JSONObject()
                            .put("type", "belongs_to").put("table", tableName).put("dependent", true)
                            );
                        AddRelation(outTable,
                            new JSONObject()
                            .put("type", "belongs_to").put("table", relation.optString("table")).put("dependent", true)
                            );
                        break;
                }
                JSONObject rd = RailsService.Get("table").optJSONObject(outTable);
                if (rd == null) throw new NullReferenceException(String.Format("不存在{0}表的定义", outTable));
                JSONArray ra = rd.optJSONArray("relations");
                if (ra == null) throw new NullReferenceException(String.Format("表{0}缺失relations的定义", outTable));
                for (int i = 0; i < ra.Count; i++)
                {
                    JSONObject item = ra.optJSONObject(i);
                    switch (item.optString("type"))
                    {
                        case "has_many":
                        case "has_one":
                            // A has_many or has_one in the other table matches when it points at
                            // this table and its key, defaulting to "{other table}_id", equals
                            // fKey; this pairs with a belongs_to here.
                            if (item.optString("table") == tableName &&
                                item.optString("foreign_key", item.optString("foreign_key", outTable + "_id")) == fKey)
                            {//如果关系的表中包含了被连接的表，则返回中间项
                                return item;
                            }
                            break;
                        case "belongs_to":
                            // A belongs_to in the other table matches when it points at this table
                            // and its key, defaulting to "{this table}_id", equals fKey; this
                            // pairs with a has_many or has_one here.
                            if (item.optString("table") == tableName &&
                                item.optString("foreign_key", item.optString("foreign_key", tableName + "_id")) == fKey)
                            {//如果关系的表中包含了被连接的表，则返回中间项
                                return item;
                            }
                        break;
                        case "has_and_belongs_to_many":
                            // A many-to-many item matches when the cross table name, either given
                            // or built from the item's table and the relation's table, equals this
                            // table's name.
                            if (relation.optString("cross_table", MakeCrossTableName(item.optString("table"), relation.optString("table"))) == tableName)
                            {
                                return item;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including the ones thrown above for a missing table or relations list,
                // are only traced, so the caller receives null.
                Trace.WriteLine(ex.Message);
            }
            Trace.WriteLine(String.Format("缺失与表{0}中{1}关系对应的关系", tableName, relation.ToString()));
            return null;
        }
        /// <summary>
        /// 将信按relation的定义添加到tableName的表定义中
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="relation"></param>
        private void AddRelation(string tableName, JSONObject relation)
        {
            // Works on the stored table definition, so the added relation is visible to later
            // lookups and saves.
            JSONObject objTable = RailsService.Get("table").optJSONObject(tableName);
            if (!objTable.has("relations"))
                objTable.put("relations", new JSONArray());
            //检查是否存在这个belongs_to连接。
            bool isExists = false;
            JSONArray hasMany = objTable.optJSONArray("relations");
            for (int i = 0; i < hasMany.Count; i++)
            {
                JSONObject htr = hasMany.optJSONObject(i);
                // Two relations count as the same when type, table and effective foreign key,
                // defaulting to "{table}_id", all agree, so repeated optimizations do not
                // duplicate them.
                if (htr.optString("type") == relation.optString("type") &&
                    htr.optString("table") == relation.optString("table") &&
                    htr.optString("foreign_key", htr.optString("table") + "_id") == relation.optString("foreign_key", relation.optString("table") + "_id")) //判断是不是同一个关系
                {
                    isExists = true;
                    break;
                }
            }
            if (!isExists) hasMany.put(relation);
        }
        /// <summary>
        /// Value holder for one foreign key link between two tables, converted into the JSON that
        /// both sides of a relation receive.
        /// </summary>
        private class Relation
        {
            public Relation(String tableName, JSONObject relation)
                : this(tableName,
                        relation.optString("foreign_key", relation.optString("table") + "_id"), //依赖于本表连接的表名
                        relation.optString("table"),
                        relation.optString("out_key", "id"),
                        relation.optBoolean("dependent", false),
                        relation.optString("condition", String.Empty),
                        relation.optBoolean("check", true)) { }
            public Relation(string foreign_table, string foreign_key, string out_table, string out_key, bool dependent, string condition, bool check)
            {
                _foreign_table = foreign_table;
                _foreign_key = foreign_key;
                _out_table = out_table;
                _out_key = out_key;
                _dependent = dependent;
                _check = check;
                _condition = condition;
            }
            private string _foreign_table;//记录外部关系的表名
            private string _foreign_key;
            private string _out_table;
            private string _out_key;
            private bool _dependent;
            private bool _check;
            private string _condition;
            public JSONObject ToJSONObject()
            {
                JSONObject arr = new JSONObject();
                // Each put returns the same object, so relation and arr are one instance.
                JSONObject relation = arr.put("foreign_table", _foreign_table).put("foreign_key", _foreign_key)
                    .put("out_table", _out_table).put("out_key", _out_key)
                    .put("dependent",_dependent)
                    .put("check",_check)
                    .put("condition",_condition);
                // The name encodes both ends, for example "fk__order.user_id__user.id", and also
                // marks the relation as processed.
                relation.put("_name",String.Format("fk__{0}.{1}__{2}.{3}",_foreign_table,_foreign_key,_out_table,_out_key));
                return arr;
            }
        }
    }
}
