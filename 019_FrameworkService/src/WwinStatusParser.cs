/*
 * Posts a bill's entries into stock and back to their source bills when the bill is checked or
 * unchecked; Operate and OperateBill pick check/dc of true/1 or false/-1 and call DoOperate. For
 * each entry with a source bill, the matching source line's committed and stocked counters move by
 * dc times the entry quantities, and the source head closes once every line is closed. Unless the
 * in/out type is 0, the entry is posted to its DCStock_id inventory row, and a weighted unit cost
 * is recomputed and copied to the item row. Everything commits in one TransactionScope only if
 * errorMessage stays empty.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;

namespace Framework.Service
{
    /// <summary>
    /// 完工入库单状态转换负责类.
    /// </summary>
    class WwinStatusParser : StatusParserBase
    {
        #region IStatusParser 成员

        /// <summary>
        /// Only OP→CK and CK→OP trigger work; other pairs do nothing.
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
        /// Driven by the flag alone, not by oldStatus or newStatus.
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
        #endregion

        /// <summary>
        /// dc (+1/-1) scales the source-bill counters, check chooses the inventory sign, and n from
        /// the rubric flag multiplies both.
        /// </summary>
        protected void DoOperate(bool check, int dc)
        {
            string typeClassName = datarow["type"].ToString().Trim().ToUpper();
            string dsName = string.Empty;
            string tableName = string.Empty;
            // price holds the unit cost to be written to the item row for the current entry.
            double price = 0;
            int inventoryOptType = 0;

            try
            {
                // No table names for the type means an early return with nothing changed.
                bool result = GetSpecBillSqlTableName(typeClassName, ref dsName, ref tableName);
                if (result == false)
                {
                    return;
                }

                //出入库类型
                inventoryOptType = GetBillInventoryOptType(typeClassName);

                TransactionOptions tOptions = new TransactionOptions();
                tOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                tOptions.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope transScope = new TransactionScope(TransactionScopeOption.Required, tOptions))
                {
                    // bool.Parse throws on text other than true/false; negative stock is rejected
                    // only when this parses to false.
                    bool undownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));//库存不允许负数。

                    //读取单据下的分录数据集
                    DataSet dsEntry = null;
                    DataTable dtEntry = null;

                    //切换数据集。即读取单据的明细记录。
                    string sql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + tableName + " t " + Environment.NewLine;
                    sql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];

                    dsEntry = ActiveRecordset.ExecuteDataSet(sql);
                    dtEntry = dsEntry.Tables[0];

                    //红冲时，注意负负得正
                    int n = (bool)datarow["rubric"] ? -1 : 1;

                    // With n at -1 for a rubric bill, checking an entry of qty 8 lowers the source
                    // counters by 8, and unchecking it (dc -1) raises them by 8.
                    foreach (DataRow entry in dtEntry.Rows)
                    {
                        double secCo = Convert.ToDouble(entry["secCoefficient"]);

                        //更新源单数量
                        if (entry["sourceInterID"] != DBNull.Value)
                        {
                            string billType = string.Empty;
                            string headTable = string.Empty;
                            string entryTable = string.Empty;
                            
                            // Resolves the dataset, head and entry table names for the source
                            // transaction type; if no row matches, they stay empty.
                            ActiveRecordor are = new ActiveRecordset("ICTransactionType");
                            if (are != null)
                            {
                                DataTable dtTranType = are.Find(string.Format("[id]={0}", Convert.ToInt32(entry["sourceTranType"]))).Tables[0];
                                if (dtTranType.Rows.Count > 0)
                                {
                                    billType = dtTranType.Rows[0]["datasetName"].ToString();
                                    headTable = dtTranType.Rows[0]["headTable"].ToString();
                                    entryTable = dtTranType.Rows[0]["entryTable"].ToString();
                                }
                            }
                            ActiveRecordor areRef = new ActiveRecordset(billType);
                            DataSet dsRef = areRef.Find(Convert.ToInt32(entry["sourceInterID"]));
                            
                            int sourceTranType = Convert.ToInt32(entry["sourceTranType"]);
                            bool browclose = true;
                            // Every source line is visited; only the matching one is updated, but
                            // all of them count toward browclose.
                            foreach (DataRow rowRef in dsRef.Tables[entryTable].Rows)
                            {
                                if ((int)rowRef["entryID"] == Convert.ToInt32(entry["sourceEntryID"]))
                                {
                                    // The committed and stocked counters move together in each of
                                    // the base, aux and sec quantities.
                                    rowRef["commitQty"] = (double)rowRef["commitQty"] + dc * Convert.ToDouble(entry["qty"]) * n;
                                    rowRef["stockQty"] = (double)rowRef["stockQty"] + dc * Convert.ToDouble(entry["qty"]) * n;
                                    rowRef["auxCommitQty"] = (double)rowRef["auxCommitQty"] + dc * Convert.ToDouble(entry["auxQty"]) * n;
                                    rowRef["stockAuxQty"] = (double)rowRef["stockAuxQty"] + dc * Convert.ToDouble(entry["auxQty"]) * n;
                                    rowRef["secCommitQty"] = (double)rowRef["secCommitQty"] + dc * Convert.ToDouble(entry["secQty"]) * n;
                                    rowRef["secStockQty"] = (double)rowRef["secStockQty"] + dc * Convert.ToDouble(entry["secQty"]) * n;
                                    // For example, with auxQty 50 and auxCommitQty 30, checking an
                                    // entry of auxQty 20 reaches 50 ≥ 50 and flags the line
                                    // closed; unchecking returns it to 30 and clears the flag.
                                    rowRef["mrpClosed"] = (double)rowRef["auxCommitQty"] >= (double)rowRef["auxQty"] ? 1 : 0;
                                }
                                browclose = browclose && (bool)rowRef["mrpClosed"];
                            }

                            //自动关闭源单
                            dsRef.Tables[headTable].Rows[0]["status"] = browclose ? "CO" : "CK";

                            // The head status becomes CO only when every line is closed, else CK,
                            // while children simply follows check.
                            dsRef.Tables[headTable].Rows[0]["children"] = check ? 1 : 0;

                            //出：源单数量-，入：源单数量+，有全退全开循环
                            areRef.Save();
                        }

                        // Unlike CinStatusParser, type 3 is posted here too; only type 0 skips
                        // inventory.
                        if (inventoryOptType != 0)
                        {
                            // Reset per entry so one entry's cost never reaches the next item.
                            price = 0;
                            ActiveRecordor are = new ActiveRecordset("inventory"); //总账
                            ActiveRecordor items = new ActiveRecordset("item");

                            // Looks up the stock row for DCStock_id, item and batch (or a null
                            // batch), with quotes doubled in the batch literal.
                            DataTable dt
                                    = are.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                                                                    entry["DCStock_id"].ToString()
                                                                ,entry["item_id"].ToString()
                                                                ,entry["batchNo"].ToString() == ""? "": entry["batchNo"].ToString().Replace("'", "''"))
                                    ).Tables[0];
                            DataTable dt1
                                = items.Find(string.Format("id={0}", entry["item_id"].ToString())).Tables[0];

                            // A new stock row starts at the signed entry values, and its cost
                            // price becomes the price for the item row.
                            if (dt.Rows.Count == 0)
                            {
                                DataRow dr = dt.NewRow();
                                dr["stock_id"] = (int)entry["DCStock_id"];
                                dr["item_id"] = Convert.ToInt32(entry["item_id"]);
                                dr["batchNo"] = (entry["batchNo"].ToString() == ""  ? "" : entry["batchNo"].ToString());
                                dr["unit_id"] = Convert.ToInt32(entry["unit_id"]);
                                // For example, a checked type-1 entry of qty 5 with n 1 adds 5,
                                // and unchecking it subtracts 5; type 2 flips both signs.
                                dr["qty"] = Convert.ToDouble(entry["qty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dr["storeUnit_id"] = Convert.ToInt32(entry["auxUnit_id"]);
                                dr["auxQty"] = Convert.ToDouble(entry["auxQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dr["secUnit_id"] = Convert.ToInt32(entry["secUnit_id"]);
                                dr["secQty"] = Convert.ToDouble(entry["secQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dr["unitCost"] = Convert.ToDouble(entry["costPrice"]);
                                dr["amount"] = Convert.ToDouble(entry["costAmount"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dt.Rows.Add(dr);

                                price = Convert.ToDouble(entry["costPrice"]);
                            }

                            //计算库存价格和金额
                            else
                            {
                                // This quantity and amount take the in/out type sign, so an outflow
                                // lowers both; they derive an average cost, and the quantity is the
                                // stock row's new one.
                                double qty = Convert.ToDouble(entry["qty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n + (double)dt.Rows[0]["qty"];
                                double amount = Convert.ToDouble(entry["costAmount"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n + (double)dt.Rows[0]["amount"];

                                // Average-cost example: stock of 10 at amount 100 plus a checked
                                // type-1 entry of 5 at costAmount 60 gives qty 15, amount 160 and
                                // price about 10.67. If either total is not positive, unitCost is
                                // kept and price stays 0, so the item row is left alone.
                                if (qty > 0 && amount > 0)
                                {
                                    price = amount / qty;
                                    dt.Rows[0]["unitCost"] = price;
                                }

                                // qty is already the new total and is stored as it is; aux and sec
                                // add their own deltas with no effect on cost.
                                dt.Rows[0]["qty"] = qty;
                                dt.Rows[0]["auxQty"] = (double)dt.Rows[0]["auxQty"] + Convert.ToDouble(entry["auxQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dt.Rows[0]["secQty"] = (double)dt.Rows[0]["secQty"] + Convert.ToDouble(entry["secQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                // The amount is revalued at the stock row's unit cost.
                                dt.Rows[0]["amount"] = qty * (double)dt.Rows[0]["unitCost"];

                            }
                            //物料表单价
                            if (price > 0)
                            {
                                // The item cost changes only from a positive price, either a new
                                // row's cost price or a positive average.
                                dt1.Rows[0]["unitCost"] = price;
                            }

                            // On negative stock with the setting false, the item is listed and
                            // both saves are skipped; the loop still continues so every such item
                            // is collected.
                            if ((double)dt.Rows[0]["qty"] < 0 && !undownStock)
                            {
                                errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}", entry["item_number"].ToString(), entry["item_name"] == DBNull.Value ? string.Empty : entry["item_name"].ToString(), dt.Rows[0]["qty"]);
                                errorMessage.AppendLine();
                                continue;
                            }
                            else
                            {
                                // The stock row is saved before the item row, once per entry,
                                // within the ambient transaction.
                                are.Save();
                                items.Save();
                            }

                        }
                    }

                    // Any text in errorMessage, including text from before the call, stops
                    // Complete, and the disposed scope rolls back.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        transScope.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败." + Environment.NewLine + Environment.NewLine);
                        // The throw leaves the using block, which disposes the incomplete scope
                        // first.
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers get a new plain Exception with only the message, not the original type
                // or stack trace.
                throw new Exception(ex.Message);
            }
        }

    }
}
