/*
 * Hands checking and unchecking a bill to the stored procedure p_ARAP_SKDFKDBillCheckUnCheck. It
 * passes 1, the bill id, and 1 or -1, and runs the call in one transaction.
 */
using System;
using System.Transactions;
using System.Data;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class RpfkdStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                this.DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP")
            {
                this.DoOperate(false, -1);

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
                #region  启用事务
                TransactionOptions option = new TransactionOptions();
                option.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                option.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (TransactionScope transactionScope = new TransactionScope(System.Transactions.TransactionScopeOption.Required, option))
                {
                    // int.Parse throws on an empty or non-numeric id. The catch below reports that
                    // failure.
                    int FID = int.Parse(datarow["id"].ToString());
                    int isCheck = check ? 1 : -1;
                    //调用存储过程
                    sql = "EXEC p_ARAP_SKDFKDBillCheckUnCheck 1," + FID + "," + isCheck;

                    ActiveRecordset.ExecuteNonQuery(sql);
                    transactionScope.Complete();

                }
                #endregion
            }
            catch (Exception ex)
            {
                // The statement text is appended to the message to show what was run. It is empty
                // if parsing failed before it was built.
                throw new Exception(ex.Message + ", " + sql);
            }
        }
    }
}
