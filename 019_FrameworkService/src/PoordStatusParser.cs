/*
 * Checks or unchecks a bill and pushes each entry line's effect outward. Every entry of the bill
 * is loaded by parent_id. On check only, a stored procedure is run for each entry. An entry that
 * points to a source bill adds or removes its quantities on the matching source entry, then
 * recomputes that entry's mrpClosed flag and the source head's status. Finally the item's
 * orderPrice is overwritten. All writes sit inside one ReadCommitted TransactionScope, which
 * completes only when the inherited errorMessage is empty.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class PoordStatusParser : StatusParserBase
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
        /// dc is +1 for check and -1 for uncheck; it scales every quantity posted back to a source
        /// bill, so an uncheck undoes exactly what the matching check added.
        /// </summary>
        protected void DoOperate(bool check, int dc)
        {
            string billType = datarow["type"].ToString().Trim().ToUpper();
            string bill_dataSetName = string.Empty;
            string bill_tableName = string.Empty;
            int nBillInvertoryOptType = 0;
            try
            {
                // When the base class has no table mapping for this bill type, the method returns
                // before any transaction or write.
                bool bR = GetSpecBillSqlTableName(billType, ref bill_dataSetName, ref bill_tableName);
                if (!bR)
                {
                    return ;
                }
                else
                {
                    nBillInvertoryOptType = GetBillInventoryOptType(billType);
                    TransactionOptions transactionOption;
                    transactionOption = new TransactionOptions();
                    transactionOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                    transactionOption.Timeout = TransactionManager.DefaultTimeout;
                    //事务开始开始
                    using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOption))
                    {
                        bool bUnMinus = bool.Parse(ConfigService.Get("Stock.UndownStock"));
                        //更新子项 是否有下游 是否下游处理完毕
                        ActiveRecordor arTable = new ActiveRecordset(bill_tableName);
                        // Loads every entry whose parent_id equals this bill's id; with no entries
                        // the loop is skipped and the scope simply completes.
                        DataTable dtEntry = arTable.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];
                        // A rubric bill reverses the sign of posted quantities. For example,
                        // unchecking a rubric bill line of qty 5 gives -1 * 5 * -1 = +5 added to
                        // commitQty.
                        int nRubricBool = (bool)datarow["rubric"] ? -1 : 1;

                        int isQty = 1;

                        foreach (DataRow row in dtEntry.Rows)
                        {
                            double dCoefficient = (double)row["secCoefficient"];

                            // Only checking runs the procedure, passing parent id, entry id and
                            // isQty (always 1 here); unchecking does not call it.
                            if (check)
                            {
                                int nParentID = Convert.ToInt32(row["parent_id"]);
                                int nEntryID = Convert.ToInt32(row["entryID"]);
                                string sql = "EXEC p_UpdateSupplyInfoByPOOrd " + nParentID + " , " + nEntryID + " , " + isQty;
                                ActiveRecordset.ExecuteNonQuery(sql);
                            }

                            //如果存在合并源单
                            if (row["sourceInterID"] != DBNull.Value)
                            {
                                string mDatasetName = string.Empty;
                                string mDataHeadTable = string.Empty;
                                string mEntryTable = string.Empty;

                                ActiveRecordor arTI = new ActiveRecordset("ICTransactionType");
                                if (arTI != null)
                                {
                                    // sourceTranType selects the ICTransactionType row that names
                                    // the source bill's dataset, head table and entry table; with
                                    // no matching row all three names stay empty.
                                    DataTable dtTI = arTI.Find(string.Format("[id]={0}", Convert.ToInt32(row["sourceTranType"]))).Tables[0];
                                    if (dtTI.Rows.Count > 0)
                                    {
                                        mDatasetName = dtTI.Rows[0]["datasetName"].ToString();
                                        mDataHeadTable = dtTI.Rows[0]["headTable"].ToString();
                                        mEntryTable = dtTI.Rows[0]["entryTable"].ToString();
                                    }
                                }
                                ActiveRecordor arTable2 = new ActiveRecordset(mDatasetName);
                                // Find loads the source bill by sourceInterID; its head and entry
                                // tables are then addressed by the names read above.
                                DataSet dsBill = arTable2.Find(Convert.ToInt32(row["sourceInterID"]));
                                bool bBillAllClosed = true;
                                foreach (DataRow rowEntry in dsBill.Tables[mEntryTable].Rows)
                                {
                                    // Only the source entry whose entryID equals sourceEntryID
                                    // takes the quantities, but every entry still feeds the
                                    // all-closed test below.
                                    if ((int)rowEntry["entryID"] == Convert.ToInt32(row["sourceEntryID"]))
                                    {
                                        rowEntry["commitQty"] = (double)rowEntry["commitQty"] + dc * Convert.ToDouble(row["qty"]) * nRubricBool;
                                        rowEntry["auxCommitQty"] = (double)rowEntry["auxCommitQty"] + dc * Convert.ToDouble(row["auxQty"]) * nRubricBool;
                                        rowEntry["secCommitQty"] = (double)rowEntry["secCommitQty"] + dc * Convert.ToDouble(row["secQty"]) * nRubricBool;
                                        // Closes the entry once committed aux quantity reaches the
                                        // ordered aux quantity. With auxQty 10 and auxCommitQty 6,
                                        // checking a line of auxQty 4 gives 10 and closes it;
                                        // unchecking returns it to 6 and reopens it.
                                        rowEntry["mrpClosed"] = (double)rowEntry["auxCommitQty"] >= (double)rowEntry["auxQty"] ? 1 : 0;
                                    }
                                    // An AND over all source entries, so one open entry keeps the
                                    // head at CK instead of CO.
                                    bBillAllClosed = bBillAllClosed && (bool)rowEntry["mrpClosed"];
                                }
                                dsBill.Tables[mDataHeadTable].Rows[0]["status"] = bBillAllClosed ? "CO" : "CK";
                                // children follows only the direction of this operation: 1 on
                                // check, 0 on uncheck, whatever the other entries hold.
                                dsBill.Tables[mDataHeadTable].Rows[0]["children"] = check ? 1 : 0;
                                arTable2.Save();
                            }

                            ActiveRecordor ar = new ActiveRecordset("item");
                            // The item's orderPrice takes this line's auxTaxPrice on both check
                            // and uncheck. When several lines share an item, the last line
                            // processed wins.
                            DataTable dt = ar.Find(string.Format("id={0}", row["item_id"].ToString())).Tables[0];

                            //更新物料信息中的订货价格
                            dt.Rows[0]["orderPrice"] = (double)row["auxTaxPrice"];
                            ar.Save();
                        }

                        // Commit depends only on errorMessage, and this method appends nothing to
                        // it itself.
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
                // Any failure, including a cast or lookup error inside the loop, reaches the
                // caller as a plain Exception with the original message.
                throw new Exception(ex.Message);
            }
        }
    }
}
