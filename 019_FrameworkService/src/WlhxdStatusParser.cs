/*
 * Passes a bill check or uncheck to the stored procedure p_ARAP_WLHXDBillCheckUnCheck with the
 * bill id and 1 or -1, inside a ReadCommitted transaction. On failure, the rethrown message ends
 * with the executed statement text.
 */
using System.Data;
using Framework.ActiveRecord;
using System;
using System.Transactions;
using System.Data.SqlClient;

namespace Framework.Service
{
    class WlhxdStatusParser : StatusParserBase
    {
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
            var errPosition = string.Empty;

            try
            {
                TransactionOptions reqOption = new TransactionOptions();
                reqOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                reqOption.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope tran = new TransactionScope(TransactionScopeOption.Required, reqOption))
                {

                    // The id is parsed from its text form, so any column type whose text is an
                    // integer is accepted.
                    var id = int.Parse(datarow["id"].ToString());
                    var state = check ? 1 : -1;

                    // Set before execution so the catch can report the exact statement. Example:
                    // id 57 on uncheck gives "EXEC p_ARAP_WLHXDBillCheckUnCheck 57,-1". A failure
                    // before this line reports it as empty.
                    errPosition = "EXEC p_ARAP_WLHXDBillCheckUnCheck " + id + "," + state;

                    ActiveRecordset.ExecuteNonQuery(errPosition);

                    // Skipped when the procedure throws, so the scope is disposed uncommitted.
                    tran.Complete();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ", " + errPosition);
            }
        }

    }
}
