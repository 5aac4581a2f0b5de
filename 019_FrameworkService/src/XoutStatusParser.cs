/*
 * Checks or unchecks a bill and posts each entry line twice. Against the source bill, the matching
 * entry's committed quantities move by the signed line quantities and its mrpClosed flag is
 * recomputed. The source head's status and children flag are then reset. When the bill type has an
 * inventory direction, the line also adjusts one inventory row per stock, item and batch, creating
 * it if absent. A line that would go negative while negative stock is forbidden is listed in
 * errorMessage instead of saved. A non-empty message rolls back the whole TransactionScope.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class XoutStatusParser : StatusParserBase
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
        /// dc is +1 on check and -1 on uncheck; multiplied by the rubric sign it sets the direction
        /// of every quantity written to the source bill.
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
                    // Read once per bill; a result of 0 skips inventory for every line.
                    nBillInvertoryOptType = GetBillInventoryOptType(billType);
                    TransactionOptions transactionOption;
                    transactionOption = new TransactionOptions();
                    transactionOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                    transactionOption.Timeout = TransactionManager.DefaultTimeout;
                    //事务开始开始
                    using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOption))
                    {
                        // true lets inventory go negative; a value bool.Parse cannot read throws
                        // and ends the operation.
                        bool bUnMinus = bool.Parse(ConfigService.Get("Stock.UndownStock"));
                        //更新子项 是否有下游 是否下游处理完毕
                        DataSet dsBillEntry = null;
                        DataTable dtEntry = null;

                        // Joins item to bring item_name and item_number for error text; entries
                        // with no item row keep null names through the LEFT JOIN.
                        string sql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + bill_tableName + " t " + Environment.NewLine;
                        sql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];
                        dsBillEntry = ActiveRecordset.ExecuteDataSet(sql);
                        dtEntry = dsBillEntry.Tables[0];
                        // -1 for a rubric bill, else 1; it reverses both the source bill and
                        // inventory postings.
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
                                    // Finds the ICTransactionType row for sourceTranType to get
                                    // the source dataset, head table and entry table names; with
                                    // no row they stay empty.
                                    DataTable dtTI = arTI.Find(string.Format("[id]={0}", Convert.ToInt32(row["sourceTranType"]))).Tables[0];
                                    if (dtTI.Rows.Count > 0)
                                    {
                                        mDatasetName = dtTI.Rows[0]["datasetName"].ToString();
                                        mDataHeadTable = dtTI.Rows[0]["headTable"].ToString();
                                        mEntryTable = dtTI.Rows[0]["entryTable"].ToString();
                                    }
                                }
                                ActiveRecordor arTable2 = new ActiveRecordset(mDatasetName);
                                // Loads the source bill by sourceInterID so its entries can be
                                // updated in memory and saved through arTable2.
                                DataSet dsBill = arTable2.Find(Convert.ToInt32(row["sourceInterID"]));
                                int nsourcetrantype = Convert.ToInt32(row["sourceTranType"]);//来源单类型

                                bool bBillAllClosed = true;
                                foreach (DataRow rowEntry in dsBill.Tables[mEntryTable].Rows)
                                {
                                    // The source entry matched by sourceEntryID is the only one
                                    // changed, but each entry is checked for closure.
                                    if ((int)rowEntry["entryID"] == Convert.ToInt32(row["sourceEntryID"]))
                                    {
                                        rowEntry["commitQty"] = (double)rowEntry["commitQty"] + dc * Convert.ToDouble(row["qty"]) * nRubricBool;
                                        
                                        /*销售出库单 与 销售订单       在出库单的  审核/反审核 操作中，已经 将 销售订单主表中的 现存量累计 在 销售订单过程中 汇总过，已经有数据。因此这里不必要 再次汇总。重复汇总将导致出现 暂估应收增加/减少 的重复，如 出库+3 后,再出库审核 实际会 更新2次 导致， 订单主表 暂估应收+6*/

                                        rowEntry["auxCommitQty"] = (double)rowEntry["auxCommitQty"] + dc * Convert.ToDouble(row["auxQty"]) * nRubricBool;
                                        rowEntry["secCommitQty"] = (double)rowEntry["secCommitQty"] + dc * Convert.ToDouble(row["secQty"]) * nRubricBool;
                                        // Closes the entry when auxCommitQty reaches auxQty. For
                                        // example, with auxQty 10, 7 committed and a line of 3,
                                        // checking gives 10 and closes it; unchecking gives 7 and
                                        // reopens it.
                                        rowEntry["mrpClosed"] = (double)rowEntry["auxCommitQty"] >= (double)rowEntry["auxQty"] ? 1 : 0;
                                        // Only source type 81 also moves stockAuxQty, by the same
                                        // signed aux quantity; other source types leave it alone.
                                        switch (nsourcetrantype)
                                        {
                                            case 81:  /*81 零售开单   （销售订单）*/
                                                rowEntry["stockAuxQty"] = (double)rowEntry["stockAuxQty"] + dc * Convert.ToDouble(row["auxQty"]) * nRubricBool;
                                                break;
                                        }
                                    }
                                    // AND across all source entries: the head becomes CO only if
                                    // every entry is closed.
                                    bBillAllClosed = bBillAllClosed && (bool)rowEntry["mrpClosed"];
                                }
                                dsBill.Tables[mDataHeadTable].Rows[0]["status"] = bBillAllClosed ? "CO" : "CK";
                                // On uncheck children stays 1 while any source entry has a
                                // non-zero commitQty, including one left by this line's own
                                // partial reversal.
                                dsBill.Tables[mDataHeadTable].Rows[0]["children"] = check || dsBill.Tables[mEntryTable].Select("commitQty <> 0").Length > 0 ? 1 : 0;   // another checked issue still stands on it
                                arTable2.Save();
                            }

                            #region 更新库存表
                            // A zero inventory direction skips the whole block for this line.
                            if (nBillInvertoryOptType != 0)
                            {
                                ActiveRecordor arInventory = new ActiveRecordset("inventory");
                                int nStockID = 0;
                                // Type 1 uses the DC stock and -1 or 2 the SC stock; other types query
                                // stock_id 0.
                                if (nBillInvertoryOptType == 1)
                                {
                                    // A null stock id becomes an empty string, and Convert.ToInt32
                                    // then throws, aborting every line.
                                    nStockID = Convert.ToInt32(row["DCStock_id"].ToString());
                                }
                                else if (nBillInvertoryOptType == -1 || nBillInvertoryOptType == 2)
                                {
                                    nStockID = Convert.ToInt32(row["SCStock_id"].ToString());
                                }

                                // Matches stock, item and the same batch or a null batch, doubling
                                // quotes in batchNo; when several rows match, only Rows[0] is
                                // changed.
                                DataTable dtInventory =
                                    arInventory.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                                    nStockID, row["item_id"].ToString(), row["batchNo"].ToString().Replace("'", "''"))).Tables[0];
                                //如果库存中不存在改记录，则写一条新记录
                                if (dtInventory.Rows.Count == 0)
                                {
                                    DataRow rowNew = dtInventory.NewRow();
                                    rowNew["stock_id"] = nStockID;
                                    rowNew["item_id"] = Convert.ToInt32(row["item_id"]);
                                    rowNew["batchNo"] = (row["batchNo"].ToString() == "" ? "" : row["batchNo"].ToString());
                                    rowNew["unit_id"] = Convert.ToInt32(row["unit_id"]);
                                    // Sign = (type 2 becomes -1, other types stay as they are) *
                                    // (check ? 1 : -1) * rubric sign. For example, type -1 with
                                    // check on a normal bill and qty 6 posts -6; unchecking posts
                                    // +6.
                                    rowNew["qty"] = Convert.ToDouble(row["qty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    rowNew["storeUnit_id"] = Convert.ToInt32(row["auxUnit_id"]);

                                    rowNew["auxQty"] = Convert.ToDouble(row["auxQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    rowNew["secUnit_id"] = Convert.ToInt32(row["secUnit_id"]);

                                    rowNew["secQty"] = Convert.ToDouble(row["secQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    // A new row's unitCost comes from costPrice, while its amount
                                    // is the signed costAmount.
                                    rowNew["unitCost"] = Convert.ToDouble(row["costPrice"]);

                                    rowNew["amount"] = Convert.ToDouble(row["costAmount"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;

                                    dtInventory.Rows.Add(rowNew);
                                }
                                else
                                {
                                    // dCurQty holds the new total so the amount can be rebuilt
                                    // from it below.
                                    double dCurQty =
                                        (double)dtInventory.Rows[0]["qty"] + Convert.ToDouble(row["qty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;
                                    dtInventory.Rows[0]["qty"] = dCurQty;
                                    dtInventory.Rows[0]["auxQty"] = (double)dtInventory.Rows[0]["auxQty"] + Convert.ToDouble(row["auxQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;
                                    dtInventory.Rows[0]["secQty"] = (double)dtInventory.Rows[0]["secQty"] + Convert.ToDouble(row["secQty"]) * (nBillInvertoryOptType == 2 ? -1 : nBillInvertoryOptType) *
                                        (check ? 1 : -1) * nRubricBool;
                                    // amount is the new total qty times the stored unitCost, so
                                    // the line's costAmount plays no part for an existing row. For
                                    // example, 5 at unitCost 3 plus 2 gives 7 * 3 = 21.
                                    dtInventory.Rows[0]["amount"] = dCurQty * Convert.ToDouble(dtInventory.Rows[0]["unitCost"]);
                                }

                                // Tested after either branch; Rows[0] is the freshly added row
                                // when none existed.
                                if ((double)dtInventory.Rows[0]["qty"] < 0 && !bUnMinus)
                                {
                                    // The offending line is listed with its item number, name and
                                    // resulting qty, and its inventory is left unsaved; later
                                    // lines are still processed.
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
                        // Text in errorMessage makes the method throw before Complete, so the
                        // scope's disposal rolls back enlisted writes, including earlier source
                        // bill saves.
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
                // The rethrown Exception keeps only the message, which holds the prefix and every
                // listed shortfall.
                throw new Exception(ex.Message);
            }
        }
    }
}
