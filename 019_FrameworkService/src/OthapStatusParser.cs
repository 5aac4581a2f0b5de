/*
 * Provides this bill type's check/uncheck entry points: Operate reacts to OP→CK and CK→OP,
 * OperateBill reacts to an explicit flag, and both call DoOperate. DoOperate resolves the bill's
 * table names and opens a ReadCommitted transaction scope. It commits unless the inherited
 * errorMessage already holds text; in that case it prefixes a heading and throws.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 其他付款单审核/反审核
    /// </summary>
    internal class OthapStatusParser : StatusParserBase
    {
        /// <summary>
        /// Other status pairs do nothing.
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
            string sbilltype = datarow["type"].ToString().Trim().ToUpper();

            string strTablename = string.Empty;

            string strEntryname = string.Empty;

            try
            {
                // A false result returns quietly, with no transaction opened.
                bool bSpec = GetSpecBillSqlTableName(sbilltype, ref strTablename, ref strEntryname);
                if (bSpec == false)
                {
                    return;
                }
                TransactionOptions tranOpts = new TransactionOptions();
                tranOpts.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                tranOpts.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, tranOpts))
                {
                    // The outcome depends only on what errorMessage held before this call; the
                    // scope itself issues no statements here.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        scope.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "其他付款单审核/反审核失败.\r\n\r\n");
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Rewraps the failure, including the one thrown above, as a plain Exception that
                // carries only its message.
                throw new Exception(ex.Message);
            }
        }
    }

}
