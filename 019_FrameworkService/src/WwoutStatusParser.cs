/*
 * Checks or unchecks a bill and applies each entry line in two places. First, an entry drawn from
 * a source bill moves the source entry's issued quantities, recomputes what remains to pick, and
 * recloses or reopens that entry and the source head. Second, when the bill type carries an
 * inventory direction, the line's quantities are added to or removed from one inventory row for
 * its stock, item and batch. That row is created if missing. Lines that would drive stock negative
 * are collected in errorMessage instead of saved. Any collected message aborts the whole
 * TransactionScope.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class WwoutStatusParser : StatusParserBase
    {
        /// <summary>
        /// 单据审核状态操作
        /// </summary>
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                //审核操作
                DoOperate(true, 1);
            }
            else if(oldStatus == "CK" && newStatus == "OP")
            {
                //弃审操作
                DoOperate(false, -1);
            }
        }

        /// <summary>
        /// 处理单据审核/反审核状态
        /// </summary>
        /// <param name="bIsCheck"></param>
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                //审核操作
                DoOperate(true, 1);
            }
            else
            {
                //弃审操作
                DoOperate(false, -1);
            }
        }

        /// <summary>
        /// dc is +1 for check and -1 for uncheck; together with the rubric sign it sets the
        /// direction of every quantity posted to the source bill.
        /// </summary>
        protected void DoOperate(bool check, int dc)
        {
            string billType = datarow["type"].ToString().Trim().ToUpper();
            string bill_dataSetName = string.Empty;
            string bill_tableName = string.Empty;
            int nBillInvertoryOptType = 0;
            try
            {
                bool bR = GetSpecBillSqlTableName(billType, ref bill_dataSetName, ref bill_tableName);
                if (!bR)
                {
                    return ;
                }
                else
                {
                    // The inventory direction comes from the bill type once per bill; 0 means the
                    // inventory block below is skipped for every line.
                    nBillInvertoryOptType = GetBillInventoryOptType(billType);
                    TransactionOptions transactionOption;
                    transactionOption = new TransactionOptions();
                    transactionOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                    transactionOption.Timeout = TransactionManager.DefaultTimeout;
                    //事务开始开始
                    using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOption))
                    {
                        // true allows stock to go negative; bool.Parse throws on any value other
                        // than a true or false string, ending the operation.
                        bool bUnMinus = bool.Parse(ConfigService.Get("Stock.UndownStock"));
                        //更新子项 是否有下游 是否下游处理完毕
                        DataSet dsBillEntry = null;
                        DataTable dtEntry = null;

                        // The LEFT JOIN adds item_name and item_number, used only in the
                        // negative-stock message; an entry with no matching item still appears,
                        // with those columns null.
                        string sql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + bill_tableName + " t " + Environment.NewLine;
                        sql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];
                        dsBillEntry = ActiveRecordset.ExecuteDataSet(sql);
                        dtEntry = dsBillEntry.Tables[0];
                        // A rubric bill reverses every posted quantity, for the source bill and
                        // inventory alike.
                        int nRubricBool = (bool)datarow["rubric"] ? -1 : 1;

                        foreach (DataRow row in dtEntry.Rows)
                        {
                            double dCoefficient = Convert.ToDouble(row["secCoefficient"]);//辅单位换算系数=出库单位数量 / 入库单位数量(出库单位 = 产品单位)

                            //如果存在合并源单
                            if (row["sourceInterID"] != DBNull.Value)
                            {
                                string mDatasetName = string.Empty;
                                string mDataHeadTable = string.Empty;
                                string mEntryTable = string.Empty;

                                ActiveRecordor arTI = new ActiveRecordset("ICTransactionType");
                                if (arTI != null)
                                {
                                    // sourceTranType picks the ICTransactionType row naming the
                                    // source dataset and its head and entry tables; with no match
                                    // the names stay empty.
                                    DataTable dtTI = arTI.Find(string.Format("[id]={0}", Convert.ToInt32(row["sourceTranType"]))).Tables[0];
                                    if (dtTI.Rows.Count > 0)
                                    {
                                        mDatasetName = dtTI.Rows[0]["datasetName"].ToString();
                                        mDataHeadTable = dtTI.Rows[0]["headTable"].ToString();
                                        mEntryTable = dtTI.Rows[0]["entryTable"].ToString();
                                    }
                                }
                                ActiveRecordor arTable2 = new ActiveRecordset(mDatasetName);
                                // Loads the source bill by sourceInterID; its tables are then
                                // reached by the names from ICTransactionType.
                                DataSet dsBill = arTable2.Find(Convert.ToInt32(row["sourceInterID"]));
                                int nsourcetrantype = Convert.ToInt32(row["sourceTranType"]);//来源单类型

                                bool bBillAllClosed = true;
                                foreach (DataRow rowEntry in dsBill.Tables[mEntryTable].Rows)
                                {
                                    // Only the source entry whose entryID equals sourceEntryID is
                                    // updated; all entries still take part in the closed test.
                                    if ((int)rowEntry["entryID"] == Convert.ToInt32(row["sourceEntryID"]))
                                    {
                                        // qtyPick is what is still to pick after all the issues,
                                        // floored at 0. For example, must 10 and supply 2 with
                                        // issues of 3 and 4 give 5; unchecking the 4 gives 9.
                                        rowEntry["qtyPick"] = Math.Max(((double)rowEntry["qtyMust"] + (double)rowEntry["qtySupply"]) - ((double)rowEntry["qty"] + dc * Convert.ToDouble(row["qty"]) * nRubricBool), 0);
                                        // qty is written only after qtyPick, because the qtyPick
                                        // formula already adds this line's delta to the old qty;
                                        // updating qty first would count the line twice.
                                        rowEntry["qty"] = (double)rowEntry["qty"] + dc * Convert.ToDouble(row["qty"]) * nRubricBool;
                                        rowEntry["stockQty"] = (double)rowEntry["stockQty"] + dc * Convert.ToDouble(row["qty"]) * nRubricBool;
                                        rowEntry["auxQtyPick"] = Math.Max(((double)rowEntry["auxQtyMust"] + (double)rowEntry["auxQtySupply"]) - ((double)rowEntry["auxQty"] + dc * Convert.ToDouble(row["auxQty"]) * nRubricBool), 0);
                                        // Same order for the aux quantities: auxQtyPick is
                                        // computed from the old auxQty plus the delta before
                                        // auxQty changes.
                                        rowEntry["auxQty"] = (double)rowEntry["auxQty"] + dc * Convert.ToDouble(row["auxQty"]) * nRubricBool;
                                        rowEntry["auxStockQty"] = (double)rowEntry["auxStockQty"] + dc * Convert.ToDouble(row["auxQty"]) * nRubricBool;
                                        // The entry closes only when nothing remains to pick, so
                                        // an uncheck that leaves something to pick reopens it.
                                        rowEntry["mrpClosed"] = (double)rowEntry["qtyPick"] == 0 ? 1 : 0;
                                    }
                                    // AND over all source entries; one entry with something left
                                    // to pick keeps the head at CK.
                                    bBillAllClosed = bBillAllClosed && (bool)rowEntry["mrpClosed"];
                                }
                                dsBill.Tables[mDataHeadTable].Rows[0]["status"] = bBillAllClosed ? "CO" : "CK";
                                // children reflects only this operation's direction: 1 on check, 0
                                // on uncheck.
                                dsBill.Tables[mDataHeadTable].Rows[0]["children"] = check ? 1 : 0;
                                arTable2.Save();

                            }

                            #region 更新库存表
                            // Each line's inventory is found and saved through its own
                            // ActiveRecordset, so one line's negative result does not block
                            // another line's save.
                            if (nBillInvertoryOptType != 0)
                            {
                                ActiveRecordor arInventory = new ActiveRecordset("inventory");
                                int nStockID = 0;
                                // Type 1 posts to the DC stock and type -1 or 2 to the SC stock; any
                                // other type leaves nStockID as 0.
                                if (nBillInvertoryOptType == 1)
                                {
                                    // A null stock id turns into an empty string here and
                                    // Convert.ToInt32 throws, which aborts the whole operation.
                                    nStockID = Convert.ToInt32(row["DCStock_id"].ToString());
                                }
                                else if (nBillInvertoryOptType == -1 || nBillInvertoryOptType == 2)
                                {
                                    nStockID = Convert.ToInt32(row["SCStock_id"].ToString());
                                }

                                // Matches stock, item and either the same batch or a null batch,
                                // with quotes in batchNo doubled; only Rows[0] is used when
                                // several rows match.
                                DataTable dtInventory =
                                    arInventory.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                                    nStockID, row["item_id"].ToString(), row["batchNo"].ToString().Replace("'", "''"))).Tables[0];
                                //如果库存中不存在改记录，则写一条新记录
                                if (dtInventory.Rows.Count == 0)
                                {
                                    // A new row takes the line's quantities with the full sign
                                    // applied, starting from zero stock.
                                    DataRow rowNew = dtInventory.NewRow();
                                    rowNew["stock_id"] = nStockID;
                                    rowNew["item_id"] = Convert.ToInt32(row["item_id"]);
                                    rowNew["batchNo"] = (row["batchNo"].ToString() == "" ? "" : row["batchNo"].ToString());
                                    rowNew["unit_id"] = Convert.ToInt32(row["unit_id"]);
                                    // The sign is (type 2 counts as -1, else the type itself)
                                    // times (check ? 1 : -1) times the rubric sign. For example,
                                    // type 2 with check on a normal bill and qty 4 posts -4,
                                    // unchecking posts +4, and type 1 with check on a rubric bill
                                    // also posts -4.
                                    rowNew["qty"] = Convert.ToDouble(row["qty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    rowNew["storeUnit_id"] = Convert.ToInt32(row["auxUnit_id"]);

                                    rowNew["auxQty"] = Convert.ToDouble(row["auxQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    rowNew["secUnit_id"] = Convert.ToInt32(row["secUnit_id"]);

                                    rowNew["secQty"] = Convert.ToDouble(row["secQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    // A new row's unitCost is the line's costPrice and its amount
                                    // is the signed costAmount.
                                    rowNew["unitCost"] = Convert.ToDouble(row["costPrice"]);

                                    rowNew["amount"] = Convert.ToDouble(row["costAmount"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    dtInventory.Rows.Add(rowNew);
                                }
                                else
                                {
                                    // The new total quantity is kept in dCurQty because the amount
                                    // below is rebuilt from it.
                                    double dCurQty =
                                        (double)dtInventory.Rows[0]["qty"] + Convert.ToDouble(row["qty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;
                                    dtInventory.Rows[0]["qty"] = dCurQty;
                                    dtInventory.Rows[0]["auxQty"] = (double)dtInventory.Rows[0]["auxQty"] + Convert.ToDouble(row["auxQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;
                                    dtInventory.Rows[0]["secQty"] = (double)dtInventory.Rows[0]["secQty"] + Convert.ToDouble(row["secQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;
                                    // amount is recomputed as total qty times the stored unitCost,
                                    // not adjusted by costAmount. With qty 10 at unitCost 2,
                                    // posting -3 gives 7 * 2 = 14.
                                    dtInventory.Rows[0]["amount"] = dCurQty * Convert.ToDouble(dtInventory.Rows[0]["unitCost"]);
                                }

                                // Checked after either branch; when a row was just added, Rows[0]
                                // is that new row.
                                if ((double)dtInventory.Rows[0]["qty"] < 0 && !bUnMinus)
                                {
                                    // A negative line is recorded and its inventory is not saved,
                                    // but the loop continues so every shortfall is listed in one
                                    // message.
                                    errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}", 
                                        row["item_number"] == DBNull.Value ? string.Empty : row["item_number"].ToString(),
                                        row["item_name"] == DBNull.Value ? string.Empty : row["item_name"].ToString(), 
                                        dtInventory.Rows[0]["qty"] == DBNull.Value ? 0 : (double)dtInventory.Rows[0]["qty"]);
                                    errorMessage.AppendLine();
                                }
                                else
                                {
                                    //保存数据集
                                    arInventory.Save();
                                }
                            }
                            #endregion
                        }
                        // Any recorded shortfall throws before Complete; disposing the scope then
                        // rolls back the work enlisted in it, including source bill saves from
                        // earlier lines.
                        if (string.IsNullOrEmpty(errorMessage.ToString()))
                        {
                            transactionScope.Complete();
                        }
                        else
                        {
                            errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                            throw new Exception(errorMessage.ToString());
                        }
                    }
                    return ;
                }
            }
            catch (Exception ex)
            {
                // The caller gets a plain Exception whose message already holds the prefix and the
                // list of shortfalls.
                throw new Exception(ex.Message);
            }
        }
    }
}
