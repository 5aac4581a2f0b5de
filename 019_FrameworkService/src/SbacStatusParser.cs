/*
 * Applies the stock and source-document effects when a bill moves between status "OP" and status
 * "CK"; other pairs of old and new status do nothing. In one ReadCommitted transaction, DoOperate
 * walks the bill's entry rows. For "SORD" or "SOUT" entries, DoOpenQty first updates the source
 * document's open quantity and closed state, climbing further up through "SORD" sources. DoOperate
 * then adds or removes the entry's quantity and cost in the matching inventory row. Errors build
 * up in the shared errorMessage buffer, and the transaction commits only if that buffer stays
 * empty.
 */
using System;
using System.Data;
using Framework.ActiveRecord;
using System.Transactions;
namespace Framework.Service
{
    class SbacStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            // The order of these tests decides direction: "OP" to "CK" applies the bill, and "CK"
            // to "OP" reverses it.
            if (this.oldStatus == "OP" && this.newStatus == "CK")
            {
                DoOperate(true, -1);
            }
            else if (this.oldStatus == "CK" && this.newStatus == "OP")
            {
                DoOperate(false, 1);
            }
        }

        private void DoOperate(bool check,int dc)
        {
            TransactionOptions option = new TransactionOptions();
            option.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            option.Timeout = TransactionManager.DefaultTimeout;
            // If an exception leaves this scope before Complete, disposing it rolls back every
            // inventory and source-document save made inside it.
            using (TransactionScope business = new TransactionScope(TransactionScopeOption.Required, option))
            {
                bool bIsUndownStock = bool.Parse(ConfigService.Get("Stock.UndownStock")); //是否允许负库存

                ActiveRecordor aroEntry = new ActiveRecordset("billEntry");
                DataTable dtBillEntry = aroEntry.Find(string.Format("[parent_id]={0}", (int)this.datarow["id"])).Tables[0];
                // Sign of the bill: a true rubric flag negates every inventory change, so checking
                // a rubric bill removes stock instead of adding it.
                int intSub = (bool)this.datarow["rubric"] == true ? -1 : 1;

                ActiveRecordor aroStock = new ActiveRecordset("stock");
                DataTable dtbStock = aroStock.Find(string.Format("[id]={0}", (int)this.datarow["stock_id"])).Tables[0];
                // A null isCancelAttr counts as true. When it is true, all three attribute ids
                // are stored and matched as 0.
                bool bIsCancelAttr = dtbStock.Rows[0]["isCancelAttr"] == DBNull.Value || (bool)dtbStock.Rows[0]["isCancelAttr"] == true;

                // Each entry is handled in turn, so an exception partway through discards the
                // saves already made for earlier entries.
                foreach (DataRow row in dtBillEntry.Rows)
                {
                    // Converts the entry quantity into inventory units, for example qty 5 with
                    // unitRate 2 gives 10.
                    double unitRate = (double)row["unitRate"];

                    // Only these two base types update a source document, and they pass opposite
                    // signs to DoOpenQty.
                    switch (row["baseType"].ToString())
                    {
                        case "SORD":
                            DoOpenQty(row, (double)row["qty"] * unitRate, check, -1);
                            break;
                        case "SOUT":
                            DoOpenQty(row, (double)row["qty"] * unitRate, check, 1);
                            break;
                    }
                    ///如果更新来源单据,需要验证该单据是否已经结束了.
                    if (!string.IsNullOrEmpty(this.errorMessage.ToString()))
                    {
                        // A source-document error stops the whole operation here, before any
                        // inventory row is touched for this entry.
                        throw new Exception(this.errorMessage.ToString());
                    }


                    ActiveRecordor aro = new ActiveRecordset("inventory");
                    // When the entry has an empty batch number, the filter also matches a null
                    // batchNo. Single quotes in a batch number are doubled so they stay inside the
                    // string literal.
                    DataTable dtb = aro.Find(
                        string.Format("stock_id={0} and item_id={1} and (batchNo='{2}'{6}) and attr1_id={3} and attr2_id={4} and attr3_id={5}"
                        , this.datarow["stock_id"].ToString(),row["item_id"].ToString(),(row["batchNo"].ToString()=="" ? "" : row["batchNo"].ToString().Replace("'", "''"))
                        , bIsCancelAttr ? "0" : (row["attr1_id"].ToString()=="" ? "0" : row["attr1_id"].ToString())
                        , bIsCancelAttr ? "0" : (row["attr2_id"].ToString() == "" ? "0" : row["attr2_id"].ToString())
                        , bIsCancelAttr ? "0" : (row["attr3_id"].ToString() == "" ? "0" : row["attr3_id"].ToString())
                        , row["batchNo"].ToString()=="" ? " or batchNo is null" : "")).Tables[0];

                    // With no matching inventory row, a new row is built from the entry. Either
                    // way, dtb.Rows[0] below is the row being changed.
                    if (dtb.Rows.Count == 0)
                    {
                        DataRow rowNew = dtb.NewRow();
                        rowNew["stock_id"] = (int)this.datarow["stock_id"];
                        rowNew["item_id"] = (int)row["item_id"];
                        rowNew["batchNo"] = row["batchNo"].ToString()==""?"":row["batchNo"].ToString();
                        rowNew["attr1_id"] = bIsCancelAttr ? "0" : (row["attr1_id"].ToString()=="" ? "0" : row["attr1_id"].ToString());
                        rowNew["attr2_id"] = bIsCancelAttr ? "0" : (row["attr2_id"].ToString()=="" ? "0" : row["attr2_id"].ToString());
                        rowNew["attr3_id"] = bIsCancelAttr ? "0" : (row["attr3_id"].ToString()=="" ? "0" : row["attr3_id"].ToString());
                        // Worked example: qty 5, unitRate 2, check, rubric false gives +10. The
                        // same bill unchecked gives -10, and rubric true flips both signs.
                        rowNew["qty"] = (double)row["qty"] * unitRate * (check ? 1 : -1) * intSub;
                        rowNew["amount"] = (double)row["costAmount"] * (check ? 1 : -1) * intSub;
                        dtb.Rows.Add(rowNew);
                    }
                    else
                    {
                        dtb.Rows[0]["qty"] = (double)dtb.Rows[0]["qty"] + (double)row["qty"] * unitRate * (check ? 1 : -1) * intSub;
                        dtb.Rows[0]["amount"] = (double)dtb.Rows[0]["amount"] + (double)row["costAmount"] * (check ? 1 : -1) * intSub;
                    }

                    // A negative balance is allowed only when Stock.UndownStock is true.
                    if ((double)dtb.Rows[0]["qty"] < 0 && !bIsUndownStock)
                    {
                        // The row is not saved, and the loop goes on, so every item that would go
                        // negative is listed in one message.
                        this.errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}", row["item_id"].ToString(), row["item_name"]==DBNull.Value ? string.Empty :row["item_name"].ToString(), (double)dtb.Rows[0]["qty"]);
                        this.errorMessage.AppendLine();
                    }
                    else
                    {
                        aro.Save();
                    }
                }

                if (string.IsNullOrEmpty(this.errorMessage.ToString()))
                {
                    business.Complete();
                }
                else
                {
                    // The header goes in front of all the collected item lines before the
                    // exception rolls back the transaction.
                    this.errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n");
                    throw new Exception(this.errorMessage.ToString());
                }
            }
        }

        ///用于更新单据的关闭状态
        private void DoOpenQty(DataRow row, double qty, bool check, int dc)
        {
            // Loads the source bill named by row's base_id, with its "bill" and "billEntry"
            // tables, and changes only the entry whose id equals row's baseEntry_id.
            ActiveRecordor aroStatus = new ActiveRecordset("billStatus");
            DataSet dsStatus = aroStatus.Find((int)row["base_id"]);
            bool bIsAllClose = true;//判断是否源单据的所有明细行都已满足关闭条件
            int intBaseId = 0;//记录来源单据的id
            string baseType = string.Empty;//记录来源单据
            DataRow baseRow = null;
            foreach (DataRow tmp in dsStatus.Tables["billEntry"].Rows)
            {
                if ((int)tmp["id"] == (int)row["baseEntry_id"])
                {
                    double unitRate = (double)tmp["unitRate"];//新单明细行单位转换单位
                    if (check)//如果是审核操作,表示该单据已被下游单据关联操作过,需要在来源单据记录执行数量,state 如果执行数量大于等于订单数量为1.否则为0
                    {
                        // qty is in inventory units, and dividing by the source entry's unitRate
                        // converts it. For example, 12 units with unitRate 6 moves openQty by 2
                        // times dc.
                        tmp["openQty"] = (double)tmp["openQty"] + dc * qty / unitRate;
                    }
                    else//如果是反审核,如无其他单据关联,则执行数量为0,状态为0
                    {
                        tmp["openQty"] = (double)tmp["openQty"] - dc * qty / unitRate;
                    }
                    if ((double)tmp["openQty"] < 0)
                    {
                        errorMessage.AppendLine(check ? "" : "反审核失败.原因:来源单据可能已被其他单据关联操作,导致源单的执行数量小于0!");
                    }
                    // An entry closes once openQty reaches its Qty, and it reopens if openQty
                    // falls back below Qty.
                    tmp["closed"] = (double)tmp["openQty"] >= (double)tmp["Qty"] ? 1 : 0;//如果该行已经满足了关联条件,则将该行置为已关闭

                    intBaseId = 0;
                    if (tmp["base_id"] != DBNull.Value && (int)tmp["base_id"] != 0)
                    {
                        baseType = tmp["baseType"].ToString();
                        intBaseId = (int)tmp["base_id"];
                        baseRow = tmp;
                    }
                }
                // This runs for every entry, not only the matched one, so the bill's status
                // reflects all of its lines.
                bIsAllClose = bIsAllClose && (bool)tmp["closed"];
            }
            dsStatus.Tables["bill"].Rows[0]["status"] = bIsAllClose ? "CO" : "CK";//如果所有行都关闭了,则将单据置为关闭状态,否则为部分关闭状态.
            aroStatus.Save();
            if (baseType == "SORD" && intBaseId > 0)///如果继续向上更新单据状态
            {
                // Recursion passes the matched source entry as the new row, with the same qty and
                // the sign of dc reversed.
                DoOpenQty(baseRow, qty, check, -1 * dc);
            }
        }
    }
}
