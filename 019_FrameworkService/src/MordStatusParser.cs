/*
 * Keeps the open quantity on base bill entries in step when a bill is checked or unchecked.
 * Operate reacts only to the OP-to-CK and CK-to-OP status changes and calls DoOperate. DoOperate
 * runs one transaction: it loads the bill's entries, loads each referenced base bill, and adds or
 * subtracts the entry quantity on the matching base entry's openQty_mord before saving it.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class MordStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            // Any other pair of old and new status falls through and changes nothing.
            if (oldStatus == "OP" && newStatus == "CK")
            {
                this.DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP")
            {
                // dc stays 1 here. Only check chooses subtraction, so dc only scales the amount.
                this.DoOperate(false, 1);
            }
        }

        protected void DoOperate(bool check, int dc)
        {
            #region  启用事务
            TransactionOptions option = new TransactionOptions();
            option.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            option.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
            // Required joins an ambient transaction if one exists. If Complete is not reached,
            // disposing the scope rolls back the work enlisted in it.
            using (TransactionScope transactionScope = new TransactionScope(System.Transactions.TransactionScopeOption.Required, option))
            {
                #region 查找已赋值数量

                ActiveRecordor requestEntry = new ActiveRecordset("billEntry");

                DataTable dtEntry = requestEntry.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];


                foreach (DataRow dr in dtEntry.Rows)
                {
                    // Entries without base_id reference no base bill and are skipped.
                    if (dr["base_id"] != DBNull.Value)
                    {
                        ActiveRecordor sor = new ActiveRecordset("billStatus");
                        DataSet dsSor = sor.Find((int)dr["base_id"]);
                        foreach (DataRow dr2 in dsSor.Tables["billEntry"].Rows)
                        {
                            // Example: openQty_mord 40 with entry qty 10 becomes 50 on check and
                            // returns to 40 on uncheck.
                            if ((int)dr2["id"] == (int)dr["baseEntry_id"])
                            {
                                if (check)
                                {
                                    dr2["openQty_mord"] = (double)dr2["openQty_mord"] + dc * ((double)dr["qty"]);
                                }
                                else
                                {
                                    dr2["openQty_mord"] = (double)dr2["openQty_mord"] - dc * ((double)dr["qty"]);
                                }
                            }
                        }
                        // The base bill is saved once per entry row, after its matching entry has
                        // been adjusted.
                        sor.Save();
                    }
                }
                #endregion
                transactionScope.Complete();
            }
            #endregion
        }
    }
}
