/*
 * Routes a status change or an explicit check flag to DoOperate. DoOperate looks up the bill
 * type's table names and opens a ReadCommitted TransactionScope that touches no rows. It completes
 * the scope when the shared errorMessage is empty and otherwise throws that text with a prefix.
 * The result depends only on the lookup and on errorMessage as it stood when the call began.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;
using Framework.CommonLibrary;


namespace Framework.Service
{
    /// <summary>
    /// 派工单 状态转换负责类.
    /// </summary>
    class TaskdStatusParser : StatusParserBase
    {
        #region IStatusParser 成员

        /// <summary>
        /// Only the OP→CK and CK→OP transitions act; any other pair is ignored.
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

        /// <summary>
        /// Chooses check or uncheck from the flag without consulting the stored statuses.
        /// </summary>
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
        #endregion

        protected void DoOperate(bool check, int dc)
        {
            string typeClassName = datarow["type"].ToString().Trim().ToUpper();//获取本单类型
            string dsName = string.Empty;//单据主表名。做操作
            string tableName = string.Empty;//分录表数据集。做循环执行　如果生产单行，行数可减少循环的条数
            try
            {
                // When the type yields no table names, the method returns before the scope opens
                // and raises nothing.
                bool result = GetSpecBillSqlTableName(typeClassName, ref dsName, ref tableName);
                if (result == false)
                {
                    return;
                }


                TransactionOptions tOptions = new TransactionOptions();
                tOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                tOptions.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope transScope = new TransactionScope(TransactionScopeOption.Required, tOptions))
                {
                    // This method adds nothing to errorMessage, so completion fails only when
                    // earlier text is already present.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        transScope.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "派工单 审核/反审核 失败." + Environment.NewLine + Environment.NewLine);
                        throw new Exception(errorMessage.ToString());
                    }
                }



            }
            catch (Exception ex)
            {
                // Callers receive a new plain Exception holding only the original message.
                throw new Exception(ex.Message);
            }
        }

    }
     
    
}
