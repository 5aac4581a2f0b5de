/*
 * Writes allocated costs back to the source bills when a cost-allocation bill is checked, and
 * zeroes them when it is unchecked. DoOperate reads the bill's entry rows and finds each entry's
 * source bill through the ICTransactionType row named by sourceTranType. It then updates the
 * matching source entry's cost fields and allocation flag. Everything runs in one ReadCommitted
 * scope that commits only if the inherited errorMessage is empty.
 */
using System;
using System.Data;
using System.Transactions;

namespace Framework.Service
{
    class FyftdStatusParser : StatusParserBase
    {
        //费用分摊单状态改变后的处理
        public override void Operate()
        {
            // Other transitions, such as CK to CO, do nothing.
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
            // The bill type, trimmed and upper-cased, selects the entry table. When
            // GetSpecBillSqlTableName reports no match, the method returns without touching
            // anything.
            string billType = datarow["type"].ToString().Trim().ToUpper();
            string dataSetName = string.Empty; //单据的表头数据集名字
            string dataTableName = String.Empty; //单据的分录表名
            try
            {
                //通过类型名获取sql表名
                bool rs = GetSpecBillSqlTableName(billType, ref dataSetName, ref dataTableName);
                if (!rs)
                {
                    return;
                }

                System.Transactions.TransactionOptions options = new System.Transactions.TransactionOptions();
                options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                options.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (var ts = new System.Transactions.TransactionScope(TransactionScopeOption.Required, options))
                {

                    DataSet dsPyin = null;

                    DataTable dt = null;

                    // Loads only the entry rows of this bill, joined with item for its name and
                    // number; the bill id is the header row's int "id".
                    String sql = " SELECT t.*,t1.[name] AS item_name,t1.[number] AS item_number FROM " + dataTableName + " t " + Environment.NewLine;
                    sql += " LEFT JOIN item t1 ON(t1.id = t.item_id) WHERE t.[parent_id] = " + (int)datarow["id"];         //条件：整单记录

                    dsPyin = Framework.ActiveRecord.ActiveRecordset.ExecuteDataSet(sql);

                    dt = dsPyin.Tables[0];


                    foreach (DataRow dr in dt.Rows)
                    {
                        // Entries without a source bill are skipped.
                        if (dr["sourceInterID"] != System.DBNull.Value)
                        {
                            String DatasetNameSrc = String.Empty;
                            String TableOrderNameSrc = String.Empty;
                            String TableEntryNameSrc = String.Empty;//必须要有单据细节的名称。所有细节数据在单据级别。将单据的细节指向这个细节

                            Framework.ActiveRecord.ActiveRecordset rs1 = new Framework.ActiveRecord.ActiveRecordset("ICTransactionType");
                            if (rs1 != null)
                            {
                                // ICTransactionType maps a bill type id to the source bill's
                                // dataset, head table and entry table names. If no row matches,
                                // the names stay empty.
                                DataTable dtICTranType = rs1.Find(String.Format("[id]={0}", Convert.ToInt32(dr["sourceTranType"]))).Tables[0];
                                if (dtICTranType.Rows.Count > 0)
                                {
                                    DatasetNameSrc = dtICTranType.Rows[0]["datasetName"].ToString();
                                    TableOrderNameSrc = dtICTranType.Rows[0]["headTable"].ToString();
                                    TableEntryNameSrc = dtICTranType.Rows[0]["entryTable"].ToString();
                                }
                            }

                            var rs2 = new Framework.ActiveRecord.ActiveRecordset(DatasetNameSrc);
                            DataSet ds1 = rs2.Find(Convert.ToInt32(dr["sourceInterID"]));
                            // cmp is 1 on check and 0 on uncheck, so unchecking clears the costs
                            // rather than reversing them. For example, with productUnitCost 2.5,
                            // auxCoefficient 12 and productCost 250, a check writes costPrice 2.5,
                            // costAuxPrice 30, costAmount 250 and fydSelbillFlag 1, and an uncheck
                            // writes 0 to all four.
                            Int32 cmp = check ? 1 : 0 ;
                            // Only the source entry whose entryID equals this row's sourceEntryID
                            // is changed; the other entries of the source bill keep their values.
                            foreach (DataRow dr1 in ds1.Tables[TableEntryNameSrc].Rows)  //MoentryTable
                            {
                                //核算单子信息sourceEntryID赋给子表MOTransactionEntry的entryID
                                if ((int)dr1["entryID"] == Convert.ToInt32(dr["sourceEntryID"]))
                                {
                                    //传回核算源成本，更新核算总成本
                                    dr1["costPrice"] = Convert.ToDouble(dr["productUnitCost"] ) * cmp;  //核算单内分录[单位成本]
                                    dr1["costAuxPrice"] = Convert.ToDouble(dr1["auxCoefficient"]) * Convert.ToDouble(dr["productUnitCost"]) * cmp; //核算单内分录[辅助计量单价]
                                    dr1["costAmount"] = Convert.ToDouble(dr["productCost"] ) * cmp;         //核算单内分录[总成本]
                                    //费用分摊单分录[分摊生成标志]
                                    dr1["fydSelbillFlag"] = cmp;   //生成了核算单核算成本，这是已分摊标志
                                }
                            }
                            // The whole source bill is saved, inside this scope, once for each
                            // entry row that points at it.
                            rs2.Save();       //保存源单据

                        }
                    }

                    // errorMessage is inherited and is not appended to in this method. Any text
                    // already in it blocks the commit and is thrown instead.
                    if (String.IsNullOrEmpty(this.errorMessage.ToString()))
                    {
                        ts.Complete();  //所有语句执行完成
                    }
                    else
                    {
                        throw new System.Exception(this.errorMessage.ToString());
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Rethrows with the message only, so the original exception type and stack are not
                // kept.
                throw new Exception(ex.Message); //不应该截住异常
            }
        }
    }
}
