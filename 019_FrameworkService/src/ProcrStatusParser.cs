/*
 * Checks or unchecks a bill and posts each entry's quantities back to the entry it was raised from
 * on a source bill. For each entry with a sourceInterID, ICTransactionType gives the source bill's
 * dataset and table names. The source bill is loaded, and its matching entry's selected quantities
 * are raised or lowered by dc. Its mrpClosed flag is recomputed, and the head becomes CO only when
 * all entries are closed. Everything runs in one ReadCommitted TransactionScope that commits only
 * when errorMessage is empty.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class ProcrStatusParser : StatusParserBase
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
            else if (oldStatus == "CK" && newStatus == "OP")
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
        /// dc is +1 when checking and -1 when unchecking and is the only sign applied to the posted
        /// quantities; this bill type has no rubric factor.
        /// </summary>
        protected void DoOperate(bool check, int dc)
        {


            string billType = datarow["type"].ToString().Trim().ToUpper();
            string bill_dataSetName = string.Empty;
            string bill_tableName = string.Empty;
            try
            {
                bool bR = GetSpecBillSqlTableName(billType, ref bill_dataSetName, ref bill_tableName);
                if (!bR)
                {
                    return;
                }
                else
                {

                    TransactionOptions transactionOption;
                    transactionOption = new TransactionOptions();
                    transactionOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                    transactionOption.Timeout = TransactionManager.DefaultTimeout;
                    //事务开始开始
                    using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOption))
                    {
                        //更新子项 是否有下游 是否下游处理完毕
                        ActiveRecordor arTable = new ActiveRecordset(bill_tableName);
                        // All entries of this bill, found by parent_id; with none, nothing is
                        // posted and the scope completes.
                        DataTable dtEntry = arTable.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];

                        // Entries without a sourceInterID are passed over, so only sourced lines
                        // touch another bill.
                        foreach (DataRow row in dtEntry.Rows)
                        {
                            //检验申请单
                            if (row["sourceInterID"] != DBNull.Value)
                            {
                                string mDatasetName = string.Empty;
                                string mDataHeadTable = string.Empty;
                                string mEntryTable = string.Empty;
                                ActiveRecordor arTI = new ActiveRecordset("ICTransactionType");
                                if (arTI != null)
                                {
                                    // Maps sourceTranType to the source bill's dataset, head table
                                    // and entry table; if no row matches, the names remain empty
                                    // strings.
                                    DataTable dtTI = arTI.Find(string.Format("[id]={0}", Convert.ToInt32(row["sourceTranType"]))).Tables[0];
                                    if (dtTI.Rows.Count > 0)
                                    {
                                        mDatasetName = dtTI.Rows[0]["datasetName"].ToString();
                                        mDataHeadTable = dtTI.Rows[0]["headTable"].ToString();
                                        mEntryTable = dtTI.Rows[0]["entryTable"].ToString();
                                    }
                                }
                                ActiveRecordor arTable2 = new ActiveRecordset(mDatasetName);
                                DataSet dsBill = arTable2.Find(Convert.ToInt32(row["sourceInterID"]));
                                bool bBillAllClosed = true;
                                //标识是否明细行全部关闭 ，用于修改 该单据的状态
                                foreach (DataRow rowEntry in dsBill.Tables[mEntryTable].Rows)
                                {
                                    // The source entry is matched on entryID against this line's
                                    // sourceEntryID; non-matching entries are left unchanged but
                                    // still counted in the closed test.
                                    if ((int)rowEntry["entryID"] == Convert.ToInt32(row["sourceEntryID"]))
                                    {
                                        rowEntry["qtySelQuliaty"] = (double)rowEntry["qtySelQuliaty"] + dc * Convert.ToDouble(row["qty"]);
                                        rowEntry["auxQtySelQuliaty"] = (double)rowEntry["auxQtySelQuliaty"] + dc * Convert.ToDouble(row["auxQty"]);
                                        // Closes the entry when the selected aux quantity reaches
                                        // auxQtyFinish. With auxQtyFinish 10 and 6 already
                                        // selected, checking a line of auxQty 4 gives 10, which
                                        // closes it; unchecking drops it back to 6 and reopens it.
                                        rowEntry["mrpClosed"] = (double)rowEntry["auxQtySelQuliaty"] >= (double)rowEntry["auxQtyFinish"] ? 1 : 0;
                                    }
                                    // AND across every source entry: the head turns CO only when
                                    // no entry remains open, otherwise it goes back to CK.
                                    bBillAllClosed = bBillAllClosed && (bool)rowEntry["mrpClosed"];
                                }
                                dsBill.Tables[mDataHeadTable].Rows[0]["status"] = bBillAllClosed ? "CO" : "CK";
                                // children is set from this operation's direction alone, so
                                // unchecking one line clears it even if other lines still point at
                                // the source.
                                dsBill.Tables[mDataHeadTable].Rows[0]["children"] = check ? 1 : 0;
                                arTable2.Save();
                            }
                        }

                        // The outcome rests on errorMessage; text in it skips Complete, and the
                        // disposed scope rolls back the source bill saves made in the loop.
                        if (string.IsNullOrEmpty(errorMessage.ToString()))
                        {
                            transactionScope.Complete();
                        }
                        else
                        {
                            errorMessage.Insert(0, "审核/反审核 产品检验申请单失败!\r\n\r\n");
                            throw new Exception(errorMessage.ToString());
                        }
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                // Only the message survives the rewrap; the caller gets a plain Exception.
                throw new Exception(ex.Message);
            }
        }
    }
}
