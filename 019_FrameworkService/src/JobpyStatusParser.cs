/*
 * Routes a status change or an explicit check flag to DoOperate. DoOperate resolves the bill
 * type's table names and then opens a ReadCommitted TransactionScope that reads and writes no rows
 * of its own. The scope is completed when the shared errorMessage is empty; otherwise an exception
 * carrying that text is thrown. The outcome therefore rests only on the lookup and on what was
 * appended before the call.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;
using Framework.CommonLibrary;

namespace Framework.Service
{
    /// <summary>
    /// 计时计件工资单 状态转换负责类.
    /// </summary>
    class JobpyStatusParser : StatusParserBase
    {
        #region IStatusParser 成员

        /// <summary>
        /// Only OP→CK and CK→OP lead to DoOperate; every other pair returns without effect.
        /// </summary>
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                //审核
                DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP")
            {
                //反审核
                DoOperate(false, -1);
            }
        }

        /// <summary>
        /// Chooses the branch from the flag alone, ignoring the stored statuses.
        /// </summary>
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                //审核
                DoOperate(true, 1);
            }
            else
            {
                //反审核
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
                // A failed table-name lookup returns quietly before the scope is opened.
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
                    // Nothing in this method appends to errorMessage, so the throw happens only
                    // when text was already present at the call.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        transScope.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "计时计件工资单 审核/反审核失败." + Environment.NewLine + Environment.NewLine);
                        throw new Exception(errorMessage.ToString());
                    }
                }



            }
            catch (Exception ex)
            {
                // Rethrows as a new plain Exception with only the message kept.
                throw new Exception(ex.Message);
            }
        }

    }
}
