/*
 * On check, copies each entry line's new unit cost onto its item and onto every inventory row of
 * that item, and recomputes the inventory amount from quantity. All of it runs in one
 * ReadCommitted transaction scope. Operate maps the OP→CK and CK→OP changes, and OperateBill maps
 * an explicit flag, onto DoOperate. The bill type must first resolve to table names through
 * GetSpecBillSqlTableName, or nothing happens. An uncheck builds no statements.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 成本调整单审核/反审核
    /// </summary>
    internal class CbtzdStatusParser : StatusParserBase
    {
        /// <summary>
        /// Only OP to CK and CK to OP act; any other status pair leaves the bill untouched.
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
        /// Ignores the stored statuses; the flag alone chooses check or uncheck.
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



        protected void DoOperate(bool check, int dc)
        {
            string sbilltype = datarow["type"].ToString().Trim().ToUpper();

            string strTablename = string.Empty;

            string strEntryname = string.Empty;

            try
            {
                // Fills the entry table name by reference; a false result ends the method before
                // any transaction opens.
                bool bSpec = GetSpecBillSqlTableName(sbilltype, ref strTablename, ref strEntryname);
                if (bSpec == false)
                {
                    return;
                }
                TransactionOptions tranOpts = new TransactionOptions();
                tranOpts.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                tranOpts.Timeout = TransactionManager.DefaultTimeout;
                // Required joins an ambient transaction when one exists, otherwise it starts a new
                // one.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, tranOpts))
                {
                    ActiveRecordor orBill = new ActiveRecordset(strEntryname);
                    DataTable dtentery = orBill.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];
                    string updatesql = string.Empty;
                    double decunitcost = 0;
                    int itemid = 0;
                    if (check)
                    {
                        foreach (DataRow drentry in dtentery.Rows)
                        {
                            itemid = Convert.ToInt32(drentry["item_id"]);
                            decunitcost = Convert.ToDouble(drentry["newUnitCost"]);
                            // Example: an entry with item_id 5 and newUnitCost 12.5 adds UPDATE
                            // item SET unitCost = 12.5 WHERE [id] = 5, and the next line sets
                            // every inventory row of item 5 to amount = qty * 12.5.
                            updatesql = updatesql + " UPDATE item SET unitCost =  " + decunitcost + " WHERE [id] = " + itemid + Environment.NewLine;
                            updatesql = updatesql + " UPDATE inventory SET unitCost =  " + decunitcost + ",amount = qty * " + decunitcost + " WHERE [item_id] = " + itemid + Environment.NewLine;
                        }
                    }

                    ActiveRecordset.ExecuteNonQuery(updatesql);

                    // Throwing here, inside the using block, disposes the scope without Complete,
                    // so the transaction is not committed.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        scope.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "更新成本单价发生错误！.\r\n\r\n");
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Rewraps any failure, including the one thrown above, as a plain Exception
                // carrying only its message.
                throw new Exception(ex.Message);
            }
        }
    }

}
