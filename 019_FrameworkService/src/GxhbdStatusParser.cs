/*
 * Audits and unaudits a process report bill. A move from OP to CK, or OperateBill(true), audits;
 * CK to OP, or OperateBill(false), unaudits; both run through DoOperate. DoOperate resolves the
 * bill's table names from its upper-cased type via the base class and returns quietly if that
 * fails. It then opens a read-committed transaction, committed only when the shared errorMessage
 * buffer is empty. Otherwise the buffer gets a failure heading and is thrown, so the scope ends
 * uncompleted.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 工序汇报单状态解析
    /// </summary>
    class GxhbdStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
                DoOperate(true, 1);
            else if (oldStatus == "CK" && newStatus == "OP")
                DoOperate(false, -1);
        }

        /// <summary>
        /// 审核/反审核单据。
        /// </summary>
        /// <param name="bIsCheck">是否审核状态</param>
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
                DoOperate(true, 1);
            else
                DoOperate(false, -1);
        }

        protected void DoOperate(bool check, int dc)
        {
            string iType = datarow["type"].ToString().Trim().ToUpper();
            string tableName = string.Empty, hasOne_name = string.Empty;
            try
            {
                bool r = GetSpecBillSqlTableName(iType, ref tableName, ref hasOne_name);
                if (!r)
                    return;
                TransactionOptions options = new TransactionOptions();
                options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                options.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, options))
                {
                    //是否可以变更单据状态
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        ts.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "工序汇报单 审核/反审核 失败.\r\n\r\n");
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                // Wraps any failure in a new Exception with the same message, so the original
                // exception type and stack are not passed on to the caller.
                throw new Exception(e.Message);
            }
        }
    }
}
