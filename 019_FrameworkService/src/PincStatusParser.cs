/*
 * Keeps the invoiced quantity on source bill entries in step with a purchase receipt. Auditing
 * adds each line's quantity to the matching source entry's openQty_inv, and unaudit subtracts it.
 * Everything runs in one read-committed transaction that completes whenever no exception occurs.
 * Lines without a base_id are skipped.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;

namespace Framework.Service
{
    /// <summary>
    /// 采购入库单
    /// </summary>
    internal class PincStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
                DoOperate(true, 1);
            else if (oldStatus == "CK" && newStatus == "OP")
                DoOperate(false, -1);
        }

        protected void DoOperate(bool check, int dc)
        {
            TransactionOptions options = new TransactionOptions();
            options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            options.Timeout = TransactionManager.DefaultTimeout;
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, options))
            {

                //更新源单字段
                ActiveRecordor entry_ds = new ActiveRecordset("billEntry");
                DataTable dtEntry_s1 = entry_ds.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];

                DataTable dt_check_associate = new ActiveRecordset("check_associate")
                    .Find(string.Format("[id]={0}", (int)datarow["associate_id"])).Tables[0];
                // warpRate is the associate's warpRate when warpCanClose is true, and 0 otherwise.
                // The associate row must exist, or Rows[0] throws.
                double warpRate = dt_check_associate.Rows[0]["warpCanClose"] != DBNull.Value && (bool)dt_check_associate.Rows[0]["warpCanClose"] ?
                     (dt_check_associate.Rows[0]["warpRate"] == DBNull.Value ? 0 : (double)dt_check_associate.Rows[0]["warpRate"]) : 0;

                double unitRate;
                foreach (DataRow rowCurrent in dtEntry_s1.Rows)
                {
                    unitRate = (double)rowCurrent["unitRate"];

                    if (rowCurrent["base_id"] == DBNull.Value)
                        continue;

                    ActiveRecordor bill_ds = new ActiveRecordset("billStatus");
                    DataSet dtSource = bill_ds.Find((int)rowCurrent["base_id"]);

                    foreach (DataRow rowSource in dtSource.Tables["billEntry"].Rows)
                    {
                        if ((int)rowSource["id"] == (int)rowCurrent["baseEntry_id"])
                            rowSource["openQty_inv"] = (double)rowSource["openQty_inv"] + dc * (double)rowCurrent["qty"] * unitRate / (double)rowSource["unitRate"];
                    }
                    // Saved per line, so two lines pointing at the same source bill each reload it
                    // and add in turn.
                    bill_ds.Save();
                }
                ts.Complete();
            }
        }

    }
}
