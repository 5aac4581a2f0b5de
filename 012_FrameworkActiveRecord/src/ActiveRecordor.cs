using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Framework.ActiveRecord.Common;
using Nii.JSON;

namespace Framework.ActiveRecord
{
    /// <summary>
    /// 按 Rails dataset 模型（或同名的 table）读写数据的记录集，数据经 IActiveRecordService 存取。
    /// 模型的第一个表为表头；新增的行取负的临时 id，保存时由数据库的 id 替换并传给子表。
    /// </summary>
    public abstract class ActiveRecordor : IDisposable
    {
        private readonly string name;
        private readonly VerifyService verifyService = new VerifyService();
        private DataSet dataSet;

        protected ActiveRecordor(string name)
        {
            this.name = name;
            SetupService();
        }

        public IRailsService RailsService { get; set; }

        public IActiveRecordService ActiveRecordService { get; set; }

        public VerifyService VerifyService
        {
            get { return verifyService; }
        }

        public PropertyCollection ExtendedProperties
        {
            get { return DataSet.ExtendedProperties; }
        }

        public DataSet DataSet
        {
            get
            {
                if (dataSet == null) DataSet = new DataSet(name);
                return dataSet;
            }
            set
            {
                dataSet = value;
                SetupExtendedProperties();
            }
        }

        protected virtual void SetupService() { }

        protected virtual void SetupExtendedProperties() { }

        private JSONObject Model
        {
            get { return RailsService.Get("dataset", name); }
        }

        private JSONObject Tables
        {
            get { return Model.optJSONObject("tables"); }
        }

        #region 查询
        public DataSet Find()
        {
            return Find(new JSONObject());
        }

        /// <summary>where 为表头的条件，如 "[number]='001'"。</summary>
        public DataSet Find(string where)
        {
            return Find(new JSONObject().put("condition", where));
        }

        public DataSet Find(string where, string order)
        {
            return Find(new JSONObject().put("condition", where).put("order", order));
        }

        public DataSet Find(int id)
        {
            return Find(string.Format("[id]={0}", id));
        }

        public DataSet Find(int[] ids)
        {
            return Find(ids.Length == 0 ? "1=0" : string.Format("[id] IN ({0})", string.Join(",", ids)));
        }

        /// <summary>parameter 的键：condition（或 where）、order、limit、sql_type、procedure。</summary>
        public DataSet Find(JSONObject parameter)
        {
            DataSet = ActiveRecordService.Query(DataSet, Model, parameter);
            Relate();
            return DataSet;
        }

        /// <summary>表头与 belongs_to 它的子表间的关系（新单据尚无子行时也有），表体的新行由它找到表头。</summary>
        private void Relate()
        {
            DataTable head = DataSet.Tables[Tables[0]];
            for (int i = 1; head != null && i < Tables.Count; i++)
            {
                DataTable child = DataSet.Tables[Tables[i]];
                JSONObject relation = child == null ? null : Relation(RealName(child), RealName(head));
                if (relation == null) continue;
                DataColumn key = head.Columns[OutKey(relation)], foreign = child.Columns[ForeignKey(relation, RealName(head))];
                if (key != null && foreign != null && !child.ParentRelations.Cast<DataRelation>().Any(r => r.ParentColumns[0] == key && r.ChildColumns[0] == foreign))
                    DataSet.Relations.Add(key, foreign);
            }
        }

        public DataSet FindBySql(string sql)
        {
            return ActiveRecordService.ExecuteDataSet(sql);
        }

        public int Count(string where)
        {
            JSONObject parameter = new JSONObject().put("condition", where).put("sql_type", "count");
            return Convert.ToInt32(ActiveRecordService.Query(new DataSet(name), Model, parameter).Tables[0].Rows[0][0]);
        }
        #endregion

        #region 编辑
        /// <summary>表头的新行（未加入表）。</summary>
        public DataRow New()
        {
            return NewRow(Table(Tables[0]));
        }

        /// <summary>子表 child 的新行（未加入表），外键指向 parent。</summary>
        public DataRow New(DataRow parent, string child)
        {
            DataRow row = NewRow(Table(child));
            Link(parent, row);
            return row;
        }

        public void Add(DataRow row)
        {
            row.Table.Rows.Add(row);
        }

        /// <summary>在多对多的中间表中加入 parent 与 other 的关联行。</summary>
        public void Add(DataRow parent, DataRow other)
        {
            DataTable cross = CrossTable(parent, other);
            DataRow row = NewRow(cross);
            Link(parent, row);
            JSONObject relation = Relation(RealName(cross), RealName(other.Table));
            row[ForeignKey(relation, RealName(other.Table))] = other[OutKey(relation)];
            cross.Rows.Add(row);
        }

        /// <summary>标记删除一行，保存时删除。</summary>
        public void Delete(DataRow row)
        {
            row.Delete();
        }

        /// <summary>删除多对多的中间表中 parent 与 other 的关联行。</summary>
        public void DeleteCross(DataRow parent, DataRow other)
        {
            DataTable cross = CrossTable(parent, other);
            JSONObject toParent = Relation(RealName(cross), RealName(parent.Table));
            JSONObject toOther = Relation(RealName(cross), RealName(other.Table));
            foreach (DataRow row in cross.Select())
            {
                if (Equals(row[ForeignKey(toParent, RealName(parent.Table))], parent[OutKey(toParent)])
                    && Equals(row[ForeignKey(toOther, RealName(other.Table))], other[OutKey(toOther)]))
                    row.Delete();
            }
        }

        /// <summary>把当前数据复制为新记录：表头与从属于表头的子表行都成为新增行。</summary>
        public void Duplicate()
        {
            DataTable head = DataSet.Tables[Tables[0]];
            List<DataTable> owned = new List<DataTable> { head };
            foreach (DataTable table in DataSet.Tables)
                if (table != head && Relation(RealName(table), RealName(head)) != null) owned.Add(table);
            List<object[][]> values = owned.Select(t => t.Select().Select(r => r.ItemArray).ToArray()).ToList();
            for (int i = owned.Count - 1; i >= 0; i--) owned[i].Rows.Clear();

            Dictionary<object, DataRow> heads = new Dictionary<object, DataRow>();
            for (int i = 0; i < owned.Count; i++)
            {
                JSONObject relation = i == 0 ? null : Relation(RealName(owned[i]), RealName(head));
                foreach (object[] items in values[i])
                {
                    DataRow row = NewRow(owned[i]);
                    for (int c = 0; c < items.Length; c++)
                        if (owned[i].Columns[c].ColumnName != "id") row[c] = items[c];
                    object key = i == 0 ? (head.Columns.Contains("id") ? items[head.Columns.IndexOf("id")] : null) : row[ForeignKey(relation, RealName(head))];
                    if (i == 0 && key != null) heads[key] = row;
                    else if (i > 0 && heads.ContainsKey(key)) Link(heads[key], row);
                    owned[i].Rows.Add(row);
                }
            }
        }

        public void Duplicate(int id)
        {
            Find(id);
            Duplicate();
        }

        /// <summary>删除表头的这些行及其子表行，并保存。</summary>
        public void Destroy(DataRowCollection rows)
        {
            DataTable head = DataSet.Tables[Tables[0]];
            foreach (DataRow row in rows.Cast<DataRow>().ToArray())
            {
                foreach (DataTable table in DataSet.Tables)
                {
                    JSONObject relation = table == head ? null : Relation(RealName(table), RealName(head));
                    if (relation == null) continue;
                    foreach (DataRow child in table.Select())
                        if (Equals(child[ForeignKey(relation, RealName(head))], row[OutKey(relation)])) child.Delete();
                }
                row.Delete();
            }
            Save();
        }

        /// <summary>取值、验证后保存；服务端的错误放在 DataSet.ExtendedProperties["error"]。</summary>
        public DataSet Save()
        {
            return Save(false);
        }

        /// <summary>checkStatus 为 true 时同时执行单据的审核或反审核。</summary>
        public DataSet Save(bool checkStatus)
        {
            VerifyService.Verify(DataSet, Model);
            DataSet = ActiveRecordService.Save(DataSet, Model, checkStatus);
            return DataSet;
        }

        /// <summary>基础资料的保存（CardView.SaveBaseDataRecord）：与 Save(checkStatus) 相同。</summary>
        public DataSet SaveBaseData(bool checkStatus)
        {
            return Save(checkStatus);
        }

        /// <summary>盘点方案审核/反审核的保存（Journal）：与 Save(checkStatus) 相同。</summary>
        public DataSet SaveForChkInv(bool checkStatus)
        {
            return Save(checkStatus);
        }

        public void Dispose()
        {
            if (dataSet != null) dataSet.Dispose();
        }
        #endregion

        #region 辅助
        /// <summary>DataSet 中名为 alias 的表；没有时按模型的字段建立。</summary>
        private DataTable Table(string alias)
        {
            DataTable table = DataSet.Tables[alias];
            if (table != null) return table;
            table = DataSet.Tables.Add(alias);
            JSONObject fields = Tables.optJSONObject(alias).optJSONObject("fields");
            for (int i = 0; fields != null && i < fields.Count; i++)
            {
                JSONObject field = fields.optJSONObject(fields[i]);
                if (field != null)
                    table.Columns.Add(fields[i], Type.GetType(field.optString("sysType", "System.String")) ?? typeof(string));
            }
            return table;
        }

        /// <summary>新行；整数 id 列取负的临时值。</summary>
        private static DataRow NewRow(DataTable table)
        {
            DataColumn id = table.Columns["id"];
            if (id != null && !id.AutoIncrement && (id.DataType == typeof(int) || id.DataType == typeof(long)))
            {
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                id.AutoIncrement = true;
            }
            return table.NewRow();
        }

        /// <summary>子行的外键取父行的键值；父子表间建立关系，使父行保存后得到的 id 传给子行。</summary>
        private void Link(DataRow parent, DataRow child)
        {
            JSONObject relation = Relation(RealName(child.Table), RealName(parent.Table));
            DataColumn key = parent.Table.Columns[OutKey(relation)];
            DataColumn foreign = child.Table.Columns[ForeignKey(relation, RealName(parent.Table))];
            if (parent.Table.DataSet == child.Table.DataSet
                && !child.Table.ParentRelations.Cast<DataRelation>().Any(r => r.ParentColumns[0] == key && r.ChildColumns[0] == foreign))
                DataSet.Relations.Add(key, foreign);
            child[foreign] = parent[key];
        }

        /// <summary>DataSet 中关联 parent 与 other 两表的中间表。</summary>
        private DataTable CrossTable(DataRow parent, DataRow other)
        {
            for (int i = 0; i < Tables.Count; i++)
            {
                string real = Tables.optJSONObject(Tables[i]).optString("table", Tables[i]);
                if (Relation(real, RealName(parent.Table)) != null && Relation(real, RealName(other.Table)) != null)
                    return Table(Tables[i]);
            }
            throw new InvalidOperationException(string.Format("{0} 中没有 {1} 与 {2} 的中间表", name, parent.Table.TableName, other.Table.TableName));
        }

        /// <summary>表 from 指向表 to 的 belongs_to 关系。</summary>
        private JSONObject Relation(string from, string to)
        {
            JSONObject table = RailsService.Get("table", from);
            JSONArray relations = table == null ? null : table.optJSONArray("relations");
            for (int i = 0; relations != null && i < relations.Count; i++)
            {
                JSONObject relation = relations.optJSONObject(i);
                if (relation.optString("type") == "belongs_to" && relation.optString("table") == to) return relation;
            }
            return null;
        }

        private static string ForeignKey(JSONObject relation, string to)
        {
            return relation == null ? to + "_id" : relation.optString("foreign_key", to + "_id");
        }

        private static string OutKey(JSONObject relation)
        {
            return relation == null ? "id" : relation.optString("out_key", "id");
        }

        /// <summary>DataSet 中的表对应的数据库表名。</summary>
        private string RealName(DataTable table)
        {
            JSONObject model = Tables.optJSONObject(table.TableName);
            return model == null ? table.TableName : model.optString("table", table.TableName);
        }
        #endregion
    }
}
