/*
 * Applies a bill's entry rows to their source bills and to stock when the bill is checked or
 * unchecked. DoOperate resolves the entry table and the stock direction from the bill type, then
 * walks the entry rows in one transaction. A row with a source sets PKFlag on that source bill's
 * head. When the type moves stock, the row's quantities and cost amount are posted to the
 * inventory row for its stock, item and batch. Negative results are collected in errorMessage
 * unless the Stock.UndownStock setting allows them, and any collected message aborts the
 * transaction.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;

namespace Framework.Service
{
    class PkoutStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                this.DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP")
            {
                // On uncheck both check and dc reverse. Only check and flag affect the signs
                // below.
                this.DoOperate(false, -1);

            }
        }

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
            string type = datarow["type"].ToString().Trim().ToUpper();
            string tablename = string.Empty;
            string entryTablename = string.Empty;
            int optType = 0;


            #region 库存不足判断

            try
            {
                #region 取得单据信息

                // A false result returns before any transaction, leaving source bills and stock
                // untouched.
                bool canProceed = GetSpecBillSqlTableName(type, ref tablename, ref entryTablename);
                if (!canProceed)
                {
                    return;
                }
                // optType selects the stock side and sign: 0 skips inventory, 1 posts into
                // DCStock_id, and -1 or 2 post out of SCStock_id.
                optType = GetBillInventoryOptType(type);

                #endregion

                #region  启用事务
                TransactionOptions option = new TransactionOptions();
                option.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                option.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (TransactionScope transactionScope = new TransactionScope(System.Transactions.TransactionScopeOption.Required, option))
                {
                    // bool.Parse throws unless the setting reads true or false. The catch below
                    // then turns that into a failure of the whole operation.
                    bool undownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));
                    
                    #region 设置源单状态
                    ActiveRecordor orChildren = new ActiveRecordset(entryTablename);
                    DataTable dtSourse = orChildren.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];
                    // rubric true flips every stock sign computed below.
                    int flag = (bool)datarow["rubric"] ? -1 : 1;
                    foreach (DataRow dr in dtSourse.Rows)
                    {
                        //二级换算系数
                        double secCoefficient = (double)dr["secCoefficient"];
                        //处理上游                 
                        if (dr["sourceInterID"] != DBNull.Value)
                        {
                            string datasetName = string.Empty;
                            string headTable = string.Empty;
                            string entryTable = string.Empty;
                            // ICTransactionType maps the row's sourceTranType to the dataset name
                            // and head table of its source bill.
                            ActiveRecordor transactionType = new ActiveRecordset("ICTransactionType");
                            if (transactionType != null)
                            {
                                DataTable transactionTypeTable = transactionType.Find(string.Format("[id]={0}", (int)dr["sourceTranType"])).Tables[0];

                                if (transactionTypeTable.Rows.Count > 0)
                                {
                                    datasetName = transactionTypeTable.Rows[0]["datasetName"].ToString();
                                    headTable = transactionTypeTable.Rows[0]["headTable"].ToString();
                                    entryTable = transactionTypeTable.Rows[0]["entryTable"].ToString();
                                }
                            }
                            // If no transaction type row was found, datasetName and headTable stay
                            // empty strings.
                            ActiveRecordor sor = new ActiveRecordset(datasetName);
                            DataSet dsSor = sor.Find((int)dr["sourceInterID"]);
                            // PKFlag on the source head becomes 1 on check and 0 on uncheck,
                            // whatever other entries still point at that source.
                            dsSor.Tables[headTable].Rows[0]["PKFlag"] = check ? 1 : 0;
                            sor.Save();
                        }
                        #endregion

                        #region 库存表处理
                        if (optType != 0)
                        {
                            ActiveRecordor orinventory = new ActiveRecordset("inventory");

                            int id_stock = 0;
                            if (optType == 1)
                            {
                                // The stock id comes from the bill header, not the entry row. Any
                                // other nonzero optType leaves it 0.
                                id_stock = Convert.ToInt32(datarow["DCStock_id"].ToString());
                            }
                            else if (optType == -1 || optType == 2)
                            {
                                id_stock = Convert.ToInt32(datarow["SCStock_id"].ToString());
                            }

                            // The filter matches the line's batch or a null batch, and only the
                            // first returned row is read or changed.
                            DataTable dt = orinventory.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                                id_stock,
                                dr["item_id"].ToString(),
                                dr["batchNo"].ToString() == "" ? "" : dr["batchNo"].ToString().Replace("'", "''")
                                )).Tables[0];

                            if (dt.Rows.Count == 0)// 保证返回表不为空
                            {
                                DataRow drInventory = dt.NewRow();
                                drInventory["stock_id"] = id_stock;
                                drInventory["item_id"] = (int)dr["item_id"];
                                drInventory["batchNo"] = dr["batchNo"].ToString() == "" ? "" : dr["batchNo"].ToString();
                                drInventory["unit_id"] = (int)dr["unit_id"];
                                // Sign is (optType 2 taken as -1, otherwise optType) × (check ? 1
                                // : -1) × flag. Example: optType 2, check and flag 1 give -1, so
                                // qty 8 posts as -8, and unchecking posts +8.
                                drInventory["qty"] = ((double)dr["qty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                drInventory["storeUnit_id"] = (int)dr["auxUnit_id"];
                                drInventory["auxQty"] = ((double)dr["auxQty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                drInventory["secUnit_id"] = (int)dr["secUnit_id"];
                                drInventory["secQty"] = ((double)dr["secQty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                drInventory["unitCost"] = (double)dr["costPrice"];
                                drInventory["amount"] = ((double)dr["costAmount"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                dt.Rows.Add(drInventory);
                            }
                            else//更新
                            {
                                double tempQty = (double)dt.Rows[0]["qty"] + Convert.ToDouble(dr["qty"]) * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                dt.Rows[0]["qty"] = tempQty;
                                dt.Rows[0]["auxQty"] = (double)dt.Rows[0]["auxQty"] + (double)dr["auxQty"] * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                dt.Rows[0]["secQty"] = (double)dt.Rows[0]["secQty"] + (double)dr["secQty"] * (optType == 2 ? -1 : optType) * (check ? 1 : -1) * flag;
                                // The amount is revalued at the stock row's existing unitCost, so
                                // this bill's cost price never changes unitCost here.
                                dt.Rows[0]["amount"] = tempQty * Convert.ToDouble(dt.Rows[0]["unitCost"]);
                            }
                            // The check reads the row just written, whether it is new or updated.
                            if ((double)dt.Rows[0]["qty"] < 0 &&
                                !undownStock)
                            {
                                // A row that fails is not saved, and its in-memory change is
                                // dropped with the table. The loop continues so every short item
                                // is listed.
                                errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}",
                                    dr["item_id"].ToString(),
                                    dr["item_name"] == DBNull.Value ? string.Empty : dr["item_name"].ToString(),
                                        (double)dt.Rows[0]["qty"]);
                                errorMessage.AppendLine();
                            }
                            else
                            {
                                orinventory.Save();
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
                        // The heading is prepended once, after all rows have been checked.
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                        throw new Exception(errorMessage.ToString());
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            #endregion
        }
    }
}
