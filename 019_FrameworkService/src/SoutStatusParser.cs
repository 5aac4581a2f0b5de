/*
 * On check, books each bill line out of the bill's stock and raises the open quantity of the base
 * bill line it came from; on uncheck both effects are reversed. Operate and OperateBill pass dc 1
 * with inventoryDc -1 for a check, and dc -1 with inventoryDc 1 for an uncheck. Base lines, and
 * the base bill's status, close by a tolerance read from the check_associate row. Stock attributes
 * are ignored when the stock row says so. All work runs in one ReadCommitted transaction scope
 * that commits only if errorMessage stays empty.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 先付预付审核/反审核【库存、往来】
    /// </summary>
    internal class SoutStatusParser : StatusParserBase
    {
        /// <summary>
        /// Only OP→CK and CK→OP act.
        /// </summary>
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                DoOperate(true, 1, -1);
            }
            else if (oldStatus == "CK" && newStatus == "OP") 
            {
                DoOperate(false, -1,1);
            }
        }

        /// <summary>
        /// The explicit flag chooses direction without looking at the statuses.
        /// </summary>
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                DoOperate(true, 1, -1);
            }
            else
            {
                DoOperate(false, -1, 1);
            }
        }



        protected void DoOperate(bool check, int dc, int inventoryDc)
        {
            TransactionOptions tranOpts = new TransactionOptions();
            tranOpts.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            tranOpts.Timeout = TransactionManager.DefaultTimeout;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, tranOpts))
            {
                //更新订单的行关闭状态  begin

                ActiveRecordor orSysConfig = new ActiveRecordset("config");
                DataTable dtSysConfig = orSysConfig.Find("name='Stock.UndownStock'").Tables[0];

                // Rows[0] is read directly, so a config row named Stock.UndownStock must exist;
                // true allows negative stock.
                bool bundownStock = dtSysConfig != null && bool.Parse(dtSysConfig.Rows[0]["val"].ToString());

                ActiveRecordor orBillEntry = new ActiveRecordset("billEntry");

                DataTable dtBillEntry = orBillEntry.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];

                ActiveRecordor orCheckAssociate = new ActiveRecordset("check_associate");

                DataTable dtCheckAssociate = orCheckAssociate.Find(string.Format("[id]={0}", (int)datarow["associate_id"])).Tables[0];
                // With warpCanClose null or false the rate is forced to 0; with it true, a null
                // warpRate also counts as 0.
                bool bWarpClosedRule = dtCheckAssociate.Rows[0]["warpCanClose"] != DBNull.Value && (bool)dtCheckAssociate.Rows[0]["warpCanClose"];
                double warpRate = bWarpClosedRule ? dtCheckAssociate.Rows[0]["warpRate"] == DBNull.Value ? 0 : (double)dtCheckAssociate.Rows[0]["warpRate"] : 0;

                ActiveRecordor orStock = new ActiveRecordset("stock");

                DataTable dtStock = orStock.Find(string.Format("[id]={0}", (int)datarow["stock_id"])).Tables[0];

                // A null isCancelAttr counts as true, and then all three attribute ids are stored
                // and matched as 0.
                bool bisCancelAttr = dtStock.Rows[0]["isCancelAttr"] == DBNull.Value || (bool)dtStock.Rows[0]["isCancelAttr"];
                foreach (DataRow drentry in dtBillEntry.Rows)
                {
                    // Converts the line quantity into the base unit; it is multiplied into both
                    // the open-quantity and inventory updates.
                    double unitRate = (double)drentry["unitRate"];//折算率
                    if (drentry["base_id"] != DBNull.Value)
                    {
                        ActiveRecordor orBill = new ActiveRecordset("billStatus");
                        DataSet dsBillStatus = orBill.Find((int)drentry["base_id"]);
                        bool bClosed = true;
                        foreach (DataRow drBillEntry in dsBillStatus.Tables["billEntry"].Rows)
                        {
                            if ((int)drBillEntry["id"] == (int)drentry["baseEntry_id"])
                            {
                                // Example: line qty 5 at unitRate 12 against a base line with
                                // unitRate 1 adds 60 on check and subtracts 60 on uncheck.
                                drBillEntry["openQty"] = (double)drBillEntry["openQty"] + dc * (double)drentry["qty"] * unitRate / (double)drBillEntry["unitRate"];

                                //计算行关闭
                                //非强行关闭
                                drBillEntry["closed"] =
                                    (double)drBillEntry["openQty"] >=
                                    ((double)drBillEntry["Qty"] - (bWarpClosedRule ? (double)drBillEntry["Qty"] * warpRate : 0.00)) ? 1 : 0;
                            }
                            // A row closes when openQty reaches Qty less Qty × warpRate, so Qty
                            // 100 at rate 0.05 closes from 95. The flag is ANDed over every row,
                            // matched or not, so the bill becomes CO only when all rows are
                            // closed.
                            bClosed = bClosed && (bool)drBillEntry["closed"];//完全关闭
                        }
                        //整单关闭
                        dsBillStatus.Tables["bill"].Rows[0]["status"] = bClosed ? "CO" : "CK";

                        // Saved once per line that has a base bill, before that line's inventory
                        // is touched.
                        orBill.Save();
                    }

                    #region 更新库存信息

                    ActiveRecordor orInventory = new ActiveRecordset("inventory");
                    // Empty attribute ids match as 0, the same value a new row stores.
                    DataTable dtInventory = orInventory.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null) and attr1_id={3} and attr2_id={4} and attr3_id={5}",
                        datarow["stock_id"].ToString(), drentry["item_id"].ToString(), drentry["batchNo"].ToString() == "" ? "" : drentry["batchNo"].ToString().Replace("'", "''"),
                        bisCancelAttr ? "0" : drentry["attr1_id"].ToString() == "" ? "0" : drentry["attr1_id"].ToString(),
                        bisCancelAttr ? "0" : drentry["attr2_id"].ToString() == "" ? "0" : drentry["attr2_id"].ToString(),
                        bisCancelAttr ? "0" : drentry["attr3_id"].ToString() == "" ? "0" : drentry["attr3_id"].ToString())).Tables[0];
                    if (dtInventory.Rows.Count == 0)
                    {
                        DataRow drInventory = dtInventory.NewRow();
                        drInventory["stock_id"] = (int)datarow["stock_id"];
                        drInventory["item_id"] = (int)drentry["item_id"];
                        drInventory["batchNo"] = drentry["batchNo"].ToString() == "" ? "" : drentry["batchNo"].ToString();
                        drInventory["attr1_id"] = bisCancelAttr ? "0" : drentry["attr1_id"].ToString() == "" ? "0" : drentry["attr1_id"].ToString();
                        drInventory["attr2_id"] = bisCancelAttr ? "0" : drentry["attr2_id"].ToString() == "" ? "0" : drentry["attr2_id"].ToString();
                        drInventory["attr3_id"] = bisCancelAttr ? "0" : drentry["attr3_id"].ToString() == "" ? "0" : drentry["attr3_id"].ToString();
                        // On check inventoryDc is -1, so a new row starts negative: qty 5 at
                        // unitRate 12 gives -60.
                        drInventory["qty"] = (double)drentry["qty"] * unitRate * inventoryDc;
                        drInventory["amount"] = (double)drentry["costAmount"] * inventoryDc;
                        dtInventory.Rows.Add(drInventory);
                    }
                    else
                    {
                        // Quantity and amount both accumulate onto the existing row: 100 on hand
                        // less 60 leaves 40.
                        dtInventory.Rows[0]["qty"] = (double)dtInventory.Rows[0]["qty"] + (double)drentry["qty"] * unitRate * inventoryDc;
                        dtInventory.Rows[0]["amount"] = (double)dtInventory.Rows[0]["amount"] + (double)drentry["costAmount"] * inventoryDc;
                    }
                    // Rows[0] is the found row or, after an insert, the only row. A negative
                    // result blocks only this line's save; later lines are still processed and
                    // listed.
                    if ((double)dtInventory.Rows[0]["qty"] < 0 && !bundownStock)
                    {
                        errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}", drentry["item_id"].ToString(), drentry["item_name"]==DBNull.Value?string.Empty:drentry["item_name"].ToString(),
                            (double)dtInventory.Rows[0]["qty"]);
                        errorMessage.AppendLine();
                    }
                    else
                    {
                        orInventory.Save();
                    }
                    #endregion

                }
                if (string.IsNullOrEmpty(errorMessage.ToString()))
                {
                    scope.Complete();
                }
                else
                {
                    // Thrown inside the using block, so the scope is disposed without Complete and
                    // the transaction is not committed; with no catch here, the exception reaches
                    // the caller unchanged.
                    errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                    throw new Exception(errorMessage.ToString());
                }
            }
        }
    }

}
