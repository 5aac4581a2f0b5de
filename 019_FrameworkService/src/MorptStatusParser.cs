/*
 * Posts completion figures back to the production order and its material rows when a bill is
 * checked or unchecked. Operate, which uses the status change, and OperateBill, which takes an
 * explicit flag, both call DoOperate. DoOperate resolves the bill's entry table and reads its
 * entries joined with item names. In one transaction it then adds or removes each entry's
 * finished, scrap, loss, pass and time figures on the ICMO rows whose number equals selBillNo, and
 * adjusts WIPQty on PPBOMEntry rows sourced from that order. The transaction completes only when
 * errorMessage is empty.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;

namespace Framework.Service
{
    class MorptStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                this.DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP")
            {
                // dc is -1 on uncheck. It signs only the PPBOMEntry update, while the ICMO update
                // is signed by check.
                this.DoOperate(false, -1);
            }
        }

        /// <summary>
        /// Lets a caller check or uncheck directly, without comparing old and new status.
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
            string type = datarow["type"].ToString().Trim().ToUpper();
            string tablename = string.Empty;
            string entryTablename = string.Empty;
            int optType = 0;

            #region 库存不足判断

            try
            {
                #region 取得单据信息

                // A false result ends the method before any transaction is opened, so the bill
                // type changes nothing.
                bool canProceed = GetSpecBillSqlTableName(type, ref tablename, ref entryTablename);
                if (!canProceed)
                {
                    return;
                }
                optType = GetBillInventoryOptType(type);

                #endregion

                #region  启用事务
                TransactionOptions option = new TransactionOptions();
                option.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                option.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (TransactionScope transactionScope = new TransactionScope(System.Transactions.TransactionScopeOption.Required, option))
                {
                    #region 查找已赋值数量
                    DataSet dataset = null;
                    DataTable dtEntry = null;

                    // The entry table name is placed into the SQL text as returned by
                    // GetSpecBillSqlTableName, and only the int parent id follows it.
                    string sql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + entryTablename + " t " + Environment.NewLine;
                    sql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];
                    dataset = ActiveRecordset.ExecuteDataSet(sql);
                    dtEntry = dataset.Tables[0];

                    #endregion

                    #region 更新ICMO表
                    ActiveRecordor orICMO = new ActiveRecordset("ICMO");
                    DataTable dtICMO = null;
                    // Single quotes in selBillNo are doubled so the number stays one string
                    // literal.
                    dtICMO = orICMO.Find(string.Format("[number]={0}", "'" + datarow["selBillNo"].ToString().Replace("'", "''") + "'")).Tables[0];

                    #region 往表中加入完工数量等信息
                    // Example: an entry with qtyFinish 5 adds 5 to qtyFinish and to commitQty on
                    // check, and subtracts 5 from both on uncheck.
                    int flag = check ? 1 : -1;

                    if (dtICMO != null)
                    {
                        foreach (DataRow dr in dtEntry.Rows)
                        {
                            // Every loaded ICMO row receives the same increments, and increments
                            // from several entry rows add up.
                            foreach (DataRow drICMO in dtICMO.Rows)
                            {
                                drICMO["qtyFinish"] = (double)drICMO["qtyFinish"] + Convert.ToDouble(dr["qtyFinish"]) * flag;
                                drICMO["commitQty"] = (double)drICMO["commitQty"] + Convert.ToDouble(dr["qtyFinish"]) * flag;
                                drICMO["qtyScrap"] = (double)drICMO["qtyScrap"] + Convert.ToDouble(dr["qtyScrap"]) * flag;
                                drICMO["qtyForItem"] = (double)drICMO["qtyForItem"] + Convert.ToDouble(dr["qtyForItem"]) * flag;
                                drICMO["qtyLoss"] = (double)drICMO["qtyLoss"] + Convert.ToDouble(dr["qtyLoss"]) * flag;
                                drICMO["qtyPass"] = (double)drICMO["qtyPass"] + Convert.ToDouble(dr["qtyPass"]) * flag;

                                drICMO["auxQtyFinish"] = (double)drICMO["auxQtyFinish"] + Convert.ToDouble(dr["auxQtyFinish"]) * flag;
                                drICMO["auxCommitQty"] = (double)drICMO["auxCommitQty"] + Convert.ToDouble(dr["auxQtyFinish"]) * flag;
                                drICMO["auxQtyScrap"] = (double)drICMO["auxQtyScrap"] + Convert.ToDouble(dr["auxQtyScrap"]) * flag;
                                drICMO["auxQtyForItem"] = (double)drICMO["auxQtyForItem"] + Convert.ToDouble(dr["auxQtyForItem"]) * flag;
                                drICMO["auxQtyLoss"] = (double)drICMO["auxQtyLoss"] + Convert.ToDouble(dr["auxQtyLoss"]) * flag;
                                drICMO["auxQtyPass"] = (double)drICMO["auxQtyPass"] + Convert.ToDouble(dr["auxQtyPass"]) * flag;

                                drICMO["secCommitQty"] = (double)drICMO["secCommitQty"] + Convert.ToDouble(dr["secQtyFinish"]) * flag;

                                drICMO["finishTime"] = (double)drICMO["finishTime"] + Convert.ToDouble(dr["timeHrWork"]) * flag;
                                drICMO["readyTime"] = (double)drICMO["readyTime"] + Convert.ToDouble(dr["timeEngPrepare"]) * flag;
                                drICMO["fixTime"] = (double)drICMO["fixTime"] + Convert.ToDouble(dr["timeEngWork"]) * flag;

                                // Dates are overwritten, not summed, so after the loop they hold
                                // the last entry row's work start and end dates.
                                drICMO["startDate"] = Convert.ToDateTime(dr["workStartDate"]);
                                drICMO["finishDate"] = Convert.ToDateTime(dr["workEndDate"]);
                            }

                            // Save runs once per entry row, after all ICMO rows have taken that
                            // row's figures.
                            orICMO.Save();
                        }
                    }
                    #endregion
                    #endregion

                    #region 更新 PPBomEntry
                    ActiveRecordor orPPBOMEntry = new ActiveRecordset("PPBOMEntry");
                    DataTable dtPPBOMEntry = null;
                    // Only material rows with sourceTranType 85 and the same source bill number
                    // are loaded.
                    dtPPBOMEntry = orPPBOMEntry.Find(string.Format(" sourceTranType = 85 AND [sourceBillNo]={0}", "'" + datarow["selBillNo"].ToString().Replace("'", "''") + "'")).Tables[0];

                    #region 往表中加入完工数量等信息


                    if (orPPBOMEntry != null)
                    {
                        foreach (DataRow dr in dtEntry.Rows)
                        {
                            foreach (DataRow drPPBOMEntry in dtPPBOMEntry.Rows)
                            {
                                // WIPQty moves by minus dc times the entry's qtyFinish times the
                                // row's qtyScrap. Example: dc 1, qtyFinish 10 and qtyScrap 2 lower
                                // WIPQty by 20, and unchecking with dc -1 raises it by 20.
                                drPPBOMEntry["WIPQty"] = Convert.ToDouble(drPPBOMEntry["WIPQty"])
                                    + dc * Convert.ToDouble(dr["qtyFinish"]) * Convert.ToDouble(drPPBOMEntry["qtyScrap"]) * (-1);

                                drPPBOMEntry["auxWIPQty"] = Convert.ToDouble(drPPBOMEntry["auxWIPQty"])
                                   + dc * Convert.ToDouble(dr["auxQtyFinish"]) * Convert.ToDouble(drPPBOMEntry["auxQtyScrap"]) * (-1);
                            }

                            orPPBOMEntry.Save();
                        }
                    }
                    #endregion
                    #endregion

                    // errorMessage is state inherited from the base class. If it holds text, the
                    // throw skips Complete and the scope rolls back.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        transactionScope.Complete();
                    }
                    else
                    {
                        throw new Exception(errorMessage.ToString());
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so the original exception type and stack trace
                // are lost to callers.
                throw new Exception(ex.Message);
            }

            #endregion
        }
    }
}
