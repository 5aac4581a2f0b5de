/*
 * Checks or unchecks a bill inside one ReadCommitted transaction scope. For each entry line that
 * has a source bill, it adds the signed quantity to the matching source entry, recomputes every
 * source row's closed flag, sets the source head's status and the ICMO order's pick flag, and
 * saves both. Then, unless the bill type's inventory direction is 0, it adds a signed quantity to
 * the matching inventory row or creates one. Negative stock, when configuration forbids it, is
 * collected in errorMessage instead of saved. Any collected text makes the whole call throw
 * without committing.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 生产领料单审核/反审核
    /// </summary>
    internal class ScoutStatusParser : StatusParserBase
    {
        /// <summary>
        /// Only OP→CK and CK→OP act; other pairs leave everything unchanged.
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
        /// The flag alone decides direction; the stored statuses are not consulted.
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

            int inventoryDc = 0;
          
            try
            {
                // Resolves the entry table name used in the query below; false ends the call
                // before any transaction or stock change.
                bool bSpec = GetSpecBillSqlTableName(sbilltype, ref strTablename, ref strEntryname);
                if (bSpec == false)
                {
                    return;
                }

                // Handled values: 0 skips the inventory block, 1 books into DCStock_id with sign
                // +1, and -1 and 2 both book out of SCStock_id with sign -1. Any other value
                // leaves stock_id 0 and uses the value itself as the sign.
                inventoryDc = GetBillInventoryOptType(sbilltype);

                TransactionOptions tranOpts = new TransactionOptions();
                tranOpts.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                tranOpts.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, tranOpts))
                {

                    // bool.Parse throws on text other than true/false; true lets inventory go
                    // negative.
                    bool bundownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));

                    DataSet dsEntry=null;

                    DataTable dtEntry=null;

                    // Joins item only to get the number and name used in the negative-stock
                    // message.
                    string strsql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + strEntryname + " t " + Environment.NewLine;
                    strsql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];

                    dsEntry = ActiveRecordset.ExecuteDataSet(strsql);

                    dtEntry = dsEntry.Tables[0];

                    ActiveRecordor orICMO = new ActiveRecordset("ICMO");
                    DataTable dtICMO = null;

                    // Single quotes are doubled so the bill number can sit inside a SQL string
                    // literal. dtICMO.Rows[0] is written later, so one ICMO row must be found
                    // whenever a line has a source bill.
                    dtICMO = orICMO.Find(string.Format("[number]={0}", "'" + datarow["selBillNo"].ToString().Replace("'", "''") + "'")).Tables[0];

                    int sendValue = 1;
                    // A true rubric flag makes sendValue -1, reversing the sign of every quantity
                    // change below.
                    sendValue = (bool)datarow["rubric"] ? -1 : 1;

                    double coefficient = 1.000000;
                    foreach (DataRow drEntry in dtEntry.Rows)
                    {
                        coefficient = Convert.ToDouble(drEntry["secCoefficient"]);
                        //更新订单的行关闭状态  begin
                        if (drEntry["sourceInterID"] != DBNull.Value)
                        {
                            string entrytablename = string.Empty;
                            string headtablename = string.Empty;
                            string datasetname = string.Empty;
                            // Looks up the source transaction type to learn which dataset, head
                            // table and entry table hold the source bill; if no row matches, the
                            // names stay empty.
                            ActiveRecordor orTranType = new ActiveRecordset("ICTransactionType");
                            if (orTranType != null)
                            {
                                DataTable dtTranType = orTranType.Find(string.Format("[id]={0}", Convert.ToInt32(drEntry["sourceTranType"]))).Tables[0];
                                if (dtTranType.Rows.Count > 0)
                                {
                                    datasetname = dtTranType.Rows[0]["datasetName"].ToString();
                                    headtablename = dtTranType.Rows[0]["headTable"].ToString();
                                    entrytablename = dtTranType.Rows[0]["entryTable"].ToString();
                                }
                            }
                            ActiveRecordor orBill = new ActiveRecordset(datasetname);
                            DataSet dsBillHead = orBill.Find(Convert.ToInt32(drEntry["sourceInterID"]));
                            int tranTypeID = Convert.ToInt32(drEntry["sourceTranType"]);

                            // Starts true and is ANDed over every source entry row, matched or
                            // not, so the head closes only when all rows are closed.
                            bool bClose = true;
                            foreach (DataRow drentryBill in dsBillHead.Tables[entrytablename].Rows)
                            {
                                if ((int)drentryBill["entryID"] == Convert.ToInt32(drEntry["sourceEntryID"]))
                                {
                                    // Example: checking (dc 1) a bill with sendValue 1 and line
                                    // qty 10 raises source qty 30 to 40; unchecking (dc -1) a bill
                                    // with sendValue -1 also adds 10.
                                    drentryBill["qty"] = (double)drentryBill["qty"] + dc * Convert.ToDouble(drEntry["qty"])*sendValue;
                                    drentryBill["stockQty"] = (double)drentryBill["stockQty"] + dc * Convert.ToDouble(drEntry["qty"]) * sendValue;
                                    drentryBill["WIPQty"] = (double)drentryBill["WIPQty"] + dc * Convert.ToDouble(drEntry["qty"])*sendValue;

                                    drentryBill["auxQty"] = (double)drentryBill["auxQty"] + dc * Convert.ToDouble(drEntry["auxQty"])*sendValue;
                                    drentryBill["auxStockQty"] = (double)drentryBill["auxStockQty"] + dc * Convert.ToDouble(drEntry["auxQty"]) * sendValue;
                                    drentryBill["auxWIPQty"] = (double)drentryBill["auxWIPQty"] + dc * Convert.ToDouble(drEntry["auxQty"]) * sendValue;

                                    drentryBill["secQty"] = (double)drentryBill["secQty"] + dc * Convert.ToDouble(drEntry["secQty"]) * sendValue;

                                    // Closure is judged on auxiliary quantity: auxQty 40 against
                                    // auxQtyMust 40 gives 1, and 39.5 gives 0.
                                    drentryBill["mrpClosed"] = ((double)drentryBill["auxQty"] >= (double)drentryBill["auxQtyMust"]) ? 1 : 0;
                                }

                                bClose = bClose && (bool)drentryBill["mrpClosed"];
                            }

                            // CO when every source row is closed, otherwise CK.
                            dsBillHead.Tables[headtablename].Rows[0]["status"] = bClose ? "CO" : "CK";
                            // Reflects the direction of this call: 1 after a check, 0 after an
                            // uncheck.
                            dsBillHead.Tables[headtablename].Rows[0]["children"] = check ? 1 : 0;

                            //工单的关闭状态
                            dtICMO.Rows[0]["finishPickItem"] = bClose ? 1 : 0;

                            // Both saves run once per entry line that has a source, inside the
                            // same scope.
                            orBill.Save();
                            orICMO.Save();
                        }
                        //更新订单的行关闭状态  END

                        #region 更新库存信息

                        if (inventoryDc != 0)
                        {
                            ActiveRecordor orInventory = new ActiveRecordset("inventory");

                            int stockid = 0;
                            if (inventoryDc == 1)
                            {
                                stockid = Convert.ToInt32(drEntry["DCStock_id"].ToString());
                            }
                            else if (inventoryDc == -1 || inventoryDc == 2)
                            {
                                stockid = Convert.ToInt32(drEntry["SCStock_id"].ToString());
                            }

                            // Matches by stock, item and batch, also accepting rows whose batchNo
                            // is null; only the first matching row is updated below.
                            DataTable dtInventory = orInventory.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)", stockid, drEntry["item_id"].ToString(), drEntry["batchNo"].ToString() == "" ? "" : drEntry["batchNo"].ToString().Replace("'", "''"))).Tables[0];
                            if (dtInventory.Rows.Count == 0)
                            {
                                DataRow drInventory = dtInventory.NewRow();
                                drInventory["stock_id"] = stockid;
                                drInventory["item_id"] = Convert.ToInt32(drEntry["item_id"]);
                                drInventory["batchNo"] = drEntry["batchNo"].ToString() == "" ? "" : drEntry["batchNo"].ToString();
                                drInventory["unit_id"] = Convert.ToInt32(drEntry["unit_id"]);
                                // Sign factor = (2 treated as -1, otherwise inventoryDc) × (check
                                // 1, uncheck -1) × sendValue; for example, inventoryDc 2 on a
                                // check with sendValue 1 gives -1, so qty 10 becomes -10.
                                drInventory["qty"] = Convert.ToDouble(drEntry["qty"]) * (inventoryDc == 2 ? -1 : inventoryDc) * (check ? 1 : -1)*sendValue;
                                drInventory["storeUnit_id"] = Convert.ToInt32(drEntry["auxUnit_id"]);
                                drInventory["auxQty"] = Convert.ToDouble(drEntry["auxQty"]) * (inventoryDc == 2 ? -1 : inventoryDc) * (check ? 1 : -1)*sendValue;
                                drInventory["secUnit_id"] = Convert.ToInt32(drEntry["secUnit_id"]);
                                drInventory["secQty"] = Convert.ToDouble(drEntry["secQty"]) * (inventoryDc == 2 ? -1 : inventoryDc) * (check ? 1 : -1)*sendValue;
                                // A new row takes the line's cost price as its unit cost, while
                                // amount takes the signed cost amount.
                                drInventory["unitCost"] = Convert.ToDouble(drEntry["costPrice"]);
                                drInventory["amount"] = Convert.ToDouble(drEntry["costAmount"]) * (inventoryDc == 2 ? -1 : inventoryDc) * (check ? 1 : -1)*sendValue;
                                dtInventory.Rows.Add(drInventory);
                            }
                            else
                            {
                                double dQty = (double)dtInventory.Rows[0]["qty"] + Convert.ToDouble(drEntry["qty"]) * (inventoryDc == 2 ? -1 : inventoryDc) * (check ? 1 : -1) * sendValue;
                                dtInventory.Rows[0]["qty"] = dQty;
                                dtInventory.Rows[0]["auxQty"] = (double)dtInventory.Rows[0]["auxQty"] + Convert.ToDouble(drEntry["auxQty"]) * (inventoryDc == 2 ? -1 : inventoryDc) * (check ? 1 : -1)*sendValue;
                                dtInventory.Rows[0]["secQty"] = (double)dtInventory.Rows[0]["secQty"] + Convert.ToDouble(drEntry["secQty"]) * (inventoryDc == 2 ? -1 : inventoryDc) * (check ? 1 : -1)*sendValue;
                                // Amount is recomputed from the new quantity and the stored unit
                                // cost, not accumulated: qty 50 less 10 gives 40, and at unitCost
                                // 3 the amount becomes 120.
                                dtInventory.Rows[0]["amount"] = dQty * Convert.ToDouble(dtInventory.Rows[0]["unitCost"]);
                            }

                            // After an insert the new row is the only row, so Rows[0] covers both
                            // branches. A failing line is not saved, but the loop continues, so
                            // every offending item is listed.
                            if ((double)dtInventory.Rows[0]["qty"] < 0 && !bundownStock)
                            {
                                errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}",
                                    drEntry["item_number"] == DBNull.Value ? string.Empty : drEntry["item_number"].ToString(),
                                    drEntry["item_name"] == DBNull.Value ? string.Empty : drEntry["item_name"].ToString(),
                                    dtInventory.Rows[0]["qty"] == DBNull.Value ? 0.00 : (double)dtInventory.Rows[0]["qty"]);
                                errorMessage.AppendLine();
                            }
                            else
                            {
                                orInventory.Save();
                            }
                        }
                        #endregion

                    }

                    // Any text in errorMessage, including text present before this call, fails the
                    // whole operation.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        scope.Complete();
                    }
                    else
                    {
                        // Throwing inside the using block disposes the scope without Complete, so
                        // the transaction is not committed.
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Rewraps the failure as a plain Exception carrying only the message text.
                throw new Exception(ex.Message);
            }
        }
    }

}
