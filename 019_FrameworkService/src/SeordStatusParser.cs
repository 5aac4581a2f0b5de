/*
 * On check or uncheck of a recognised bill type, processes this bill's entry rows inside one
 * ReadCommitted transaction. On check only, each entry first runs p_UpdateOrganizationInfoBySEOrd.
 * Each entry copied from a source bill then moves the source entry's committed and uncommitted
 * quantities. The source head's status and children flag are recomputed from its entries. Finally,
 * the entry's item gets its salePrice set from the entry's auxTaxPrice. The transaction commits
 * only when the inherited errorMessage is empty.
 */
using System.Data;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using System.Transactions;
using System;

namespace Framework.Service
{
    class SeordStatusParser : StatusParserBase
    {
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
            string sBillType = datarow["type"].ToString().Trim().ToUpper();
            string sHeadTableName = string.Empty, sEntryTableName = string.Empty;
            int nInOutType = 0;

            try
            {
                bool bSpecBill = GetSpecBillSqlTableName(sBillType, ref sHeadTableName, ref sEntryTableName);
                if (false == bSpecBill)
                {
                    // Unrecognised bill types return before any transaction opens, so nothing
                    // changes.
                    return;
                }

                nInOutType = GetBillInventoryOptType(sBillType);

                TransactionOptions reqOption = new TransactionOptions();
                reqOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                reqOption.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope tran = new TransactionScope(TransactionScopeOption.Required, reqOption))
                {
                    bool bUndownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));

                    ActiveRecordor tableEntry = new ActiveRecordset(sEntryTableName);
                    DataTable dt = tableEntry.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];
                    // A rubric bill flips the sign of every quantity it applies, so checking it
                    // lowers the source's committed amounts instead of raising them.
                    int rubric = (bool)datarow["rubric"] ? -1 : 1;

                    int processSec = 1;

                    foreach (DataRow row in dt.Rows)
                    {
                        var secCoefficient = (double)row["secCoefficient"];
                        //调用SQL 累加 工序领用量                       
                        if (check)
                        {
                            int type = Convert.ToInt32(row["parent_id"]);
                            int id = Convert.ToInt32(row["entryID"]);
                            // Runs only on check and is not undone on uncheck. Example: parent_id
                            // 12 and entryID 3 give "EXEC p_UpdateOrganizationInfoBySEOrd 12 , 3 ,
                            // 1".
                            string functionStr = "EXEC p_UpdateOrganizationInfoBySEOrd " + type + " , " + id + " , " + processSec;
                            ActiveRecordset.ExecuteNonQuery(functionStr);
                        }

                        if (row["sourceInterID"] != DBNull.Value)
                        {
                            var sourcedatasetname = string.Empty;
                            var sourceheadTable = string.Empty;
                            var sourceEntryTable = string.Empty;

                            ActiveRecordor tranRecordOrTable = new ActiveRecordset("ICTransactionType");
                            if (null != tranRecordOrTable)
                            {
                                var tranTable = tranRecordOrTable.Find(string.Format("[id]={0}", Convert.ToInt32(row["sourceTranType"]))).Tables[0];
                                if (tranTable.Rows.Count > 0)
                                {
                                    sourcedatasetname = tranTable.Rows[0]["datasetName"].ToString();
                                    sourceheadTable = tranTable.Rows[0]["headTable"].ToString();
                                    sourceEntryTable = tranTable.Rows[0]["entryTable"].ToString();
                                }
                            }

                            var sourceRecordset = new ActiveRecordset(sourcedatasetname);
                            var dataset = sourceRecordset.Find(Convert.ToInt32(row["sourceInterID"]));
                            // Starts true and is ANDed with every source entry's mrpClosed,
                            // matched or not, so the head closes only when all entries are closed.
                            var isClosed = true;
                            foreach (DataRow d in dataset.Tables[sourceEntryTable].Rows)
                            {
                                if ((int)d["entryID"] == Convert.ToInt32(row["sourceEntryID"]))
                                {
                                    // Each uncommitted value is computed from the committed amount
                                    // as it will be after this change, and floored at 0. Example:
                                    // source qty 100, commitQty 30, entry qty 50, dc 1, rubric 1
                                    // give unCommitQty 100 - 80 = 20. Entry qty 80 would give -10,
                                    // stored as 0.
                                    d["unCommitQty"] = (double)d["qty"] - ((double)d["commitQty"] + dc * Convert.ToDouble(row["qty"]) * rubric) > 0 ? (double)d["qty"] - ((double)d["commitQty"] + dc * Convert.ToDouble(row["qty"]) * rubric) : 0;
                                    d["auxUnCommitQty"] = (double)d["auxQty"] - ((double)d["auxCommitQty"] + dc * Convert.ToDouble(row["auxQty"]) * rubric) > 0 ? (double)d["auxQty"] - ((double)d["auxCommitQty"] + dc * Convert.ToDouble(row["auxQty"]) * rubric) : 0;
                                    d["secUnCommitQty"] = (double)d["secQty"] - ((double)d["secCommitQty"] + dc * Convert.ToDouble(row["secQty"]) * rubric) > 0 ? (double)d["secQty"] - ((double)d["secCommitQty"] + dc * Convert.ToDouble(row["secQty"]) * rubric) : 0;

                                    // Updated after the uncommitted values, which already used the
                                    // new total; moving these lines above would count the change
                                    // twice.
                                    d["commitQty"] = (double)d["commitQty"] + dc * Convert.ToDouble(row["qty"]) * rubric;
                                    d["auxCommitQty"] = (double)d["auxCommitQty"] + dc * Convert.ToDouble(row["auxQty"]) * rubric;
                                    d["secCommitQty"] = (double)d["secCommitQty"] + dc * Convert.ToDouble(row["secQty"]) * rubric;

                                    // Closing uses only the auxiliary quantities. Example: auxQty
                                    // 100 with auxCommitQty 100 closes the entry, and 99 reopens
                                    // it.
                                    d["mrpClosed"] = (double)d["auxCommitQty"] >= (double)d["auxQty"] ? 1 : 0;
                                }

                                isClosed = isClosed && (bool)d["mrpClosed"];

                            }

                            // "CO" when every source entry is closed, otherwise "CK"; the flag is
                            // 1 after a check and 0 after an uncheck.
                            dataset.Tables[sourceheadTable].Rows[0]["status"] = isClosed ? "CO" : "CK";
                            dataset.Tables[sourceheadTable].Rows[0]["children"] = check ? (object)1 : (object)0;

                            sourceRecordset.Save();
                        }

                        ActiveRecordor itemRecordset = new ActiveRecordset("item");
                        DataTable itemTable = itemRecordset.Find(string.Format("id={0}", row["item_id"].ToString())).Tables[0];
                        // The item row must exist, since Rows[0] is read. Its salePrice is
                        // overwritten on both check and uncheck, so the last entry processed for
                        // an item decides its price.
                        itemTable.Rows[0]["salePrice"] = (double)row["auxTaxPrice"];
                        itemRecordset.Save();
                    }

                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        tran.Complete();
                    }
                    else
                    {

                        // Prefixes a fixed message to the inherited errorMessage. Throwing then
                        // leaves the scope uncommitted, so all changes above are rolled back.
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure surfaces as a new Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
        }
    }
}
