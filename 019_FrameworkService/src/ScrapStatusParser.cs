/*
 * On check or uncheck of a bill type that GetSpecBillSqlTableName recognises, reads this bill's
 * entry rows. For each entry copied from a source bill, it adds (dc 1) or removes (dc -1) its
 * quantities on the matching source entry. ICTransactionType maps each entry's sourceTranType to
 * the dataset, head table and entry table to load. All source saves share one ReadCommitted
 * transaction, which commits only when the inherited errorMessage is empty.
 */
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;
using System;

namespace Framework.Service
{
    class ScrapStatusParser : StatusParserBase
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
            // The type is trimmed and uppercased before it is used to resolve the table names.
            string sBillType = datarow["type"].ToString().Trim().ToUpper();
            string sHeadTableName = string.Empty, sEntryTableName = string.Empty;
            int nInOutType = 0;

            try
            {
                // Unrecognised bill types return before any transaction opens, so nothing changes.
                bool bSpecBill = GetSpecBillSqlTableName(sBillType, ref sHeadTableName, ref sEntryTableName);
                if (false == bSpecBill)
                {
                    return;
                }

                nInOutType = GetBillInventoryOptType(sBillType);

                TransactionOptions reqOption = new TransactionOptions();
                reqOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                reqOption.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope tran = new TransactionScope(TransactionScopeOption.Required, reqOption))
                {
                    bool bUndownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));

                    DataSet ds = null;
                    DataTable dt = null;
                    string sqlstr = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM "
                                                + sEntryTableName + " t " + Environment.NewLine;
                    // Only this bill's entry rows are read; the item join adds item_name and
                    // item_number columns.
                    sqlstr += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];
                    ds = ActiveRecordset.ExecuteDataSet(sqlstr);
                    dt = ds.Tables[0];

                    foreach (DataRow row in dt.Rows)
                    {
                        // Entries not copied from a source bill are skipped.
                        if (row["sourceInterID"] == DBNull.Value)
                        {
                            continue;
                        }

                        var sourcedatasetname = string.Empty;
                        var sourceheadTable = string.Empty;
                        var sourceEntryTable = string.Empty;

                        ActiveRecordor tranRecordOrTable = new ActiveRecordset("ICTransactionType");
                        if (null != tranRecordOrTable)
                        {
                            // If no transaction type matches, the three names stay empty, and the
                            // source lookup below has no dataset or entry table name to use.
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
                        var stranType = Convert.ToInt32(row["sourceTranType"]);

                        foreach (DataRow d in dataset.Tables[sourceEntryTable].Rows)
                        {
                            // The source row is matched by its entryID against this entry's
                            // sourceEntryID.
                            if ((int)d["entryID"] == Convert.ToInt32(row["sourceEntryID"]))
                            {
                                // Example: an entry with qty 3 and qtySupply 1 adds 3 to
                                // DiscardQty and 1 to qtySupply on check. Uncheck subtracts the
                                // same, so a check followed by an uncheck leaves the source as it
                                // was.
                                d["DiscardQty"] = (double)d["DiscardQty"] + dc * Convert.ToDouble(row["qty"]);
                                d["qtySupply"] = (double)d["qtySupply"] + dc * Convert.ToDouble(row["qtySupply"]);
                                d["discardAuxQty"] = (double)d["discardAuxQty"] + dc * Convert.ToDouble(row["auxQty"]);
                                d["auxQtySupply"] = (double)d["auxQtySupply"] + dc * Convert.ToDouble(row["auxQtySupply"]);


                            }

                        }

                        // Saved once per entry, inside the transaction.
                        sourceRecordset.Save();
                    }

                    // Text in errorMessage blocks Complete. The exception then disposes the scope
                    // uncommitted, so every source save above is dropped.
                    if (string.IsNullOrEmpty(errorMessage.ToString()))
                    {
                        tran.Complete();
                    }
                    else
                    {
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the errorMessage one, surfaces as a new Exception
                // carrying only the original message.
                throw new Exception(ex.Message);
            }
        }

    }
}
