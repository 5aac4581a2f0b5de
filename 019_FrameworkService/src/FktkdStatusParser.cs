/*
 * Posts the check or uncheck of a bill of this type by calling the stored procedure
 * p_ARAP_SKTKDFKTKDBillCheckUnCheck with 1, the bill's id, and 1 or -1. Operate acts only on OP to
 * CK and CK to OP, while OperateBill takes the direction straight from its flag.
 */
using System;
using System.Data;
using System.Transactions;

namespace Framework.Service
{
    class FktkdStatusParser : StatusParserBase
    {
        //付款通知单状态改变后的处理
        public override void Operate()
        {
            if (this.oldStatus == "OP" && this.newStatus == "CK")
            {
                //检查通过操作
                //执行审核操作，激活需要执行的sql
                DoOperate(true, 1);
            }
            else if (this.oldStatus == "CK" && this.newStatus == "OP")
            {
                //检查通过取消的操作
                //执行反审核操作，激活需要执行的sql
                DoOperate(false, -1);
            }
        }
        //给单据审核和反审核，单据内部删除操作
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                //检查通过操作
                //执行审核操作，激活需要执行的sql
                DoOperate(true, 1);
            }
            else
            {
                //检查通过取消的操作
                //执行反审核操作，激活需要执行的sql
                DoOperate(false, -1);
            }
        }

        protected void DoOperate(bool check, int dc)
        {
            string sql = string.Empty;
            try
            {
                System.Transactions.TransactionOptions options = new System.Transactions.TransactionOptions();
                options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                options.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (var ts = new System.Transactions.TransactionScope(TransactionScopeOption.Required, options))
                {
                    // The id is read from the header row held by the base class, and a non-numeric
                    // id makes int.Parse throw before the procedure runs.
                    int postInterID = int.Parse(datarow["id"].ToString());
                    // For example, unchecking bill 25 builds "EXEC
                    // p_ARAP_SKTKDFKTKDBillCheckUnCheck 1,25,-1".
                    int checkVal = check ? 1 : -1;

                    sql = "EXEC p_ARAP_SKTKDFKTKDBillCheckUnCheck 1,"+postInterID+","+checkVal;
                    Framework.ActiveRecord.ActiveRecordset.ExecuteNonQuery(sql);
                    
                    ts.Complete();  //所有语句执行完成
                }
            }
            catch (System.Exception ex)
            {
                // The rethrown plain Exception carries the failing SQL text after the message, and
                // the original exception type is not kept.
                throw new Exception(ex.Message + ", " + sql);
            }
        }


    }
}
