/*
 * Checks or unchecks a payment bill by running one stored procedure with the bill id and a
 * direction flag, inside a ReadCommitted transaction scope. Operate routes the OP→CK and CK→OP
 * transitions, and OperateBill routes an explicit flag, to DoOperate.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 付款单审核/反审核【往来、资金流】
    /// </summary>
    internal class RpskdStatusParser : StatusParserBase
    {
        /// <summary>
        /// Only OP to CK and CK to OP act; other pairs do nothing.
        /// </summary>
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP") 
            {
                DoOperate(false, -1);
            }
        }

        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                DoOperate(true, 1);
            }
            else
            {
                DoOperate(false, -1);
            }
        }



        protected void DoOperate(bool check, int dc)
        {
            string sql = string.Empty;
            try
            {
                TransactionOptions tranOpts = new TransactionOptions();
                tranOpts.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                tranOpts.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, tranOpts))
                {
                    // int.Parse throws if the id is not integer text, and the catch then reports
                    // an empty SQL string.
                    int skdID = int.Parse(datarow["id"].ToString());
                    // Direction comes from check, not dc: check gives 1, uncheck -1.
                    int dc1 = check ? 1 : -1;
                    //调用存储过程进行审核 反审核
                    sql = "EXEC p_ARAP_SKDFKDBillCheckUnCheck 0," + skdID + "," + dc1;
                    //执行审核或反审核的 SQL
                    ActiveRecordset.ExecuteNonQuery(sql);
                    // Reached only if the procedure call did not throw.
                    scope.Complete();

                }
            }
            catch (Exception ex)
            {
                // Example: unchecking bill 42 fails with the database message followed by ", EXEC
                // p_ARAP_SKDFKDBillCheckUnCheck 0,42,-1".
                throw new Exception(ex.Message + ", " + sql);
            }
        }
    }

}
