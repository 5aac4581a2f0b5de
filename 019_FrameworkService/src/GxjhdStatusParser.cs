/*
 * Runs the check and uncheck transitions for one bill. Operate acts only on OP to CK or CK to OP
 * and ignores every other status pair, while OperateBill takes the direction directly. Both end in
 * DoOperate with a +1 or -1 factor. DoOperate resolves the bill's tables through the base class
 * and opens a ReadCommitted transaction scope, but writes nothing inside it. The outcome therefore
 * rests only on whether the inherited errorMessage is empty.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class GxjhdStatusParser : StatusParserBase
    {
        /// <summary>
        /// 单据审核状态操作
        /// </summary>
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                //审核操作
                DoOperate(true, 1);
            }
            else if(oldStatus == "CK" && newStatus == "OP")
            {
                //弃审操作
                DoOperate(false, -1);
            }
        }

        /// <summary>
        /// 处理单据审核/反审核状态
        /// </summary>
        /// <param name="bIsCheck"></param>
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                //审核操作
                DoOperate(true, 1);
            }
            else
            {
                //弃审操作
                DoOperate(false, -1);
            }
        }

        /// <summary>
        /// Takes the bill type from datarow, trimmed and upper-cased, and asks the base class for
        /// its dataset and entry table; when no mapping exists the method returns quietly without
        /// opening a scope.
        /// </summary>
        protected void DoOperate(bool check, int dc)
        {
            string billType = datarow["type"].ToString().Trim().ToUpper();
            string bill_dataSetName = string.Empty;
            string bill_tableName = string.Empty;
            try
            {
                bool bR = GetSpecBillSqlTableName(billType, ref bill_dataSetName, ref bill_tableName);
                if (!bR)
                {
                    return ;
                }
                else
                {
                    TransactionOptions transactionOption;
                    transactionOption = new TransactionOptions();
                    transactionOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                    transactionOption.Timeout = TransactionManager.DefaultTimeout;
                    //事务开始开始
                    using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOption))
                    {
                        // Nothing is written in the scope, so it commits an empty unit of work
                        // unless errorMessage already holds text; then the throw skips Complete
                        // and disposal rolls back.
                        if (string.IsNullOrEmpty(errorMessage.ToString()))
                        {
                            transactionScope.Complete();
                        }
                        else
                        {
                            errorMessage.Insert(0, "工序计划单 审核/反审核 失败.\r\n\r\n");
                            throw new Exception(errorMessage.ToString());
                        }
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message text, so callers see a plain Exception
                // carrying the prefix inserted above.
                throw new Exception(ex.Message);
            }
        }
    }
}
