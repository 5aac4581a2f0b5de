/*
 * Moves rows between a "sync" change log and data tables. Download reads the table names logged
 * after a timestamp. For each one it left-joins the log onto that table, so a deleted row still
 * comes back with its sid and changeType but null columns. Each result becomes a DataTable named
 * after its source. Upload stages incoming rows in tempFilter, merges them into filter, then
 * empties the staging table. CreateTrigger reads table settings from the rails service and runs a
 * per-table trigger script.
 */
using System;
using System.Data;
using Nii.JSON;
using Framework.ActiveRecord;
using Framework;


namespace Framework.Service
{
    [Serializable]
    public class SyncService : ISyncService
    {
        private static readonly string SYNC_TABLE = "sync";
        private static readonly string CHANGED_TABLE_NAME = "tableName";
        /// <summary>
        /// 获得要发送到表的数据源
        /// </summary>
        private static readonly string _getTableSql = @"
SELECT s.sid,s.changeType,i.* 
FROM sync s LEFT JOIN {0} i 
ON (s.sid=i.id) 
where (s.tableName='{0}' and s.updated_at>{1}) 
ORDER BY s.updated_at";
        /// <summary>
        /// 得到下载完的时间戮
        /// </summary>
        private static readonly string _getTimeStampSql = @"
SELECT MAX(updated_at) 
FROM 
(SELECT TOP {0} updated_at FROM sync ORDER BY updated_at) AS temp";
        /// <summary>
        /// {0} is the lower bound on updated_at; GROUP BY returns each logged table name once.
        /// </summary>
        private static readonly string _getTableNamesSql = @"
SELECT tableName 
FROM sync 
WHERE updated_at>{0} GROUP BY tableName";
        /// <summary>
        /// Upserts by sid: {0} is the sid, {1} the table, {2} the column list, {3} the values and
        /// {4} the SET assignments.
        /// </summary>
        private static readonly string _uploadInsertUpdateSql = @"
IF {0} not in (select sid from {1})
INSERT INTO {1}
    ({2}) VALUES ({3}) 
ELSE 
UPDATE {1} SET {4}
where sid={0}
";

        /// <summary>
        /// {1} must be a comma-separated list of sids.
        /// </summary>
        private static readonly string _uploadDeleteSql = @"
DELETE FROM {0} WHERE sid in ({1})
";
        #region 触发器模板
        private static readonly string _insertTrigger = @"
IF EXISTS(SELECT name FROM sysobjects
WHERE name = '{0}_insert_trigger' AND type = 'TR')
DROP TRIGGER {0}_insert_trigger
GO
CREATE TRIGGER {0}_insert_trigger
ON {0}
FOR INSERT
AS
INSERT INTO sync(tableName,sid,changeType) 
  SELECT '{0}', id, 'I'
  FROM   inserted
GO
";
        /// <summary>
        /// An id already in sync gets no second entry; its changeType is overwritten with 'U'.
        /// </summary>
        private static readonly string _updateTrigger = @"
IF EXISTS(SELECT name FROM sysobjects
WHERE name = '{0}_update_trigger' AND type = 'TR')
DROP TRIGGER {0}_update_trigger
GO
CREATE TRIGGER {0}_update_trigger
ON {0}
FOR UPDATE
AS
INSERT INTO sync(tableName,sid,changeType) 
  SELECT '{0}', id, 'U'
  FROM   inserted WHERE id NOT IN (SELECT sid FROM sync)
UPDATE s SET s.changeType='U' FROM sync s,inserted i WHERE s.sid=i.id
GO
";
        private static readonly string _deleteTrigger = @"
IF EXISTS(SELECT name FROM sysobjects
WHERE name = '{0}_delete_trigger' AND TYPE = 'TR')
DROP TRIGGER {0}_delete_trigger
GO
CREATE TRIGGER {0}_delete_trigger
ON {0}
FOR DELETE
AS
INSERT INTO sync(tableName,sid,changeType) 
  SELECT '{0}', id, 'D'
  FROM   deleted WHERE id NOT IN (SELECT sid FROM sync)
UPDATE s SET s.changeType='D' FROM sync s,deleted d WHERE s.sid=d.id
GO";
        #endregion

        private IRailsService _railsService;
        private ILogger _logger;
        public SyncService(ILoggerFactory log, IRailsService railsService)
        {
            _logger = log.CreateLogger<SyncService>("SyncService");
            _railsService = railsService;
        }

        public void Synchronized(int[] ids)
        {
        }

        /// <summary>
        /// 为所有需要同步的表创建触发器
        /// </summary>
        private void CreateTrigger()
        {
            // Each indexed entry is read as a table name, and its settings object is looked up by
            // that name. A table whose settings are missing, or lack sync=true, is skipped.
            JSONObject job = _railsService.Get("table");
            for (int i = 0; i < job.Count; i++)
            {
                string tableName = job[i];
                JSONObject t = job.opt(tableName) as JSONObject;
                if (t == null || !t.optBoolean("sync", false))
                {
                    continue;
                }
                CreateTrigger(tableName);
            }
        }

        /// <summary>
        /// 为指定表创建同步触发器
        /// </summary>
        /// <param name="tableName"></param>
        private void CreateTrigger(string tableName)
        {
            // The script is the "sync" string of the "trigger" settings, with {0} replaced by the
            // table name.
            JSONObject job = _railsService.Get("trigger");
            string sql = job.optString("sync");
            sql = string.Format(sql, tableName).Trim();
            try
            {
                ActiveRecordset.ExecuteNonQuery(sql);
            }
            catch (Exception e)
            {
                // The error is logged with the table and the SQL and is not rethrown, so the loop
                // in CreateTrigger() moves on to the next table.
                this._logger.Error(string.Format("为[{0}]表创触发器过程中发生错误\n\n{1}\n\n", tableName, sql), e);
            }
        }

        public DataSet Download(int count)
        {
            object timestamp = 0;
            // With a timestamp of 0, every log entry with a positive updated_at qualifies.
            DataSet dsSql = ActiveRecordset.ExecuteDataSet(string.Format(SyncService._getTableNamesSql, timestamp));

            // Returns null rather than an empty DataSet when nothing is logged, so callers must
            // check for null.
            if (dsSql.Tables[0].Rows.Count == 0) return null;

            DataSet ds = new DataSet();
            foreach (DataRow dr in dsSql.Tables[0].Rows)
            {
                var tableName = dr["tableName"] as string;
                string sql = string.Format(SyncService._getTableSql, tableName, timestamp);
                // A DataTable that belongs to one DataSet cannot be added to another, which would
                // throw, so the copy is added instead.
                var dt = ActiveRecordset.ExecuteDataSet(sql).Tables[0].Copy();
                dt.TableName = tableName;
                ds.Tables.Add(dt);
            }            
            // The timestamp is stored so the receiver can tell which point the download covers.
            ds.ExtendedProperties.Add("TimeStamp", timestamp);
            return ds;
        }

        public void Upload(DataSet dataSet)
        {
            // Null input or a DataSet with no tables does nothing; only the first table is read.
            if (dataSet == null || dataSet.Tables.Count == 0) return;
            var table = dataSet.Tables[0];

            var temp = new ActiveRecordset("tempFilter");

            foreach (DataRow dr in table.Rows)
            {
                // SetAdded marks each unchanged incoming row as new; a row added or modified on the
                // client is a change already.
                if (dr.RowState == DataRowState.Unchanged) dr.SetAdded();
                // Every incoming row must have these six columns, otherwise the DataRow indexer
                // throws.
                var row = temp.New();
                row["sid"] = dr["sid"];
                row["changeType"] = dr["changeType"];
                row["name"] = dr["name"];
                row["number"] = dr["number"];
                row["user_id"] = dr["user_id"];
                row["filter"] = dr["filter"];
                temp.Add(row);
            }
            // Saving first puts the rows into tempfilter before the INSERT ... SELECT. That merge
            // relies on filter's column order being number, name, user_id, filter, and it leaves
            // sid and changeType behind.
            temp.Save();

            //合并数据到原始表
            ActiveRecordset.ExecuteNonQuery("insert into filter select number,name,[user_id],filter from tempfilter");
            // Clearing the staging table stops the next upload from merging these rows again.
            ActiveRecordset.ExecuteNonQuery("delete from tempfilter");
        }
    }
}
