/*
 * On a check (OP to CK) or uncheck (CK to OP), walks this bill's billEntry rows inside one
 * ReadCommitted transaction. For every entry linked to a source bill, it moves the matching source
 * entry's openQty_inv. dc is 1 on check and -1 on uncheck, so an uncheck subtracts exactly what
 * the check added.
 */
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;
using System;

namespace Framework.Service
{
    class SincStatusParser : StatusParserBase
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

        private void DoOperate(bool check, int dc)
        {

            TransactionOptions reqOption = new TransactionOptions();
            reqOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            reqOption.Timeout = TransactionManager.DefaultTimeout;
            // Required joins an ambient transaction when present. Complete is reached only after
            // every entry is processed; an exception leaves the scope uncommitted and drops every
            // save.
            using (TransactionScope tran = new TransactionScope(TransactionScopeOption.Required, reqOption))
            {
                ActiveRecordor entrrySet = new ActiveRecordset("billEntry");
                // Loads only the entries whose parent_id is this bill's id.
                DataTable entryTable = entrrySet.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];


                //累加使用数量（原单数量反写）
                ActiveRecordor AssociateRecordOrTable = new ActiveRecordset("check_associate");
                DataTable associate = AssociateRecordOrTable.Find(string.Format("[id]={0}", (int)datarow["associate_id"])).Tables[0];

                double wrapRate = associate.Rows[0]["warpCanClose"] != DBNull.Value && (bool)associate.Rows[0]["warpCanClose"] ?
                                (associate.Rows[0]["warpRate"] == DBNull.Value ? 0 : (double)associate.Rows[0]["warpRate"]) : 0;//单位误差



                foreach (DataRow row in entryTable.Rows)
                {
                    var unitRate = (double)row["unitRate"];

                    // An entry without base_id has no source bill and is skipped.
                    if (row["base_id"] == DBNull.Value)
                    {
                        continue;
                    }

                    var modelset = new ActiveRecordset("billStatus");

                    // Loads the whole source bill; its billEntry table is edited in place and then
                    // saved.
                    var dataset = modelset.Find((int)row["base_id"]);
                    //直接在源单Table上更新， 没有的应用
                    foreach (DataRow d in dataset.Tables["billEntry"].Rows)
                    {
                        if ((int)d["id"] == (int)row["baseEntry_id"])
                        {
                            // Rescales the quantity into the source entry's unit. Example: qty 4,
                            // entry unitRate 6, source unitRate 2 give a change of 12, added on
                            // check and taken away on uncheck.
                            d["openQty_inv"] = (double)d["openQty_inv"] + dc * (double)row["qty"] * unitRate / (double)d["unitRate"];
                        }

                    }
                    // Saved once per entry, within the shared transaction.
                    modelset.Save();
                }
                tran.Complete();
            }
        }
    }
}
