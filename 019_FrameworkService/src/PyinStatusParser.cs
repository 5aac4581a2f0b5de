/*
 * Posts a product inbound bill to stock when it is checked and reverses the posting when it is
 * unchecked. For each entry row, DoOperate marks the source bill's PYFlag. Unless the bill type's
 * inventory style is 0, it also adds the signed quantities to the inventory row for the header's
 * warehouse, the item and the batch, creating that row when none exists. A resulting negative
 * quantity is refused unless the Stock.UndownStock setting is true. Refusals are gathered in
 * errorMessage and make the ReadCommitted scope throw instead of completing.
 */
using System;
using System.Data;
using System.Transactions;

namespace Framework.Service
{
    class PyinStatusParser : StatusParserBase
    {
        //产品入库单状态改变后的处理
        public override void Operate()
        {
            // Transitions other than OP to CK and CK to OP leave stock untouched.
            if (this.oldStatus == "OP" && this.newStatus == "CK")
            {
                //检查通过操作
                //执行审核操作，激活需要执行的sql
                DoOperate(true, 1);
            }
            else if (this.oldStatus == "CK" && this.newStatus == "OP")
            {
                //检查通过取消的操作
                //执行反审核操作，激活需要执行的sql
                DoOperate(false, -1);
            }
        }
        //给单据审核和反审核，单据内部删除操作
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                //检查通过操作
                //执行审核操作，激活需要执行的sql
                DoOperate(true, 1);
            }
            else
            {
                //检查通过取消的操作
                //执行反审核操作，激活需要执行的sql
                DoOperate(false, -1);
            }
        }
        protected void DoOperate(bool check, int dc)
        {
            string billType = datarow["type"].ToString().Trim().ToUpper();
            string dataSetName = string.Empty; //单据的表头数据集名字
            string dataTableName = String.Empty; //单据的分录表名
            Int32 icstyle = 0;
            try
            {
                //通过类型名获取sql表名
                bool rs = GetSpecBillSqlTableName(billType, ref dataSetName, ref dataTableName);
                if (!rs)
                {
                    return;
                }
                //获取类型的值
                icstyle = GetBillInventoryOptType(billType);
                
                System.Transactions.TransactionOptions options = new System.Transactions.TransactionOptions();
                options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                options.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (var ts = new System.Transactions.TransactionScope(TransactionScopeOption.Required, options))
                {
                    // The setting must parse as a boolean, such as "True" or "false"; otherwise
                    // bool.Parse throws and the operation fails before any write.
                    bool isUNDownStock = bool.Parse(ConfigService.Get("Stock.UndownStock"));

                    Framework.ActiveRecord.ActiveRecordset rs0 = new ActiveRecord.ActiveRecordset(dataTableName);
                    // The entry rows are loaded through ActiveRecordset by parent_id, which is the
                    // header's int "id".
                    DataTable dt = rs0.Find(String.Format("[parent_id]={0}",(int)datarow["id"])).Tables[0];

                    //库存记账数量方向：入库为1，出库为-1，销售退货入库为-1，采购退货出库为1。
                    //单据退单用负值标记，单据退单时，退单不允许从销售退货入库单退。操作时在数量前面*-1
                    int RemarkSign = (bool)datarow["rubric"] == true ? - 1 : 1 ;
                    

                    // rubric must be a non-null boolean. A red-letter bill (rubric true) flips
                    // every posted sign through RemarkSign.
                    foreach (DataRow dr in dt.Rows)
                    {
                        var valibateQty = ((double)dr["secCoefficient"]);
                        //如果此单据存在源，回写源单据的入仓标志
                        if (dr["sourceInterID"] != System.DBNull.Value)
                        {
                            String DatasetNameSrc =String.Empty;
                            String TableOrderNameSrc =String.Empty;
                            String TableEntryNameSrc =String.Empty ;//必须要有单据细节的名称。所有细节数据在单据级别。将单据的细节指向这个细节

                            Framework.ActiveRecord.ActiveRecordset rs1 = new Framework.ActiveRecord.ActiveRecordset("ICTransactionType");
                            if (rs1 != null)
                            {
                                DataTable dtICTranType = rs1.Find(String.Format("[id]={0}", (int)dr["sourceTranType"])).Tables[0];
                                if (dtICTranType.Rows.Count > 0)
                                {
                                    DatasetNameSrc = dtICTranType.Rows[0]["datasetName"].ToString();
                                    TableOrderNameSrc = dtICTranType.Rows[0]["headTable"].ToString();
                                    TableEntryNameSrc = dtICTranType.Rows[0]["entryTable"].ToString();
                                }
                            }

                            //修改源头值
                            var rs2 = new Framework.ActiveRecord.ActiveRecordset(DatasetNameSrc);
                            var ds1 = rs2.Find((int)dr["sourceInterID"] );

                             // PYFlag on the source head row is 1 after a check and 0 after an
                             // uncheck. The source bill type is resolved through
                             // ICTransactionType, as named by sourceTranType.
                             ds1.Tables[TableOrderNameSrc].Rows[0]["PYFlag"] = check ? 1 : 0;    //已经入仓标志，传回核算单据
                             rs2.Save();  //必须要有保存机制
                        }
                        //库存操作：查出子单据对应的库存单据序列 出入库类型为 单据号，单据日期，单据类型+库存类型，库存内部类型使用物料，计量单位
                        //判断那些是 数量入库，哪些是金额入库，根据类型来判定，然后定义一个函数，处理来往单据的问题。
                        if (icstyle != 0)
                        {

                            // This block runs only when icstyle from GetBillInventoryOptType is
                            // non-zero. A value of 2 is applied as a direction of -1, and any
                            // other value is used as the multiplier itself.
                            Framework.ActiveRecord.ActiveRecordset rs5 = new ActiveRecord.ActiveRecordset("inventory");
                            // Matches the warehouse from the header's DCStock_id, the item, and
                            // either the entry's batch or a null batch. A null batch reads as an
                            // empty string, and apostrophes are doubled so the batch fits the SQL
                            // literal.
                            var dtinventory = rs5.Find(String.Format("stock_id={0} and item_id={1} and (batchNo='{2}' or batchNo is null)",
                                datarow["DCStock_id"].ToString(), dr["item_id"].ToString(), dr["batchNo"].ToString()==""?"":dr["batchNo"].ToString().Replace("'", "''")  )).Tables[0];  //查询库存的批次记录
                            if (dtinventory.Rows.Count == 0)
                            {
                                DataRow drNew = dtinventory.NewRow();
                                drNew["stock_id"] = (int)datarow["DCStock_id"];                //仓库编码
                                drNew["item_id"] = (int)dr["item_id"];                      //货物编码
                                drNew["batchNo"] = dr["batchNo"].ToString() ==""? "" : dr["batchNo"].ToString(); //批次
                                drNew["unit_id"] = (int)dr["unit_id"];                      //计量单位
                                // Sign = (icstyle 2 gives -1, else icstyle) × (check 1, uncheck
                                // -1) × RemarkSign. For example, qty 10 with icstyle 1, checked,
                                // rubric false gives 10; the same bill unchecked gives -10; a
                                // rubric bill checked gives -10.
                                drNew["qty"] = (Double)dr["qty"] * (icstyle == 2 ? -1 : icstyle) * (check ? 1 : -1) * RemarkSign;           //基本数量 * 库存记账数量方向
                                drNew["storeUnit_id"] = (int)dr["auxUnit_id"];      //库存单位
                                drNew["auxQty"] = (Double)dr["auxQty"] * (icstyle == 2 ? -1 : icstyle) * (check ? 1 : -1) * RemarkSign;    //库存数量=单位系数*单位基本数量* 库存记账数量方向
                                drNew["secUnit_id"] = (int)dr["secUnit_id"];      //辅助计量单位
                                drNew["secQty"] = (Double)dr["secQty"] * (icstyle == 2 ? -1 : icstyle) * (check ? 1 : -1) * RemarkSign;    //库存数量=单位系数*单位基本数量* 库存记账数量方向
                                // Only a newly created row takes the entry's costPrice as its unit
                                // cost.
                                drNew["unitCost"] =  (Double)dr["costPrice"];         //单位成本
                                drNew["amount"] = (Double)dr["costAmount"] * (icstyle == 2 ? -1 : icstyle) * (check ? 1 : -1) * RemarkSign;  //金额
                                dtinventory.Rows.Add(drNew);
                            }
                            else  //计算方向(+运入、-运出)+(+库存增、-库存减)
                            {
                                //--更新数据库
                                Double newqty = (Double)dtinventory.Rows[0]["qty"] + (Convert.ToDouble(dr["qty"]) * (icstyle == 2 ? -1 : icstyle) * (check ? 1 : -1) * RemarkSign);   //基本数量 * 库存记账数量方向   ;
                                // The existing row's quantities are adjusted by the signed entry
                                // quantities, but amount is recomputed as the new qty times the
                                // stored unitCost. For example, stock 5 at unitCost 3 plus 10
                                // gives qty 15 and amount 45.
                                dtinventory.Rows[0]["qty"] =  newqty;   //基本数量
                                dtinventory.Rows[0]["auxQty"] = (Double)dtinventory.Rows[0]["auxQty"] + (Double)dr["auxQty"] * (icstyle == 2 ? -1 : icstyle) * (check ? 1 : -1) * RemarkSign; //库存数量
                                dtinventory.Rows[0]["secQty"] = (Double)dtinventory.Rows[0]["secQty"] + (Double)dr["secQty"] * (icstyle == 2 ? -1 : icstyle) * (check ? 1 : -1) * RemarkSign; //辅助数量
                                dtinventory.Rows[0]["amount"] = newqty * Convert.ToDouble(dtinventory.Rows[0]["unitCost"]); //新的数量乘以以前的成本
                            }
                            //判断
                            if ((double)dtinventory.Rows[0]["qty"] < 0 && !isUNDownStock)
                            {
                                // Rows[0] is either the matched row or the row just added. A
                                // negative result, while negative stock is disallowed, records the
                                // item and skips the save; the loop continues so every shortage is
                                // listed.
                                errorMessage.AppendFormat("物料：{0}:{1},  数量：{2}",
                                    dr["item_id"].ToString(),
                                    dr["item_name"] == System.DBNull.Value ? string.Empty : dr["item_name"].ToString(),
                                    (double)dtinventory.Rows[0]["qty"]);
                                errorMessage.AppendLine();
                                continue;
                            }
                            // Each inventory change is saved per entry, before the later entries
                            // are checked.
                            rs5.Save();  //保存库存记录到数据库
                        }
                    }

                    if (String.IsNullOrEmpty(this.errorMessage.ToString()))
                    {
                        ts.Complete();  //所有语句执行完成
                    }
                    else
                    {
                        // The refusal header is inserted once at the front, above the listed
                        // shortages.
                        errorMessage.Insert(0, "系统设置为不允许负库存,审核/反审核失败.\r\n\r\n", 1);
                        throw new System.Exception(this.errorMessage.ToString());
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Rethrows with the message only, so the shortage list reaches Save's "error"
                // property as text.
                throw new Exception(ex.Message); //不应该截住异常
            }
        }
    }
}
