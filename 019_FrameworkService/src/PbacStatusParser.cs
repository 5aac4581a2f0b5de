/*
 * Applies audit and unaudit of a purchase return to stock. For every entry line it first moves the
 * executed quantity up the source-bill chain through DoOpenQty. It then adjusts the matching
 * inventory record's quantity and amount, and for existing records its unit cost. All reads and
 * saves share one read-committed transaction scope. Errors from DoOpenQty abort at once, while
 * negative-stock errors are collected for all lines and raise one exception at the end, so the
 * scope is never completed when errorMessage has text.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;

namespace Framework.Service
{
    /// <summary>
    /// 采购退货单
    /// </summary>
    internal class PbacStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            // Audit passes dc -1 and unaudit passes 1, unlike the other parsers. Inside DoOperate
            // the direction comes from check, and DoOpenQty gets its sign from each line's base
            // type.
            if (oldStatus == "OP" && newStatus == "CK")
                DoOperate(true, -1);
            else if (oldStatus == "CK" && newStatus == "OP")
                DoOperate(false, 1);
        }

        protected void DoOperate(bool check, int dc)
        {
            // Kept untrimmed, so the PENT and PBAC cases below only match an exact stored value.
            string billType = datarow["type"].ToString();
            double costp = 0;
            TransactionOptions options = new TransactionOptions();
            options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            options.Timeout = TransactionManager.DefaultTimeout;
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, options))
            {
                // The config text must parse as true or false, or bool.Parse throws before
                // anything is written; true allows stock to go negative.
                bool undownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));

                ActiveRecordor entry_ds = new ActiveRecordset("billEntry");
                // Loads every entry line of this bill by parent_id. An empty result changes no
                // stock, and the transaction still completes.
                DataTable dtEntry_s1 = entry_ds.Find(string.Format("[parent_id]={0}", (int)datarow["id"])).Tables[0];

                //是否蓝单
                int flag = ((bool)datarow["rubric"] ? -1 : 1) * -1;

                //库存
                ActiveRecordor stock_ds = new ActiveRecordset("stock");
                DataTable dtStock = stock_ds.Find(string.Format("[id]={0}", (int)datarow["stock_id"])).Tables[0];
                // The stock row for the bill's stock_id must exist, or Rows[0] throws. A null
                // isCancelAttr counts as true, so attributes are ignored and every line is booked
                // against attributes 0, 0, 0.
                bool cancelAtrr = dtStock.Rows[0]["isCancelAttr"] == DBNull.Value ? true :
                    (bool)dtStock.Rows[0]["isCancelAttr"];
                double unitRate;
                ActiveRecordor inventory_ds;
                DataTable dtInventory;
                DataRow dr;
                foreach (DataRow rowCurrent in dtEntry_s1.Rows)
                {
                    // unitRate converts the line qty into stock units. It is cast directly, so a
                    // null unitRate throws.
                    unitRate = (double)rowCurrent["unitRate"];

                    //源单
                    string rBaseType = rowCurrent["baseType"].ToString();
                    // Only lines sourced from PORD (dc -1) or PENT (dc 1) update source execution;
                    // other base types go straight to stock.
                    switch (rBaseType)
                    {
                        case "PORD":
                            DoOpenQty(rowCurrent, (double)rowCurrent["qty"] * unitRate, check, -1);
                            break;

                        case "PENT":
                            DoOpenQty(rowCurrent, (double)rowCurrent["qty"] * unitRate, check, 1);
                            break;
                    }
                    // An error from DoOpenQty throws at once, leaving the scope uncompleted so
                    // that source-bill saves roll back.
                    if (errorMessage.ToString() != string.Empty)
                        throw new Exception(errorMessage.ToString());

                    //更新库存
                    inventory_ds = new ActiveRecordset("inventory");
                    // Matches stock, item, batch and the three attributes; a null batch also
                    // matches, and quotes in the batch are doubled for the SQL literal. An
                    // attribute becomes 0 when empty or when attributes are cancelled.
                    dtInventory = inventory_ds.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null) and attr1_id={3} and attr2_id={4} and attr3_id={5}"
                        , datarow["stock_id"].ToString(), rowCurrent["item_id"].ToString(), rowCurrent["batchNo"].ToString() == "" ? "" : rowCurrent["batchNo"].ToString().Replace("'", "''"),
                        cancelAtrr ? "0" : rowCurrent["attr1_id"].ToString() == "" ? "0" : rowCurrent["attr1_id"].ToString(),
                        cancelAtrr ? "0" : rowCurrent["attr2_id"].ToString() == "" ? "0" : rowCurrent["attr2_id"].ToString(),
                        cancelAtrr ? "0" : rowCurrent["attr3_id"].ToString() == "" ? "0" : rowCurrent["attr3_id"].ToString())).Tables[0];

                    // When no record exists, a new row is built from the line and appended, and
                    // the code after this branch reaches it as Rows[0].
                    if (dtInventory.Rows.Count == 0)
                    {
                        dr = dtInventory.NewRow();
                        dr["stock_id"] = (int)datarow["stock_id"];
                        dr["item_id"] = (int)rowCurrent["item_id"];
                        dr["batchNo"] = rowCurrent["batchNo"].ToString() == "" ? "" : rowCurrent["batchNo"].ToString();
                        dr["attr1_id"] = cancelAtrr ? "0" : rowCurrent["attr1_id"].ToString() == "" ? "0" : rowCurrent["attr1_id"].ToString();
                        dr["attr2_id"] = cancelAtrr ? "0" : rowCurrent["attr2_id"].ToString() == "" ? "0" : rowCurrent["attr2_id"].ToString();
                        dr["attr3_id"] = cancelAtrr ? "0" : rowCurrent["attr3_id"].ToString() == "" ? "0" : rowCurrent["attr3_id"].ToString();
                        // flag is 1 for a rubric bill and -1 otherwise, so auditing a normal bill
                        // removes stock. Example: qty 5, unitRate 2, check true, rubric false
                        // gives 5 × 2 × 1 × -1 = -10; unaudit flips the sign.
                        dr["qty"] = (double)rowCurrent["qty"] * unitRate * (check ? 1 : -1) * flag;
                        // A new record takes the line's cost price as its unit cost, while its
                        // amount is signed like qty.
                        dr["unitCost"] = (double)rowCurrent["costPrice"];
                        dr["amount"] = (double)rowCurrent["costAmount"] * (check ? 1 : -1) * flag;
                        dtInventory.Rows.Add(dr);
                    }
                    else
                    {
                        switch (billType)
                        {
                            case "PENT":
                                // PENT gives a weighted unit cost over line plus stock, skipped
                                // when the quantities sum to zero. This uses the raw line qty
                                // without unitRate.
                                if ((double)rowCurrent["qty"] + (double)dtInventory.Rows[0]["qty"] != 0)
                                {
                                    costp = ((double)rowCurrent["amount"] + (double)dtInventory.Rows[0]["amount"]) / ((double)rowCurrent["qty"] + (double)dtInventory.Rows[0]["qty"]);
                                    dtInventory.Rows[0]["unitCost"] = costp;
                                }
                                break;

                            case "PBAC":
                                // PBAC subtracts the line on audit and adds it on unaudit.
                                // Example: stock qty 100 and amount 1000, line qty 20 and amount
                                // 240, audited: (1000 − 240) / 80 = 9.5 becomes the unit cost.
                                double pbacQty = (double)rowCurrent["qty"] * (check ? -1 : 1) + (double)dtInventory.Rows[0]["qty"];
                                if (pbacQty != 0)
                                {
                                    costp = ((double)rowCurrent["amount"] * (check ? -1 : 1) + (double)dtInventory.Rows[0]["amount"]) / pbacQty;
                                    dtInventory.Rows[0]["unitCost"] = costp;
                                }
                                break;
                        }
                        // Qty and amount move with the same check-and-flag sign as for a new
                        // record; unitCost changes only in the cases above.
                        dtInventory.Rows[0]["qty"] = (double)dtInventory.Rows[0]["qty"] + (double)rowCurrent["qty"] * unitRate * (check ? 1 : -1) * flag;
                        dtInventory.Rows[0]["amount"] = (double)dtInventory.Rows[0]["amount"] + (double)rowCurrent["costAmount"] * (check ? 1 : -1) * flag;
                    }
                    // When the result is negative and negative stock is not allowed, the item is
                    // listed in errorMessage and this record is not saved. The loop continues, so
                    // every offending item is reported.
                    if ((double)dtInventory.Rows[0]["qty"] < 0)
                    {
                        if (!undownStock)//不允许负库存
                        {
                            errorMessage.AppendFormat("物料：{0}:{1} ", rowCurrent["item_id"].ToString(), rowCurrent["item_name"] == DBNull.Value ? string.Empty : rowCurrent["item_name"].ToString());
                            errorMessage.AppendLine();
                        }
                        else
                        {
                            inventory_ds.Save();
                        }
                    }
                    else
                        inventory_ds.Save();
                }

                // Any collected message aborts the whole audit after all lines, with the
                // negative-stock heading placed in front.
                if (string.IsNullOrEmpty(errorMessage.ToString()))
                {
                    ts.Complete();
                }
                else
                {
                    errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                    throw new Exception(errorMessage.ToString());
                }
            }
        }

        /// <summary>
        /// 递归檫汪执行数量
        /// </summary>
        private void DoOpenQty(DataRow row, double qty, bool check, int dc)
        {
            //更新来源单据行已清标志、已执行数量
            ActiveRecordor bill_ds = new ActiveRecordset("billStatus");
            // Loads the source bill named by the line's base_id through billStatus. The set holds
            // a bill table and a billEntry table, and only the entry whose id equals baseEntry_id
            // is changed.
            DataSet dtSource = bill_ds.Find((int)row["base_id"]);

            // Stays true only while every source entry, including the one just updated, is closed.
            // It decides whether the whole source bill becomes CO.
            bool billOver = true;   //检查来源单据是否整单执行完毕的关闭条件

            int source_baseId = 0;  //源单据是否还存在上游单据的变量
            string source_baseType = string.Empty;
            DataRow row_S = null;
            foreach (DataRow rowSource in dtSource.Tables["billEntry"].Rows)
            {
                if ((int)rowSource["id"] == (int)row["baseEntry_id"])
                {
                    // openQty is kept in the source line's units, so the stock-unit qty is divided
                    // by its unitRate (1 when null). Example: PORD, dc -1, audit, qty 10, unitRate
                    // 2 lowers openQty by 5; unaudit raises it by 5.
                    double unitRate = rowSource["unitRate"] == DBNull.Value ? 1 : (double)rowSource["unitRate"];
                    if (check)
                        rowSource["openQty"] = (rowSource["openQty"] == DBNull.Value ? 0 : (double)rowSource["openQty"]) + dc * qty / unitRate;
                    else
                        rowSource["openQty"] = (rowSource["openQty"] == DBNull.Value ? 0 : (double)rowSource["openQty"]) - dc * qty / unitRate;

                    // A negative executed quantity records an error. On audit only an empty line
                    // is appended, which is still enough for the caller to throw.
                    if ((double)rowSource["openQty"] < 0)
                    {
                        if (check)
                        {
                            errorMessage.AppendLine();
                        }
                        else
                        {
                            //反操作时也需要检查数量是否为负数，原因是可能保存的单据会挂在2层或2层以下
                            errorMessage.AppendLine("反审核失败.原因:来源单据可能已被其他单据关联操作,导致源单的执行数量小于0!");
                        }
                    }
                    // An entry closes once openQty reaches its Qty and reopens if it falls below.
                    rowSource["closed"] = (double)rowSource["openQty"] >= (double)rowSource["Qty"] ? 1 : 0;

                    source_baseId = 0;
                    // Remembers this entry as the next level when it has its own source bill.
                    if (rowSource["base_id"] != DBNull.Value && (int)rowSource["base_id"] != 0)
                    {
                        source_baseType = rowSource["baseType"].ToString();
                        source_baseId = (int)rowSource["base_id"];
                        row_S = rowSource;
                    }
                }
                // closed is cast to bool, so a null closed on any source entry throws.
                billOver = billOver && (bool)rowSource["closed"];
            }

            // The bill becomes CO when every entry is closed and CK otherwise, and is saved even
            // when no entry matched.
            dtSource.Tables["bill"].Rows[0]["status"] = billOver ? "CO" : "CK";
            bill_ds.Save();

            //是否往上递归更新执行数量
            if (source_baseType == "PORD" && source_baseId > 0)
            {
                // Climbs to a PORD upstream bill with the same qty and dc negated. Any other
                // upstream type ends the chain.
                DoOpenQty(row_S, qty, check, -1 * dc);
            }
        }
    }
}
