/*
 * Handles check and uncheck for a bill that changes nothing beyond its own status. Operate reacts
 * only to OP to CK and CK to OP, while OperateBill takes the direction as a flag. Both reach
 * DoOperate, which resolves the bill's tables and opens a ReadCommitted TransactionScope with no
 * work inside. The scope commits when errorMessage is empty and throws otherwise.
 */
using System;
using System.Data;
using System.Transactions;

namespace Framework.Service
{
    class QuoteStatusParser : StatusParserBase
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
        /// Returns without a transaction when the base class cannot map the bill type to a dataset
        /// and table.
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
                    // ReadCommitted with the default timeout; TransactionScopeOption.Required
                    // joins a caller's ambient transaction when one exists.
                    TransactionOptions transactionOption;
                    transactionOption = new TransactionOptions();
                    transactionOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                    transactionOption.Timeout = TransactionManager.DefaultTimeout;
                    //事务开始开始
                    using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOption))
                    {                       
                        //销售报价单仅为报价行为,不产生实际影响,只改变销售报价单状态
                        
                        if (string.IsNullOrEmpty(errorMessage.ToString()))
                        {
                            // Completing an empty scope commits nothing new, but when joined to an
                            // outer transaction it lets that transaction go on.
                            transactionScope.Complete();
                        }
                        else
                        {
                            errorMessage.Insert(0, "销售报价单审核/反审核失败.\r\n\r\n");
                            // The prefixed message is thrown before Complete, so disposing the
                            // scope marks the transaction as not completed.
                            throw new Exception(errorMessage.ToString());
                        }
                    }
                    return ;
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }
        }
    }
}
