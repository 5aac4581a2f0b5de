/*
 * Applies the effects of approving or unapproving a bill on its source entries and on warehouse
 * stock, and can also post the opposite movement into a business partner's warehouse. Operate
 * turns the OP→CK and CK→OP transitions into calls to DoOperate with a direction of +1 or -1.
 * DoOperate reads the bill type's inventory factor, two config switches, the bill's entries,
 * partner and warehouse. It then works inside one transaction: it moves open quantity on source
 * entries and adjusts inventory rows. When automatic entry is on, it posts the mirrored change to
 * the partner's default warehouse. It reads datarow, the two statuses and errorMessage, which the
 * base Changeable sets, so Changeable must run first.
 */
namespace Framework.Service
{
    using System;
    using System.Data;
    using System.Transactions;
    using Framework.ActiveRecord;
    using Nii.JSON;
    using Framework;
    using Castle.Windsor;
    using Framework.CommonLibrary;
using Framework.CommunicationContext;

    /// <summary>
    /// Operate here calls this class's own DoOperate, which hides the base one instead of
    /// overriding it, so an OperateBill call inherited from the base still runs the base DoOperate.
    /// </summary>
    internal class DsotStatusParser : StatusParserBase
    {
        /// <summary>
        /// 实施状态变化
        /// </summary>
        public override void Operate()
        {
            // Only these two transitions do anything; any other status pair leaves all data
            // untouched.
            if (base.oldStatus == "OP" && base.newStatus == "CK")//审核
            {
                this.DoOperate(true, 1);
            }
            else if (base.oldStatus == "CK" && base.newStatus == "OP")//弃审
            {
                this.DoOperate(false, -1);
            }
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="check">审核 or 弃审</param>
        /// <param name="dc">+1 or -1</param>
        protected void DoOperate(bool check, int dc)
        {
            // myKey is the bill type's inventory factor; it stays 0 when no value-list item
            // matches or the match has no inventory key, and a 0 makes every inventory change
            // below zero.
            int myKey = 0;
            string type = this.datarow["type"].ToString();
            JSONArray ja = this.RailsService.Get("valuelist", "VLBillType").optJSONArray("items");
            // The comparison is exact and case-sensitive and the loop never breaks, so when
            // several items share the value, the last one carrying an inventory key wins.
            for (int i = 0; i < ja.Count; i++)
            {
                JSONObject o1 = (JSONObject)ja[i];
                if (o1.optString("value") == type)
                {
                    if (o1.has("inventory"))
                    {
                        myKey = o1.optInt("inventory", 0);
                    }
                }
            }

            TransactionOptions opt;
            opt = new TransactionOptions();
            opt.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            opt.Timeout = TransactionManager.DefaultTimeout;
            // Required joins an ambient transaction if one exists; every Save below runs inside
            // it, and leaving the block without Complete rolls all of them back.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, opt))
            {
                #region get undownstock config
                ActiveRecordor config = new ActiveRecordset("config");
                DataTable tableconfig = config.Find("name='Stock.UndownStock'").Tables[0];
                // A missing config row counts as false; a value bool.Parse cannot read throws
                // before anything is saved. True lets inventory go negative without blocking the
                // operation.
                bool undownStock = tableconfig != null && tableconfig.Rows.Count != 0 && bool.Parse(tableconfig.Rows[0]["val"].ToString());
                tableconfig = config.Find("name='Distribution.PAutoEntry'").Tables[0];
                // When true, each entry's inventory change is also posted, with opposite sign, to
                // the partner's default warehouse.
                bool autoEntry = tableconfig != null && tableconfig.Rows.Count != 0 && bool.Parse(tableconfig.Rows[0]["val"].ToString());
                #endregion
                ActiveRecordor recordorBillEntry = new ActiveRecordset("billEntry");
                // The partner and warehouse lookups below index Rows[0] directly, so a missing row
                // throws and nothing is committed.
                DataTable tableBillEntry = recordorBillEntry.Find(string.Format("[parent_id]={0}", (int)this.datarow["id"])).Tables[0];
                ActiveRecordor recordorAssociate = new ActiveRecordset("check_associate");
                DataTable tableAssociate = recordorAssociate.Find(string.Format("[id]={0}", (int)this.datarow["associate_id"])).Tables[0];
                ActiveRecordor recordorStock = new ActiveRecordset("stock");
                DataTable tableStock = recordorStock.Find(string.Format("[id]={0}", (int)this.datarow["stock_id"])).Tables[0];
                // A null isCancelAttr counts as true, so attributes are stored as 0 for the bill's
                // warehouse unless the flag is explicitly false.
                var isCancelAttr = tableStock.Rows[0]["isCancelAttr"] == DBNull.Value || (bool)tableStock.Rows[0]["isCancelAttr"];
                bool warpCanClose = (tableAssociate.Rows[0]["warpCanClose"] != DBNull.Value) && (bool)tableAssociate.Rows[0]["warpCanClose"];
                // num is the closing tolerance as a fraction of ordered quantity; it is 0 unless
                // warpCanClose is set.
                double num = warpCanClose ? ((tableAssociate.Rows[0]["warpRate"] == DBNull.Value) ? 0 : (double)tableAssociate.Rows[0]["warpRate"]) : 0;
                bool isAgentCancelAttr = false;
                int agentDefStock = 0;
                if (autoEntry) {
                    //check associate's default stock
                    agentDefStock = tableAssociate.Rows[0]["agentDefStock_id"] == DBNull.Value ? 0 : (int)tableAssociate.Rows[0]["agentDefStock_id"];
                    // With no default warehouse on the partner, the one warehouse whose agent_id
                    // is the partner is used; none, or more than one, aborts the whole operation
                    // before any save.
                    if (agentDefStock == 0)//if not set ,find other stock
                    {
                        ActiveRecordor recordorStockAgent = new ActiveRecordset("stock");
                        DataTable tableStockAgent = recordorStockAgent.Find("agent_id=" + this.datarow["associate_id"].ToString()).Tables[0];
                        if (tableStockAgent.Rows.Count == 0)
                            throw new Exception("没有为业务伙伴设置仓库,请在基础资料中为业务伙伴增加仓库.");
                        if (tableStockAgent.Rows.Count == 1)
                        {
                            agentDefStock = (int)tableStockAgent.Rows[0]["id"];
                            // Unlike the bill's warehouse, a null flag here counts as false, so
                            // attributes are kept.
                            isAgentCancelAttr = tableStockAgent.Rows[0]["isCancelAttr"] != DBNull.Value && (bool)tableStockAgent.Rows[0]["isCancelAttr"];
                        }
                        else
                            throw new Exception("业务伙伴存在多个仓库,请在业务伙伴资料中指定用于接收分销商品的默认仓库.");
                    }
                    else
                    {
                        //查询下过单的客户的默认库位是不是要精确到属性
                        DataTable tableAgentStock = recordorStock.Find(string.Format("[id]={0}", agentDefStock)).Tables[0];
                        isAgentCancelAttr = tableAgentStock.Rows[0]["isCancelAttr"] != DBNull.Value && (bool)tableAgentStock.Rows[0]["isCancelAttr"];
                    }
                }
                
                foreach (DataRow row in tableBillEntry.Rows)
                {
                    // unitRate converts this entry's quantity into base units; it is used both for
                    // source open quantity and for inventory.
                    double avgUnitRate = (double)row["unitRate"];
                    // Entries that point to a source bill update that bill's open quantity and
                    // closing state.
                    if (row["base_id"] != DBNull.Value)//deal with orTable of sourceBill
                    {
                        ActiveRecordor recordor3 = new ActiveRecordset("billStatus");
                        DataSet ds = recordor3.Find((int)row["base_id"]);
                        bool allClosed = true;
                        foreach (DataRow row2 in ds.Tables["billEntry"].Rows)
                        {
                            if ((int)row2["id"] == (int)row["baseEntry_id"])
                            {
                                // Open quantity moves by dc × qty × this entry's unitRate ÷ the
                                // source entry's unitRate; approving qty 3 at unitRate 12 against
                                // a source unitRate of 6 adds 6.
                                row2["openQty"] = (double)row2["openQty"] + (dc * (double)row["qty"] * avgUnitRate / (double)row2["unitRate"]);

                                // An entry closes once openQty reaches Qty less the tolerance;
                                // with Qty 100 and warpRate 0.05 it closes at 95 or more.
                                row2["closed"] = (double)row2["openQty"] >= (double)row2["Qty"] - (warpCanClose ? ((double)row2["Qty"] * num) : 0) ? 1 : 0;
                            }
                            // allClosed is taken over every entry of the source bill, not only the
                            // matched one.
                            allClosed = allClosed && (bool)row2["closed"];
                        }
                        // The source bill becomes CO only when all its entries are closed; Save
                        // writes the whole source dataset.
                        ds.Tables["bill"].Rows[0]["status"] = allClosed ? "CO" : "CK";
                        recordor3.Save();
                    }

                    #region 更新库存 出库是搜索出库仓库数据 采购时搜索入库仓库 调拨时搜索调出仓库
                    ActiveRecordor recordor2 = new ActiveRecordset("inventory");
                    // The inventory row is keyed by warehouse, item, batch and three attributes;
                    // quotes in batchNo are doubled, and attributes become 0 when blank or when
                    // the warehouse ignores them.
                    DataTable table2 = recordor2.Find(string.Format("stock_id={0} and item_id={1} and batchNo='{2}' and attr1_id={3} and attr2_id={4} and attr3_id={5} ",
                        this.datarow["stock_id"].ToString(), row["item_id"].ToString(), row["batchNo"].ToString() == "" ? "" : row["batchNo"].ToString().Replace("'", "''"),
                        isCancelAttr ? "0" : row["attr1_id"].ToString() == "" ? "0" : row["attr1_id"].ToString(),
                        isCancelAttr ? "0" : row["attr2_id"].ToString() == "" ? "0" : row["attr2_id"].ToString(),
                        isCancelAttr ? "0" : row["attr3_id"].ToString() == "" ? "0" : row["attr3_id"].ToString())).Tables[0];
                    if (table2.Rows.Count == 0)
                    {
                        DataRow dr = table2.NewRow();
                        dr["stock_id"] = (int)this.datarow["stock_id"];
                        dr["item_id"] = (int)row["item_id"];
                        dr["batchNo"] = row["batchNo"].ToString() == "" ? "" : row["batchNo"].ToString();
                        dr["attr1_id"] = isCancelAttr ? "0" : row["attr1_id"].ToString() == "" ? "0" : row["attr1_id"].ToString();
                        dr["attr2_id"] = isCancelAttr ? "0" : row["attr2_id"].ToString() == "" ? "0" : row["attr2_id"].ToString();
                        dr["attr3_id"] = isCancelAttr ? "0" : row["attr3_id"].ToString() == "" ? "0" : row["attr3_id"].ToString();
                        // A new row starts at qty × unitRate × myKey, negated on unapproval; qty
                        // 2, unitRate 12, myKey -1, approval gives -24.
                        dr["qty"] = (double)row["qty"] * avgUnitRate * myKey * (check ? 1 : -1);
                        dr["amount"] = (double)row["costAmount"] * myKey * (check ? 1 : -1);
                        table2.Rows.Add(dr);
                    }
                    else
                    {
                        table2.Rows[0]["qty"] = (double)table2.Rows[0]["qty"] + (double)row["qty"] * avgUnitRate * myKey * (check ? 1 : -1);
                        table2.Rows[0]["amount"] = (double)table2.Rows[0]["amount"] + (double)row["costAmount"] * myKey * (check ? 1 : -1);
                    }
                    // A shortage is recorded and the row not saved, but the loop continues, so
                    // every short item is listed in one message.
                    if ((double)table2.Rows[0]["qty"] < 0 && !undownStock)
                    {
                        errorMessage.AppendFormat("物料：{0}:{1} ", row["item_id"].ToString(), row["item_name"] == DBNull.Value ? string.Empty : row["item_name"].ToString());
                        errorMessage.AppendLine();
                    }
                    else
                    {
                        recordor2.Save();
                    }

                    // The partner posting uses the same keys, except that a null batchNo also
                    // matches and attributes follow the partner warehouse's own flag.
                    if (autoEntry)
                    {
                        // When isAgentCancelAttr is true the attributes are dropped here, as
                        // for the document warehouse the same flag causes them to be dropped.
                        DataTable table3 = recordor2.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null) and attr1_id={3} and attr2_id={4} and attr3_id={5}",
                            agentDefStock.ToString(), row["item_id"].ToString(), row["batchNo"].ToString() == "" ? "" : row["batchNo"].ToString().Replace("'", "''"),
                            !isAgentCancelAttr ? row["attr1_id"].ToString() == "" ? "0" : row["attr1_id"].ToString() : "0",
                            !isAgentCancelAttr ? row["attr2_id"].ToString() == "" ? "0" : row["attr2_id"].ToString() : "0",
                            !isAgentCancelAttr ? row["attr3_id"].ToString() == "" ? "0" : row["attr3_id"].ToString() : "0")).Tables[0];
                        if (table3.Rows.Count == 0)
                        {
                            DataRow dr = table3.NewRow();
                            dr["stock_id"] = agentDefStock;
                            dr["item_id"] = (int)row["item_id"];
                            dr["batchNo"] = row["batchNo"].ToString() == "" ? "" : row["batchNo"].ToString();
                            dr["attr1_id"] = !isAgentCancelAttr ? row["attr1_id"].ToString() == "" ? "0" : row["attr1_id"].ToString() : "0";
                            dr["attr2_id"] = !isAgentCancelAttr ? row["attr2_id"].ToString() == "" ? "0" : row["attr2_id"].ToString() : "0";
                            dr["attr3_id"] = !isAgentCancelAttr ? row["attr3_id"].ToString() == "" ? "0" : row["attr3_id"].ToString() : "0";
                            // The extra -1 mirrors the bill's warehouse movement: the -24 example
                            // above puts +24 into the partner warehouse.
                            dr["qty"] = (double)row["qty"] * avgUnitRate * myKey * -1 * (check ?  1 : -1);
                            dr["amount"] = (double)row["costAmount"] * myKey * -1 * (check ? 1 : -1);
                            table3.Rows.Add(dr);
                        }
                        else
                        {
                            table3.Rows[0]["qty"] = (double)table3.Rows[0]["qty"] + (double)row["qty"] * avgUnitRate * myKey * -1 * (check ? 1 : -1);
                            table3.Rows[0]["amount"] = (double)table3.Rows[0]["amount"] + (double)row["costAmount"] * myKey * -1 * (check ? 1 : -1);
                        }
                        if ((double)table3.Rows[0]["qty"] < 0 && !undownStock)
                        {
                            errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}", row["item_id"].ToString(),
                                row["item_name"] == DBNull.Value ? string.Empty : row["item_name"].ToString(),
                                (double)table3.Rows[0]["qty"]);
                            errorMessage.AppendLine();
                        }
                        else
                        {
                            // recordor2 is the same recordset used for the bill's warehouse, so
                            // this Save writes whatever it holds.
                            recordor2.Save();
                        }
                    }

                    #endregion

                }
                if (string.IsNullOrEmpty(errorMessage.ToString()))
                {
                    // The transaction is committed only when no entry produced a shortage.
                    scope.Complete();
                }
                else
                {
                    errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败." + Environment.NewLine + Environment.NewLine, 1);
                    // Throwing inside the using disposes the scope uncompleted, undoing the
                    // source-bill and inventory saves already made for other entries.
                    throw new Exception(errorMessage.ToString());
                }
            }
        }
    }
}
