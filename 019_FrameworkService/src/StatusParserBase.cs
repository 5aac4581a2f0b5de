/*
 * Holds one bill's status change and applies its effect on source documents and warehouse
 * inventory. A caller first calls Changeable, which stores the bill row and both statuses and
 * clears errorMessage, then Operate or OperateBill, which call DoOperate with a direction.
 * DoOperate finds the bill's entry table through ICTransactionType and its inventory direction
 * through the VLBillType value list. Then, in one transaction, it updates committed quantities on
 * source entries and the matching inventory rows. It throws, rolling everything back, when stock
 * would go negative while that is disallowed. Subclasses reuse the shared state fields and the
 * lazily resolved services.
 */
namespace Framework.Service
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Framework.ActiveRecord;
    using Nii.JSON;
    using Framework;
    using Castle.Windsor;
using Framework.CommunicationContext;
using System.Transactions;

    /// <summary>
    /// The state fields are set only by Changeable, so an instance handles one bill at a time, and
    /// calling Operate first dereferences a null datarow.
    /// </summary>
    internal class StatusParserBase : IStatus
    {
        /// <summary>
        /// 当前操作单据dataRow;
        /// </summary>
        protected DataRow datarow;
        /// <summary>
        /// 当前操作单据的原来状态
        /// </summary>
        protected string oldStatus;
        /// <summary>
        /// 当前操作单据的新状态
        /// </summary>
        protected string newStatus;
        #region  外部服务
        private IRailsService railsService = null;
        /// <summary>
        /// Resolved from the application's container on first use and cached; the cast throws if
        /// the container is not a WindsorContainer.
        /// </summary>
        protected IRailsService RailsService
        {
            get
            {
                if (this.railsService == null)
                {
                    this.railsService = ((WindsorContainer)DefaultHttpApplication.Container).Resolve<IRailsService>();
                }
                return railsService;
            }
        }

        private IConfigService configService = null;
        /// <summary>
        /// Resolved and cached the same way as RailsService; DoOperate reads the negative-stock
        /// setting through it.
        /// </summary>
        protected IConfigService ConfigService
        {
            get
            {
                if (this.configService == null)
                {
                    this.configService = ((WindsorContainer)DefaultHttpApplication.Container).Resolve<IConfigService>();
                }
                return configService;
            }
        }
        #endregion

        /// <summary>
        ///错误提示         
        /// </summary>
        protected StringBuilder errorMessage = new StringBuilder();
        /// <summary>
        /// 状态解释器构造函数
        /// </summary>
        public StatusParserBase()
        {
        }

        /// <summary>
        /// 当前单据是否可以由前状态改变到后状态;
        /// </summary>
        /// <param name="datarow">待操作的单据dataRow</param>
        /// <param name="oldStatus">当前操作单据的原来状态</param>
        /// <param name="newStatus">当前操作单据的新状态</param>
        /// <returns>Changeable为bool</returns>
        public virtual bool Changeable(DataRow datarow, string oldStatus, string newStatus)
        {
            // These values are read later by Operate and DoOperate, here and in subclasses.
            this.datarow = datarow;
            this.oldStatus = oldStatus;
            this.newStatus = newStatus;
            // Clearing here keeps shortages from an earlier bill from failing this one.
            this.errorMessage.Remove(0, this.errorMessage.Length);
            if (oldStatus == "CK" && newStatus == "OP")//弃审
            {
                return true;
            }
            // Every status pair is reported as changeable.
            return true;
        }

        /// <summary>
        /// 实施状态变化
        /// </summary>
        public virtual void Operate()
        {
            // Any other status pair does nothing.
            if (this.oldStatus == "OP" && this.newStatus == "CK")//审核
            {
                this.DoOperate(true, 1);
            }
            else if (this.oldStatus == "CK" && this.newStatus == "OP")//弃审
            {
                this.DoOperate(false, -1);
            }
        }
        /// <summary>
        /// 更新单据(审核或弃审)操作对:库存,转移单的影响
        /// </summary>
        /// <param name="bIsCheck">是否审核</param>
        public virtual void OperateBill(bool bIsCheck)
        {
            // Unlike Operate, this applies the change without looking at the stored statuses.
            if (bIsCheck)
            {
                this.DoOperate(true, 1);
            }
            else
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
            // Trimmed and upper-cased before both lookups, so case and padding in the bill's type
            // do not matter.
            string type = datarow["type"].ToString().Trim().ToUpper();
            string headTable = string.Empty;
            string entryTable = string.Empty;
            double avgCost = 0;//成本单价
            int Operate = 0;//操作类型
            // Any failure inside, including the shortage exception, is rethrown as a plain
            // Exception carrying only the original message.
            try
            {
                // A type with no ICTransactionType row returns quietly: no transaction is opened
                // and nothing changes.
                if (!this.GetSpecBillSqlTableName(type, ref headTable, ref entryTable))
                {
                    return;
                }
                // 1 receives into DCStock_id, -1 issues from SCStock_id, 2 is a transfer out of
                // SCStock_id and into the header's DCStock_id, and 0 leaves inventory alone.
                Operate = this.GetBillInventoryOptType(type);
                TransactionOptions opt;
                opt = new TransactionOptions();
                opt.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                opt.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, opt))
                {
                    // Throws unless the setting reads as true or false; true lets stock go
                    // negative.
                    bool undownStock = bool.Parse(this.ConfigService.Get("Stock.UndownStock"));
                    DataSet sourceDs = null;
                    DataTable temp = null;

                    #region 查询结果
                    string comm = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM "
                        + entryTable + " t " + Environment.NewLine;
                    // Entry rows come from the table named in ICTransactionType; the left join
                    // keeps entries without an item row, leaving name and number null.
                    comm += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)this.datarow["id"];
                    sourceDs = ActiveRecordset.ExecuteDataSet(comm);
                    temp = sourceDs.Tables[0];
                    #endregion
                    // A set rubric flag flips every quantity and amount change below, so approving
                    // such a bill has the effect an unapproval would otherwise have.
                    int sign = (bool)this.datarow["rubric"] ? -1 : 1;
                    foreach (DataRow r in temp.Rows)
                    {
                        #region 初始化
                        double secCoe = Convert.ToDouble(r["secCoefficient"]);
                        #endregion
                        //更新源单
                        if (r["sourceInterID"] != DBNull.Value)
                        {
                            // If the source transaction type is not found, these stay empty and
                            // the source lookup below runs with empty names.
                            string strDataSet = string.Empty;
                            string strhead = string.Empty;
                            string strentry = string.Empty;
                            //获取单据类型名称
                            ActiveRecordor ICTransactionType = new ActiveRecordset("ICTransactionType");
                            if (ICTransactionType != null)
                            {
                                DataTable temptable = ICTransactionType.Find(string.Format("[id]={0}", Convert.ToInt32(r["sourceTranType"]))).Tables[0];
                                if (temptable.Rows.Count > 0)
                                {
                                    strDataSet = temptable.Rows[0]["datasetName"].ToString();
                                    strhead = temptable.Rows[0]["headTable"].ToString();
                                    strentry = temptable.Rows[0]["entryTable"].ToString();
                                }
                            }
                            ActiveRecordor record1 = new ActiveRecordset(strDataSet);//源单
                            DataSet ds1 = record1.Find(Convert.ToInt32(r["sourceInterID"]));
                            bool allClosed = true;
                            foreach (DataRow r1 in ds1.Tables[strentry].Rows)
                            {
                                // sourceEntryID picks the one source entry this line draws on.
                                if ((int)r1["entryID"] == Convert.ToInt32(r["sourceEntryID"]))//源单分录内码相同
                                {
                                    // Committed quantities move by dc × quantity × sign; approving
                                    // 4 against auxCommitQty 6 gives 10.
                                    r1["commitQty"] = (double)r1["commitQty"] + dc * Convert.ToDouble(r["qty"]) * sign;
                                    r1["auxCommitQty"] = (double)r1["auxCommitQty"] + dc * Convert.ToDouble(r["auxQty"]) * sign;
                                    r1["secCommitQty"] = (double)r1["secCommitQty"] + dc * Convert.ToDouble(r["secQty"]) * sign;
                                    // Closing is judged on auxiliary quantity only: with auxQty
                                    // 10, the 10 above closes the entry.
                                    r1["mrpClosed"] = (double)r1["auxCommitQty"] >= (double)r1["auxQty"] ? 1 : 0;
                                }
                                // allClosed covers every entry of the source bill.
                                allClosed = allClosed && (bool)r1["mrpClosed"];
                            }
                            ds1.Tables[strhead].Rows[0]["status"] = allClosed ? "CO" : "CK";
                            // children records whether the source bill now has a downstream bill:
                            // 1 on approval, 0 on unapproval.
                            ds1.Tables[strhead].Rows[0]["children"] = check ? 1 : 0;//设置有下游单据
                            record1.Save();
                        }
                        if (Operate != 0)//是否需要更新库存
                        {
                            ActiveRecordor stockORecord = new ActiveRecordset("inventory");
                            ActiveRecordor itemORecord = new ActiveRecordset("item");
                            int stockid = 0;//动作为：单据变动数量现库存，lesser = current - 变动数量
                            // Any other code leaves stockid at 0.
                            switch (Operate)
                            {
                                case 1://直接拿当前仓库 其他 收货,销售退货,其他收货
                                    stockid = Convert.ToInt32(r["DCStock_id"].ToString());
                                    break;
                                case -1://其他入库,发货,销售出库
                                    stockid = Convert.ToInt32(r["SCStock_id"].ToString());
                                    break;
                                case 2://调拨，入库为SC,出为DC
                                    stockid = Convert.ToInt32(r["SCStock_id"].ToString());
                                    break;
                            }
                            // Matches on warehouse, item and batch, where a null batch also
                            // matches; attributes are not part of the key here.
                            DataTable stockDt = stockORecord.Find(string.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                                stockid, r["item_id"].ToString(),
                                r["batchNo"].ToString() == "" ? "" : r["batchNo"].ToString().Replace("'", "''"))).Tables[0];
                            DataTable itemDt = itemORecord.Find(string.Format("id={0}", r["item_id"].ToString())).Tables[0];

                            if (stockDt.Rows.Count == 0)
                            {
                                DataRow itemRow = stockDt.NewRow();
                                itemRow["stock_id"] = stockid;
                                itemRow["item_id"] = Convert.ToInt32(r["item_id"]);
                                itemRow["batchNo"] = r["batchNo"].ToString() == "" ? "" : r["batchNo"].ToString();
                                itemRow["unit_id"] = Convert.ToInt32(r["unit_id"]);
                                // The factor is Operate (with 2 treated as -1), × ±1 for approval,
                                // × sign; issuing qty 5 on approval gives -5, and on a rubric bill
                                // +5.
                                itemRow["qty"] = Convert.ToDouble(r["qty"]) * (Operate == 2 ? -1 : Operate) * (check ? 1 : -1) * sign;//check为true,表示加
                                itemRow["storeUnit_id"] = Convert.ToInt32(r["auxUnit_id"]);
                                itemRow["auxQty"] = Convert.ToDouble(r["auxQty"]) * (Operate == 2 ? -1 : Operate) * (check ? 1 : -1) * sign;
                                itemRow["secUnit_id"] = Convert.ToInt32(r["secUnit_id"]);
                                itemRow["secQty"] = Convert.ToDouble(r["secQty"]) * (Operate == 2 ? -1 : Operate) * (check ? 1 : -1) * sign;
                                itemRow["unitCost"] = Convert.ToDouble(r["auxTaxPrice"]);
                                itemRow["amount"] = Convert.ToDouble(r["allAmount"]) * (Operate == 2 ? -1 : Operate) * (check ? 1 : -1) * sign;

                                stockDt.Rows.Add(itemRow);
                                avgCost = Convert.ToDouble(r["auxTaxPrice"]);
                            }
                            else
                            {
                                double fQty = (double)stockDt.Rows[0]["qty"] + Convert.ToDouble(r["qty"]) * (Operate == 2 ? -1 : Operate) * (check ? 1 : -1) * sign;
                                stockDt.Rows[0]["qty"] = fQty;
                                stockDt.Rows[0]["auxQty"] = (double)stockDt.Rows[0]["auxQty"] + Convert.ToDouble(r["auxQty"]) * (Operate == 2 ? -1 : Operate) * (check ? 1 : -1) * sign;
                                stockDt.Rows[0]["secQty"] = (double)stockDt.Rows[0]["secQty"] + Convert.ToDouble(r["secQty"]) * (Operate == 2 ? -1 : Operate) * (check ? 1 : -1) * sign;
                                // For an existing row, amount is recomputed as the new qty × the
                                // stored unitCost, not incremented; qty 8 at unitCost 3 gives 24.
                                stockDt.Rows[0]["amount"] = fQty * (double)stockDt.Rows[0]["unitCost"];
                            }

                            // A shortage is recorded and nothing saved for this row, but the loop
                            // goes on so all short items are reported together.
                            if ((double)stockDt.Rows[0]["qty"] < 0 && !undownStock)
                            {
                                errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}",
                                    r["item_number"].ToString(),
                                    r["item_name"] == DBNull.Value ? string.Empty : r["item_name"].ToString(),
                                    (double)stockDt.Rows[0]["qty"]);
                                errorMessage.AppendLine();
                            }
                            else
                            {
                                stockORecord.Save();
                                itemORecord.Save();
                            }
                            // A transfer also posts the receiving leg, with the opposite sign from
                            // the first leg: approving 5 takes 5 from SCStock_id and adds 5 to
                            // DCStock_id.
                            if (Operate == 2)//调拨单入库为SC,出库为DC,确保单据动作执行两次， 一次为入，一次为出
                            {
                                // The receiving warehouse comes from the bill header rather than
                                // the entry, and batchNo must match exactly, with no null
                                // alternative.
                                DataTable stockDt1 = stockORecord.Find(string.Format("stock_id={0} and item_id={1} and batchNo='{2}'",
                                    datarow["DCStock_id"].ToString(), r["item_id"].ToString(),
                                    r["batchNo"].ToString() == "" ? "" : r["batchNo"].ToString().Replace("'", "''"))).Tables[0];
                                if (stockDt1.Rows.Count == 0)
                                {
                                    DataRow stockDr1 = stockDt1.NewRow();
                                    stockDr1["stock_id"] = (int)this.datarow["DCStock_id"];
                                    stockDr1["item_id"] = Convert.ToInt32(r["item_id"]);
                                    stockDr1["batchNo"] = r["batchNo"].ToString() == "" ? "" : r["batchNo"].ToString();
                                    stockDr1["unit_id"] = Convert.ToInt32(r["unit_id"]);
                                    stockDr1["qty"] = Convert.ToDouble(r["qty"]) * (check ? 1 : -1) * sign;
                                    stockDr1["storeUnit_id"] = Convert.ToInt32(r["auxUnit_id"]);
                                    stockDr1["auxQty"] = Convert.ToDouble(r["auxQty"]) * (check ? 1 : -1) * sign;
                                    stockDr1["secUnit_id"] = Convert.ToInt32(r["secUnit_id"]);
                                    stockDr1["secQty"] = Convert.ToDouble(r["secQty"]) * (check ? 1 : -1) * sign;
                                    // A new receiving row takes its cost from costPrice and
                                    // costAmount, while the first leg uses auxTaxPrice and
                                    // allAmount.
                                    stockDr1["unitCost"] = Convert.ToDouble(r["costPrice"]);
                                    stockDr1["amount"] = Convert.ToDouble(r["costAmount"]) * (check ? 1 : -1) * sign;
                                    stockDt1.Rows.Add(stockDr1);
                                }
                                else
                                {
                                    //调拨单对于数量,库存要作+-处理
                                    stockDt1.Rows[0]["qty"] = (double)stockDt1.Rows[0]["qty"] +
                                        Convert.ToDouble(r["qty"]) * (check ? 1 : -1) * sign;
                                    stockDt1.Rows[0]["auxQty"] = (double)stockDt1.Rows[0]["auxQty"] +
                                        Convert.ToDouble(r["auxQty"]) * (check ? 1 : -1) * sign;
                                    stockDt1.Rows[0]["secQty"] = (double)stockDt1.Rows[0]["secQty"] +
                                        Convert.ToDouble(r["secQty"]) * (check ? 1 : -1) * sign;
                                    // For existing receiving rows, a YPOUT bill adds avgPurAmount
                                    // to the amount; every other type adds allAmount.
                                    if (type == "YPOUT")
                                    {
                                        stockDt1.Rows[0]["amount"] = (double)stockDt1.Rows[0]["amount"] +
                                            Convert.ToDouble(r["avgPurAmount"]) * (check ? 1 : -1) * sign;
                                    }
                                    else
                                    {
                                        stockDt1.Rows[0]["amount"] = (double)stockDt1.Rows[0]["amount"] +
                                            Convert.ToDouble(r["allAmount"]) * (check ? 1 : -1) * sign;
                                    }
                                }
                                if ((double)stockDt1.Rows[0]["qty"] < 0 && !undownStock)
                                {
                                    errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}",
                                        r["item_number"].ToString(),
                                        r["item_name"] == DBNull.Value ? string.Empty : r["item_name"].ToString(),
                                        (double)stockDt1.Rows[0]["qty"]);
                                    errorMessage.AppendLine();
                                }
                                else
                                {
                                    stockORecord.Save();
                                }
                            } //END 调拨更新转入库存 
                        }
                    }//end foreach
                    if (string.IsNullOrEmpty(this.errorMessage.ToString()))
                    {
                        // Commit happens only when no row came up short.
                        scope.Complete();
                    }
                    else
                    {
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败." + Environment.NewLine + Environment.NewLine, 1);
                        // Throwing before Complete disposes the scope uncompleted, undoing every
                        // source and inventory save made so far.
                        throw new Exception(errorMessage.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                //更新操作失败
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取指定单据类型对应的headTable和entryTable名称
        /// </summary>
        /// <param name="billType"></param>
        /// <param name="headTable"></param>
        /// <param name="entryTable"></param>
        /// <returns></returns>
        protected bool GetSpecBillSqlTableName(string billType, ref string headTable, ref string entryTable)
        {
            // Returns false when the bill type has no row; when the lookup throws, both outputs
            // are cleared and only the message is rethrown.
            try
            {
                ActiveRecordor ICTransactionType = new ActiveRecordset("ICTransactionType");
                if (ICTransactionType != null)
                {
                    // Quotes are doubled so the type can sit inside a quoted SQL literal.
                    string value = "'" + billType.Replace("'", "''") + "'";
                    DataTable dt = ICTransactionType.Find(string.Format("[billType]={0}", value)).Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        // With several rows for one type, the first one returned is used.
                        headTable = dt.Rows[0]["headTable"].ToString();
                        entryTable = dt.Rows[0]["entryTable"].ToString();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                headTable = string.Empty;
                entryTable = string.Empty;
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Maps a bill type to its inventory direction through the value list; 0 means no inventory
        /// change.
        /// </summary>
        protected int GetBillInventoryOptType(string sType)
        {
            int iBillInvOptType = 0;
            try
            {
                JSONArray JSbilltype = this.RailsService.Get("valuelist", "VLBillType").optJSONArray("items");
                for (int i = 0; i < JSbilltype.Count; i++)
                {
                    JSONObject temp = (JSONObject)JSbilltype[i];

                    string iMatch = temp.optString("value").Trim();
                    string iSType = sType.Trim();
                    // Both sides are trimmed and compared case-insensitively.
                    if (iMatch.ToUpper() == iSType.ToUpper())
                    {
                        if (temp.has("inventory"))
                        {
                            // The first matching item that carries an inventory key decides; a
                            // match without the key leaves the search going on to later items.
                            iBillInvOptType = temp.optInt("inventory", 0);
                            return iBillInvOptType;
                        }
                        else
                        {
                            iBillInvOptType = 0;
                        }
                    }
                    else
                    {
                        iBillInvOptType = 0;
                    }
                }
                // Without any usable match the result is 0.
                return iBillInvOptType;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Shortage lines collected by the last DoOperate; Changeable clears it.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage.ToString();
            }
        }
    }
}
