/*
 * Applies the stock and source-bill effects of checking or unchecking a bill whose type, id and
 * rubric flag come from datarow. Operate maps an OP→CK or CK→OP status change, and OperateBill an
 * explicit flag, onto DoOperate with check/dc of true/1 or false/-1. DoOperate loads the bill's
 * entries. For each entry with a source bill, it moves the matching source line and the ICMO
 * header counters by dc times the entry quantity. Unless the in/out type is 0 or 3, it then posts
 * the signed quantity to the inventory row for the stock, item and batch. All of this runs in one
 * TransactionScope, which is completed only when the shared errorMessage stays empty.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;
using Framework.CommonLibrary;

namespace Framework.Service
{
    /// <summary>
    /// 领料出库单状态转换负责类.
    /// </summary>
    class CinStatusParser : StatusParserBase 
    {
        #region IStatusParser 成员

        /// <summary>
        /// Any other status pair, such as OP→OP or a move to CO, does nothing at all.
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
        /// Chooses the branch from the flag alone, without looking at oldStatus or newStatus.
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
        /// dc is the +1 or -1 that scales the source-bill counters, while the inventory sign is
        /// taken from check directly; n from the rubric flag multiplies both.
        /// </summary>
        protected void DoOperate(bool check, int dc)
        {
            // The bill type, trimmed and upper-cased, drives both the table-name lookup and the
            // in/out type.
            string typeClassName = datarow["type"].ToString().Trim().ToUpper();
            string dsName = string.Empty;
            string tableName = string.Empty;

            int inventoryOptType = 0;

            try
            {
                // When no table names are found for the type, the method returns before any
                // transaction opens, so nothing is changed and no error is raised.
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
                // Required joins a transaction that is already ambient in the caller instead of
                // starting a separate one; isolation is ReadCommitted with the manager's default
                // timeout.
                using (TransactionScope transScope = new TransactionScope(TransactionScopeOption.Required, tOptions))
                {
                    // bool.Parse throws on a setting that is not true/false text, and the catch
                    // below rewraps that; the negative-stock check further down fires only when
                    // this parses to false.
                    bool undownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));//库存不允许负数。

                    //读取单据下的分录数据集
                    DataSet dsEntry = null;
                    DataTable dtEntry = null;

                    //切换数据集。即读取单据的明细记录。
                    string sql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + tableName + " t " + Environment.NewLine;
                    sql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];


                    dsEntry = ActiveRecordset.ExecuteDataSet(sql);
                    dtEntry = dsEntry.Tables[0];

                    //生产订单
                    ActiveRecordor arm = new ActiveRecordset("ICMO");
                    DataTable dtMo = null;

                    //红冲时，注意负负得正
                    int n = (bool)datarow["rubric"] ? -1 : 1;

                    // Each entry saves its own changes as it goes. With n at -1 for a rubric bill,
                    // checking an entry of qty 5 lowers the source counters by 5, and unchecking
                    // it (dc -1, n -1) raises them by 5 again.
                    foreach (DataRow entry in dtEntry.Rows)
                    {
                        double secCo = Convert.ToDouble(entry["secCoefficient"]);

                        //更新源单数量
                        if (entry["sourceInterID"] != DBNull.Value)
                        {
                            string billType = string.Empty;
                            string headTable = string.Empty;
                            string entryTable = string.Empty;

                            // The source transaction type row supplies the dataset name and the
                            // head and entry table names of the source bill; if no row matches,
                            // all three stay empty.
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
                            // Loads the whole source bill by its internal id, head and entry
                            // tables together, so the loop below can test every source line and
                            // not just the one this entry points to.
                            DataSet dsRef = areRef.Find(Convert.ToInt32(entry["sourceInterID"]));

                            int sourceTranType = Convert.ToInt32(entry["sourceTranType"]);
                            int tranType = Convert.ToInt32(entry["sourceTranType"]);
                            bool browclose = true;
                            // browclose starts true and stays true only if every source line
                            // carries the closed flag after this entry's update.
                            foreach (DataRow rowRef in dsRef.Tables[entryTable].Rows)
                            {
                                // Only production-order and other-outbound-notice sources update
                                // line quantities. Any other source type leaves the order open.
                                switch (tranType)
                                {
                                    case (int)ISourceBillType.SCZL://生产制令单
                                        // Only the line whose entryID equals the entry's
                                        // sourceEntryID is changed, but the other lines still
                                        // count toward browclose.
                                        if ((int)rowRef["entryID"] == Convert.ToInt32(entry["sourceEntryID"]))
                                        {
                                            rowRef["qtyStock"] = Convert.ToDouble(rowRef["qtyStock"]) + dc * Convert.ToDouble(entry["qty"]) * n;
                                            rowRef["auxQtyStock"] = Convert.ToDouble(rowRef["auxQtyStock"]) + dc * Convert.ToDouble(entry["auxQty"]) * n;
                                            // For example, with auxQtyFinish 100 and auxQtyStock
                                            // 60, checking an entry of auxQty 40 (dc 1, n 1) gives
                                            // 100, so the line is flagged closed; unchecking later
                                            // returns it to 60 and clears the flag.
                                            rowRef["mrpClosed"] = (double)rowRef["auxQtyStock"] >= (double)rowRef["auxQtyFinish"] ? 1 : 0;
                                        }
                                        browclose = browclose && (bool)rowRef["mrpClosed"];
                                        break;
                                    case (int)ISourceBillType.QTCK://其他出库通知单
                                        if ((int)rowRef["entryID"] == Convert.ToInt32(entry["sourceEntryID"]))
                                        {
                                            rowRef["auxCommitQty"] = Convert.ToDouble(rowRef["auxCommitQty"]) + dc * Convert.ToDouble(entry["auxQty"]) * n;
                                            // The same rule applies on committed quantity: the
                                            // line closes once auxCommitQty reaches the line's
                                            // auxQty.
                                            rowRef["mrpClosed"] = (double)rowRef["auxCommitQty"] >= (double)rowRef["auxQty"] ? 1 : 0;
                                        }
                                        browclose = browclose && (bool)rowRef["mrpClosed"];
                                        break;
                                    default:
                                        browclose = false;
                                        break;
                                }

                            }

                            //自动关闭源单
                            dsRef.Tables[headTable].Rows[0]["status"] = browclose ? "CO" : "CK";
                            // children is set to 1 on check and 0 on uncheck, whatever the
                            // quantities are.
                            dsRef.Tables[headTable].Rows[0]["children"] = check ? 1 : 0;

                            //计算源单数量 表头
                            dtMo = arm.Find(string.Format("[number]={0}", "'" + entry["ICMOBillNo"].ToString().Replace("'", "''") + "'")).Tables[0];
                            // The status is judged from the running total including this
                            // entry, with the rubric sign n.
                            dtMo.Rows[0]["FStatus"] = Convert.ToDouble(dtMo.Rows[0]["auxQtyStock"]) + dc * Convert.ToDouble(entry["auxQty"]) * n >= Convert.ToDouble(dtMo.Rows[0]["auxQty"]) ? 4 : 3;
                            // Like the line counters, the header totals move by dc and the
                            // rubric sign n.
                            dtMo.Rows[0]["auxQtyStock"] = Convert.ToDouble(dtMo.Rows[0]["auxQtyStock"]) + dc * Convert.ToDouble(entry["auxQty"]) * n; //标准数量
                            dtMo.Rows[0]["qtyStock"] = Convert.ToDouble(dtMo.Rows[0]["qtyStock"]) + dc * Convert.ToDouble(entry["qty"]) * n; //基本数量

                            //出：源单数量-，入：源单数量+，有全退全开循环
                            areRef.Save();
                            // Source bill and ICMO are saved per entry inside the scope, so a
                            // later failure that prevents Complete leaves these writes to be
                            // rolled back with the ambient transaction.
                            arm.Save();
                        }

                        // In/out types 0 and 3 skip inventory entirely, so such bills only touch
                        // the source counters.
                        if (inventoryOptType != 0 && inventoryOptType != 3)//计算库存数量
                        {
                            ActiveRecordor are = new ActiveRecordset("inventory"); //总账
                            ActiveRecordor items = new ActiveRecordset("item");

                            //inventoryOptType出库类型：1.入库，2.出库（负数），3.不计库存，0.不存在，-1出库，-2，委外入库
                            int stock_id = 0;
                            // Type 1 posts to DCStock_id and types -1 and 2 to SCStock_id; any
                            // other type leaves stock_id at 0.
                            if (inventoryOptType == 1)//入库单
                            {
                                stock_id = Convert.ToInt32(entry["DCStock_id"].ToString());
                            }
                            else if (inventoryOptType == -1 || inventoryOptType == 2)//出库单
                            {
                                stock_id = Convert.ToInt32(entry["SCStock_id"].ToString());
                            }

                            // Matches the stock/item row whose batch equals the entry's batch or
                            // is null; an empty batch therefore matches both empty and null rows.
                            DataTable dt
                                    = are.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                                                                    stock_id
                                                                    , entry["item_id"].ToString()
                                                                    , entry["batchNo"].ToString() == "" ? "" : entry["batchNo"].ToString().Replace("'", "''"))
                                    ).Tables[0];
                            DataTable dt1
                                = items.Find(string.Format("id={0}", entry["item_id"].ToString())).Tables[0];

                            // With no existing stock row, a new one takes the signed entry values
                            // directly, so the stock starts at the delta.
                            if (dt.Rows.Count == 0)
                            {
                                DataRow dr = dt.NewRow();
                                dr["stock_id"] = stock_id;
                                dr["item_id"] = Convert.ToInt32(entry["item_id"]);
                                dr["batchNo"] = (entry["batchNo"].ToString() == "" ? "" : entry["batchNo"].ToString());
                                dr["unit_id"] = Convert.ToInt32(entry["unit_id"]);
                                // The sign is the in/out type (2 becomes -1), times +1 on check or
                                // -1 on uncheck, times n. For example, checking a normal type-2
                                // entry of qty 10 adds -10, and unchecking it adds 10 back.
                                dr["qty"] = Convert.ToDouble(entry["qty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dr["storeUnit_id"] = Convert.ToInt32(entry["auxUnit_id"]);
                                dr["auxQty"] = Convert.ToDouble(entry["auxQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dr["secUnit_id"] = Convert.ToInt32(entry["secUnit_id"]);
                                dr["secQty"] = Convert.ToDouble(entry["secQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dr["unitCost"] = Convert.ToDouble(entry["costPrice"]);
                                dr["amount"] = Convert.ToDouble(entry["costAmount"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dt.Rows.Add(dr);
                            }

                            //计算库存数量
                            else
                            {
                                // For an existing row, the quantities add the same signed delta;
                                // for example, stock 20 with a checked type-2 entry of qty 5 gives
                                // Qty 15.
                                double Qty = (double)dt.Rows[0]["qty"] + Convert.ToDouble(entry["qty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dt.Rows[0]["qty"] = Qty;
                                dt.Rows[0]["auxQty"] = (double)dt.Rows[0]["auxQty"] + Convert.ToDouble(entry["auxQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dt.Rows[0]["secQty"] = (double)dt.Rows[0]["secQty"] + Convert.ToDouble(entry["secQty"]) * (inventoryOptType == 2 ? -1 : inventoryOptType) * (check ? 1 : -1) * n;
                                dt.Rows[0]["unitCost"] = Convert.ToDouble(entry["costPrice"]);
                                // amount is rebuilt from the new total at the entry's cost price
                                // rather than accumulated, so the example stores 15 × costPrice,
                                // and unitCost follows the entry.
                                dt.Rows[0]["amount"] = Qty * Convert.ToDouble(entry["costPrice"]);
                            }

                            //负库存异常判断
                            if ((double)dt.Rows[0]["qty"] < 0 && !undownStock)
                            {
                                // A negative result is listed and the save skipped, but the loop
                                // continues so every offending item ends up in the one message.
                                errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}",
                                    entry["item_number"] == DBNull.Value ? string.Empty : entry["item_number"].ToString(),
                                    entry["item_name"] == DBNull.Value ? string.Empty : entry["item_name"].ToString(),
                                    dt.Rows[0]["qty"] == DBNull.Value ? 0 : (double)dt.Rows[0]["qty"]);
                                errorMessage.AppendLine();
                                continue;
                            }
                            else
                            {
                                are.Save();
                            }
                        }
                    }

                    // errorMessage may already hold text from before this call. Any text at all
                    // stops Complete, and disposing the scope without it rolls the transaction
                    // back.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        transScope.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败." + Environment.NewLine + Environment.NewLine);
                        // Throwing inside the using block disposes the incomplete scope first; the
                        // catch then rethrows.
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a lookup that finds no rows, reaches the caller as a
                // new plain Exception carrying only the original message, without the original
                // type or stack trace.
                throw new Exception(ex.Message);
            }
        }

    }
}
