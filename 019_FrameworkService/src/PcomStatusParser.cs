/*
 * On approval (OP to CK) or unapproval (CK to OP), moves the open invoice quantity on every
 * referenced source entry, converting the entry quantity into the source entry's unit, inside one
 * transaction; it changes no inventory. It reads datarow and the statuses set beforehand by the
 * base Changeable.
 */
namespace Framework.Service
{
    using System;
    using System.Data;
    using System.Transactions;
    using Framework.ActiveRecord;

    /// <summary>
    /// Operate calls this class's own DoOperate, which hides the base one.
    /// </summary>
    internal class PcomStatusParser : StatusParserBase
    {
        /// <summary>
        /// 实施状态变化
        /// </summary>
        public override void Operate()
        {
            if (base.oldStatus == "OP" && base.newStatus == "CK")//审核
            {
                this.DoOperate(true, 1);
            }
            else if (base.oldStatus == "CK" && base.newStatus == "OP")//弃审
            {
                this.DoOperate(false, -1);
            }
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="check">审核 or 弃审</param>
        /// <param name="dc">+1 or -1</param>
        protected void DoOperate(bool check, int dc)
        {
            TransactionOptions opt;
            opt = new TransactionOptions();
            opt.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            opt.Timeout = TransactionManager.DefaultTimeout;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, opt))
            {
                ActiveRecordor recordor = new ActiveRecordset("billEntry");
                DataTable table = recordor.Find(string.Format("[parent_id]={0}", (int)base.datarow["id"])).Tables[0];
                ActiveRecordor recordor2 = new ActiveRecordset("check_associate");
                DataTable table2 = recordor2.Find(string.Format("[id]={0}", (int)base.datarow["associate_id"])).Tables[0];
                double num = ((table2.Rows[0]["warpCanClose"] != DBNull.Value) && (bool)table2.Rows[0]["warpCanClose"]) ? ((table2.Rows[0]["warpRate"] == DBNull.Value) ? ((double)0.0) : ((double)((double)table2.Rows[0]["warpRate"]))) : 0.0;
                foreach (DataRow row in table.Rows)
                {
                    double num2 = (double)row["unitRate"];
                    // Entries without a source bill are skipped.
                    if (row["base_id"] != DBNull.Value)
                    {
                        ActiveRecordor recordor3 = new ActiveRecordset("billStatus");
                        DataSet set = recordor3.Find((int)row["base_id"]);
                        foreach (DataRow row2 in set.Tables["billEntry"].Rows)
                        {
                            if ((int)row2["id"] == (int)row["baseEntry_id"])
                            {
                                // Approving qty 4 at unitRate 6 against a source unitRate of 12
                                // adds 2; unapproval subtracts the same amount.
                                row2["openQty_inv"] = ((double)row2["openQty_inv"]) + (dc * ((double)row["qty"]) * num2 / ((double)row2["unitRate"]));
                            }
                        }
                        // Each source bill is saved once per referencing entry; the transaction
                        // commits them together.
                        recordor3.Save();
                    }
                }
                scope.Complete();
            }
        }
    }
}
