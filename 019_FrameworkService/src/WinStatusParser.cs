/*
 * Applies a bill's entry rows to their source bills and to stock, keeping a weighted unit cost,
 * when the bill is checked or unchecked. DoOperate resolves the entry table and optType from the
 * bill type and loads the entries with item names. Inside one transaction, for each row it updates
 * committed quantities and close flags on the source bill the row came from. When optType is
 * nonzero it also posts quantity and amount to the inventory row for the row's stock, item and
 * batch, and refreshes the item's unit cost. Negative stock is collected in errorMessage unless
 * Stock.UndownStock allows it, and any message aborts the whole transaction.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;

namespace Framework.Service
{
    class WinStatusParser :StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                this.DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP")
            {
                // dc -1 reverses the source commit quantities. Inventory signs come from check
                // instead.
                this.DoOperate(false, -1);
            }
        }

        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                this.DoOperate(true, 1);
            }
            else
            {
                this.DoOperate(false, -1);
            }
        }

        protected void DoOperate(bool check, int dc)
        {
            string type = datarow["type"].ToString().Trim().ToUpper();
            string tablename = string.Empty;
            string entryTablename = string.Empty;
            double tempPrice = 0;
            int optType = 0;

            #region 库存不足判断

            try
            {
                #region 取得单据信息

                // A false result returns before any transaction, leaving source bills, stock and
                // items unchanged.
                bool canProceed = GetSpecBillSqlTableName(type, ref tablename, ref entryTablename);
                if (!canProceed)
                {
                    return;
                }
                // 0 skips inventory. 1 adds stock, and -1 or 2 remove it.
                optType = GetBillInventoryOptType(type);
                #endregion

                #region  启用事务

                TransactionOptions option = new TransactionOptions();
                option.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                option.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (TransactionScope transactionScope = new TransactionScope(System.Transactions.TransactionScopeOption.Required, option))
                {
                    // bool.Parse throws unless the setting reads true or false, which fails the
                    // whole operation through the catch.
                    bool undownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));
                    #region 查找已赋值数量
                    DataSet dataset = null;
                    DataTable dtEntry = null;

                    // The entry table name comes from GetSpecBillSqlTableName. The item join
                    // supplies item_name and item_number for error messages.
                    string sql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + entryTablename + " t " + Environment.NewLine;
                    sql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];
                    dataset = ActiveRecordset.ExecuteDataSet(sql);
                    dtEntry = dataset.Tables[0];
                    
                    // flag flips both the source commit quantities and the stock postings.
                    int flag = (bool)datarow["rubric"] ? -1 : 1;
                    foreach (DataRow dr in dtEntry.Rows)
                    {
                        double secCoefficient = Convert.ToDouble(dr["secCoefficient"]);
                        if (dr["sourceInterID"] != DBNull.Value)
                        {
                            string datasetName = string.Empty;
                            string headTable = string.Empty;
                            string entryTable = string.Empty;
                            // ICTransactionType maps sourceTranType to the source bill's dataset
                            // name, head table and entry table.
                            ActiveRecordor transactionType = new ActiveRecordset("ICTransactionType");
                            if (transactionType != null)
                            {
                                DataTable transactionTypeTable = transactionType.Find(string.Format("[id]={0}", Convert.ToInt32(dr["sourceTranType"]))).Tables[0];

                                if (transactionTypeTable.Rows.Count > 0)
                                {
                                    datasetName = transactionTypeTable.Rows[0]["datasetName"].ToString();
                                    headTable = transactionTypeTable.Rows[0]["headTable"].ToString();
                                    entryTable = transactionTypeTable.Rows[0]["entryTable"].ToString();
                                }
                            }
                            ActiveRecordor sor = new ActiveRecordset(datasetName);
                            DataSet dsSor = sor.Find(Convert.ToInt32(dr["sourceInterID"]));
                            int typeId = Convert.ToInt32(dr["sourceTranType"]);
                            bool allClosed = true;
                            foreach (DataRow dr2 in dsSor.Tables[entryTable].Rows)
                            {

                                // Only the source entry whose entryID equals this row's
                                // sourceEntryID is changed.
                                if ((int)dr2["entryID"] == Convert.ToInt32(dr["sourceEntryID"]))
                                {
                                    // Example: commitQty 30 with line qty 20 and flag 1 becomes 50
                                    // on check, and returns to 30 on uncheck with dc -1.
                                    dr2["commitQty"] = Convert.ToDouble(dr2["commitQty"]) + dc * Convert.ToDouble(dr["qty"]) * flag;
                                    dr2["auxCommitQty"] = Convert.ToDouble(dr2["auxCommitQty"]) + dc * Convert.ToDouble(dr["auxQty"]) * flag;
                                    dr2["secCommitQty"] = Convert.ToDouble(dr2["secCommitQty"]) + dc * Convert.ToDouble(dr["secQty"]) * flag;

                                    // mrpClosed is 1 once auxCommitQty reaches auxQty and 0
                                    // otherwise, so unchecking can reopen the entry.
                                    dr2["mrpClosed"] = ((double)dr2["auxCommitQty"] >= (double)dr2["auxQty"]) ? 1 : 0;
                                    switch (typeId)
                                    {
                                        // Only source type 71 also moves stockAuxQty.
                                        case 71:
                                            dr2["stockAuxQty"] = Convert.ToDouble(dr2["stockAuxQty"]) + dc * Convert.ToDouble(dr["auxQty"]) * flag;
                                            break;
                                        default:
                                            break;
                                    }

                                }
                                // The AND covers every entry of the source bill, using stored
                                // flags for untouched rows. A single open entry keeps the head at
                                // CK.
                                allClosed = allClosed && (bool)dr2["mrpClosed"];
                            }
                            dsSor.Tables[headTable].Rows[0]["status"] = allClosed ? "CO" : "CK";
                            dsSor.Tables[headTable].Rows[0]["children"] = check || dsSor.Tables[entryTable].Select("commitQty <> 0").Length > 0 ? 1 : 0;   // another checked receipt still stands on it
                            sor.Save();
                        }

                        #region 库存表处理
                        if (optType != 0)
                        {
                            // Reset per row so one row's price never reaches another row's item.
                            tempPrice = 0;
                            ActiveRecordor orinventory = new ActiveRecordset("inventory");
                            ActiveRecordor orItem = new ActiveRecordset("item");
                            // The stock id comes from the entry row's DCStock_id for every nonzero
                            // optType.
                            DataTable dt = orinventory.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                              dr["DCStock_id"].ToString(),
                              dr["item_id"].ToString(),
                              dr["batchNo"].ToString()=="" ? "" : dr["batchNo"].ToString().Replace("'", "''")
                              )).Tables[0];

                            DataTable dtItem = orItem.Find(string.Format("id={0}", dr["item_id"].ToString())).Tables[0];

                            if (dt.Rows.Count == 0)// 保证返回表不为空
                            {
                                DataRow drInventory = dt.NewRow();
                                drInventory["stock_id"] = (int)dr["DCStock_id"];
                                drInventory["item_id"] = Convert.ToInt32(dr["item_id"]);
                                drInventory["batchNo"] = dr["batchNo"].ToString() == "" ? "" : dr["batchNo"].ToString();
                                drInventory["unit_id"] = Convert.ToInt32(dr["unit_id"]);
                                drInventory["qty"] = Convert.ToDouble(dr["qty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                drInventory["storeUnit_id"] = Convert.ToInt32(dr["auxUnit_id"]);
                                drInventory["auxQty"] = Convert.ToDouble(dr["auxQty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                drInventory["secUnit_id"] = Convert.ToInt32(dr["secUnit_id"]);
                                drInventory["secQty"] = Convert.ToDouble(dr["secQty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                drInventory["unitCost"] = Convert.ToDouble(dr["auxTaxPrice"]);//11.26::单价使用价税合计成本均价
                                drInventory["amount"] = Convert.ToDouble(dr["allAmount"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                dt.Rows.Add(drInventory);

                                // A new stock row hands its price to the item as well.
                                tempPrice = Convert.ToDouble(dr["auxTaxPrice"]);
                            }
                            else//更新
                            {
                                // The weighted cost takes the line's quantity and amount with the
                                // optType sign, so an outflow lowers both totals, and the new unit
                                // cost is recomputed only when both resulting totals stay positive;
                                // the quantity is the stock row's new one.
                                double qty = Convert.ToDouble(dr["qty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag + (double)dt.Rows[0]["qty"];
                                // Example: stock qty 10 with amount 100, and a receipt of 5 with
                                // allAmount 60, give qty 15, amount 160 and unit cost 10.667. If
                                // either total is not positive, unitCost is kept and tempPrice
                                // stays 0.
                                double amount = Convert.ToDouble(dr["allAmount"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag + (double)dt.Rows[0]["amount"];
                                if (qty > 0 && amount > 0)
                                {
                                    tempPrice = amount / qty;
                                    dt.Rows[0]["unitCost"] = tempPrice;
                                }
                                dt.Rows[0]["qty"] = qty;
                                dt.Rows[0]["auxQty"] = (double)dt.Rows[0]["auxQty"] + Convert.ToDouble(dr["auxQty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                dt.Rows[0]["secQty"] = (double)dt.Rows[0]["secQty"] + Convert.ToDouble(dr["secQty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                // The amount is revalued at the stock row's unit cost.
                                dt.Rows[0]["amount"] = qty * (double)dt.Rows[0]["unitCost"];
                            }

                            // The item's unitCost changes only when this row produced a positive
                            // price.
                            if (tempPrice > 0)
                            {
                                dtItem.Rows[0]["unitCost"] = tempPrice;
                            }
                            // The check reads the stock row just written, whether it is new or
                            // updated.
                            if ((double)dt.Rows[0]["qty"] < 0 &&
                                !undownStock)
                            {
                                errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}",
                                    dr["item_number"].ToString(),
                                    dr["item_name"] == DBNull.Value ? string.Empty : dr["item_name"].ToString(),
                                        (double)dt.Rows[0]["qty"]);
                                errorMessage.AppendLine();
                            }
                            else
                            {
                                // Stock and item are saved together, and only for rows that pass
                                // the check.
                                orinventory.Save();
                                orItem.Save();
                            }
                        }
                        #endregion
                    }

                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        transactionScope.Complete();
                    }
                    else
                    {
                        // The heading is prepended once, after every row has been checked.
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                        throw new Exception(errorMessage.ToString());
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the message survives, so callers lose the original exception type and stack
                // trace.
                throw new Exception(ex.Message);
            }

            #endregion
        }
    }
}
