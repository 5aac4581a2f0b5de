/*
 * Closes and reopens a period's inventory balances. Do merges the stored procedure's per-stock,
 * per-item and per-batch movements into the current period's inventoryBal rows. It then recomputes
 * closing and year-to-date figures and writes one opening row per balance for the next period, all
 * in one transaction. Undo deletes the current period's rows and zeroes the previous period's
 * movement and closing columns, also in one transaction. Both read their year, period and date
 * keys from the Properties that ActionService passes in.
 */
using System;
using Framework.Kernel;
using Framework;
using System.Data.SqlClient;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using System.Data;
using System.Transactions;

namespace IxmeTor.CloseFiscalPeriod.Actions
{
    public class CheckOutBillAction : ActionBase
    {
        IRailsService railsService = null;
        /// <summary>
        /// 远程接口
        /// </summary>
        protected IRailsService RailsService
        {
            get
            {
                // The service is resolved from the repository on first read and cached in this
                // field for later reads.
                if (railsService == null)
                {
                    railsService = ServiceRepository.Instance.GetService<IRailsService>();
                }
                return railsService;
            }
        }

        /// <summary>
		/// Initializes a new instance of the CheckOutBillAction class.
		/// </summary>
		public CheckOutBillAction()
		{
            this.title = "期末结帐/反期末结帐";
            // ActionService matches this Id, not the class name, against another step's NextId
            // when chaining.
            this.id = "CheckOutPeriodAction";
		}

        /// <summary>
		/// Performs the period-end closing.
		/// </summary>
		public override void Do(Properties properties)
		{
			base.Do(properties);
            System.Diagnostics.Trace.WriteLine("Start to Check out...", DateTime.Now.ToString());
            CheckOut(properties);
            System.Diagnostics.Trace.WriteLine("Check Out Action Completed!", DateTime.Now.ToString());

		}

        /// <summary>
        /// 重新计算余额、汇总数量、汇总金额
        /// </summary>
        private DataTable PrepareCurrentData(Properties properties)
        {
            // Runs the procedure for the current date range, with quotes doubled; a missing start
            // or end key becomes an empty string instead of throwing. The first result table
            // supplies the FStockID, FItemID, FBatchNo, FUnitID and F-receive/send columns that
            // CheckOut reads.
            string sql = string.Format("exec p_AccountCloseFiscalPeriod '{0}','{1}'",
                (properties.Get("currentStartOn") ?? string.Empty).ToString().Replace("'", "''"),
                (properties.Get("currentEndOn") ?? string.Empty).ToString().Replace("'", "''"));
            ActiveRecordset arst = new ActiveRecordset("inventoryBal");
            return arst.FindBySql(sql).Tables[0];
        }

        /// <summary>
        /// 在这里开始账本的期末结帐
        /// </summary>
        private void CheckOut(Properties properties)
        {
            IConfigService cs = ServiceRepository.Instance.GetService<IConfigService>();

            //建立事务
            TransactionOptions txOption = new TransactionOptions();
            txOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            txOption.Timeout = TransactionManager.DefaultTimeout;

            // Both Save calls run inside this scope, and leaving it through an exception before
            // Complete rolls back the whole close. So no current-period update is kept without its
            // next-period rows.
            using (System.Transactions.TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, txOption))
            {            
                // The current and next period keys must be present and parse as int, or this throws
                // before anything is written (the first period has no previous one).
                int currentYear = int.Parse((properties.Get("currentYear")).ToString());
                int currentPeriod = int.Parse((properties.Get("currentPeriod")).ToString());

                int nextYear = int.Parse((properties.Get("nextYear")).ToString());
                int nextPeriod = int.Parse((properties.Get("nextPeriod")).ToString());

                //1. 用本期账来处理
                ActiveRecordset arsDest = new ActiveRecordset("inventoryBal");
                // Loads the period's existing balance rows; the procedure's movements are merged
                // into this table.
                DataTable destDataTable = 
                    arsDest.Find(string.Format("[year] ='{0}' and [period] ='{1}'", 
                    currentYear, currentPeriod)).Tables[0];
                
                DataTable sourceDataTable = PrepareCurrentData(properties); 

                // batchNo takes a whole predicate instead of a value, because "= null" never
                // matches a null in DataTable.Select. Stock and item IDs go in unquoted and must
                // format as numbers. Example: stock 3, item 17 and no batch gives "stock_id=3 and
                // item_id=17 and batchNo is null and ...", while batch B1 gives "batchNo ='B1'".
                string findString = "stock_id={0} and item_id={1} and batchNo {2} and year={3} and period={4}";
                foreach (DataRow row in sourceDataTable.Rows)
                {
                    DataRow[] rows = destDataTable.Select(string.Format(findString,
                        row["FStockID"],
                        row["FItemID"],
                        row["FBatchNo"] == DBNull.Value ? "is null" : string.Format("='{0}'",row["FBatchNo"]),
                        currentYear,
                        currentPeriod));

                    // Negative movements are clamped to zero, so a received quantity of -4 counts
                    // as 0. Each column must parse as a number: a null value yields an empty
                    // string, double.Parse throws, and the transaction is abandoned.
                    double recvQty = double.Parse(row["FReceiveQty"].ToString()) >= 0 ? double.Parse(row["FReceiveQty"].ToString()) :0;
                    double recvAmt = double.Parse(row["FReceiveAmount"].ToString()) >= 0 ? double.Parse(row["FReceiveAmount"].ToString()) : 0;
                    double sendQty = double.Parse(row["FSendQty"].ToString()) >= 0 ? double.Parse(row["FSendQty"].ToString()) : 0;
                    double sendAmt = double.Parse(row["FSendAmount"].ToString()) >= 0 ? double.Parse(row["FSendAmount"].ToString()) : 0;
                    // Only the first match is updated; any further row with the same key keeps its
                    // values.
                    if (rows != null && rows.Length > 0)
                    {
                        // The casts need these columns to hold doubles; a null stored total counts
                        // as 0 before the movement is added.
                        rows[0]["receiveQty"] = (rows[0]["receiveQty"] == DBNull.Value ? 0 : (double)rows[0]["receiveQty"]) + recvQty;
                        rows[0]["receiveAmount"] = (rows[0]["receiveAmount"] == DBNull.Value ? 0 : (double)rows[0]["receiveAmount"]) + recvAmt;
                        rows[0]["sendQty"] = (rows[0]["sendQty"] == DBNull.Value ? 0 : (double)rows[0]["sendQty"]) + sendQty;
                        rows[0]["sendAmount"] = (rows[0]["sendAmount"] == DBNull.Value ? 0 : (double)rows[0]["sendAmount"]) + sendAmt;
                        // Closing figures are zeroed here only because the balance loop below
                        // recomputes them for every row.
                        rows[0]["endQty"] = 0;
                        rows[0]["endAmount"] = 0;
                    }
                    else
                    {
                        // A key that has movements but no balance row yet starts from zero opening
                        // and zero opening-year values.
                        DataRow newRow = destDataTable.NewRow();
                        newRow["year"] = currentYear;
                        newRow["period"] = currentPeriod;
                        newRow["stock_id"] = row["FStockID"];
                        newRow["item_id"] = row["FItemID"];
                        newRow["batchno"] = row["FBatchNo"];
                        newRow["unit_id"] = row["FUnitID"];
                        newRow["begQty"] = 0;
                        newRow["begBal"] = 0;
                        newRow["receiveQty"] = recvQty;
                        newRow["receiveAmount"] = recvAmt;
                        newRow["sendQty"] = sendQty;
                        newRow["sendAmount"] = sendAmt;
                        newRow["endQty"] = 0;
                        newRow["endAmount"] = 0;
                        newRow["begYearReceiveQty"] = 0;
                        newRow["begYearReceiveAmount"] = 0;
                        newRow["begYearSendQty"] = 0;
                        newRow["begYearSendAmount"] = 0;
                        destDataTable.Rows.Add(newRow);
                    }
                }

                //成立余额
                foreach (DataRow row in destDataTable.Rows)
                {
                    // Example: begQty 10, receiveQty 5 and sendQty 3 give endQty 12; endAmount
                    // follows the same pattern starting from begBal.
                    row["endQty"] = (row["begQty"] == DBNull.Value ? 0 : (double)row["begQty"])
                        + (row["receiveQty"] == DBNull.Value ? 0 : (double)row["receiveQty"])
                        - (row["sendQty"] == DBNull.Value ? 0 : (double)row["sendQty"]);

                    row["endAmount"] = (row["begBal"] == DBNull.Value ? 0 : (double)row["begBal"])
                        + (row["receiveAmount"] == DBNull.Value ? 0 : (double)row["receiveAmount"])
                        - (row["sendAmount"] == DBNull.Value ? 0 : (double)row["sendAmount"]);

                    // Year-to-date totals are the opening-year values plus this period's movement;
                    // for example, 40 received earlier in the year plus 5 now gives 45.
                    row["yearReceiveQty"] = (row["begYearReceiveQty"] == DBNull.Value ? 0 : (double)row["begYearReceiveQty"]) + (row["receiveQty"] == DBNull.Value ? 0 : (double)row["receiveQty"]);
                    row["yearReceiveAmount"] = (row["begYearReceiveAmount"] == DBNull.Value ? 0 : (double)row["begYearReceiveAmount"]) + (row["receiveAmount"] == DBNull.Value ? 0 : (double)row["receiveAmount"]);
                    row["yearSendQty"] = (row["begYearSendQty"] == DBNull.Value ? 0 : (double)row["begYearSendQty"]) + (row["sendQty"] == DBNull.Value ? 0 : (double)row["sendQty"]);
                    row["yearSendAmount"] = (row["begYearSendAmount"] == DBNull.Value ? 0 : (double)row["begYearSendAmount"]) + (row["sendAmount"] == DBNull.Value ? 0 : (double)row["sendAmount"]);
                }

                //提交更新
                arsDest.Save();

                //2.插入一条期初余额，暂时为零
                // A record set of its own: Find refills the one it is called on, which would empty
                // destDataTable.
                ActiveRecordset arsNext = new ActiveRecordset("inventoryBal");
                // The filter matches nothing, which yields an empty table that still has the
                // inventoryBal columns and is ready for new rows.
                DataTable nextDataTable = arsNext.Find("[year] =-1").Tables[0];      //取零行数据

                // Every current row, even one with all-zero balances, produces exactly one
                // next-period row.
                foreach (DataRow row in destDataTable.Rows)
                {
                    DataRow newRow = nextDataTable.NewRow();
                    newRow["year"] = nextYear;
                    newRow["period"] = nextPeriod;
                    newRow["stock_id"] = row["stock_id"];
                    newRow["item_id"] = row["item_id"];
                    newRow["batchno"] = row["batchno"];
                    newRow["unit_id"] = row["unit_id"];
                    newRow["begYearReceiveQty"] = (row["begYearReceiveQty"] == DBNull.Value ? 0 : Convert.ToDouble(row["begYearReceiveQty"])) + (row["receiveQty"] == DBNull.Value ? 0 : Convert.ToDouble(row["receiveQty"]));
                    newRow["begYearReceiveAmount"] = (row["begYearReceiveAmount"] == DBNull.Value ? 0 : Convert.ToDouble(row["begYearReceiveAmount"])) + (row["receiveAmount"] == DBNull.Value ? 0 : Convert.ToDouble(row["receiveAmount"]));
                    newRow["begYearSendQty"] = (row["begYearSendQty"] == DBNull.Value ? 0 : Convert.ToDouble(row["begYearSendQty"])) + (row["sendQty"] == DBNull.Value ? 0 : Convert.ToDouble(row["sendQty"]));
                    newRow["begYearSendAmount"] = (row["begYearSendAmount"] == DBNull.Value ? 0 : Convert.ToDouble(row["begYearSendAmount"])) + (row["sendAmount"] == DBNull.Value ? 0 : Convert.ToDouble(row["sendAmount"]));
                    // Closing quantity and amount become the next period's opening values, and all
                    // movement, year-to-date and closing columns start at zero.
                    newRow["begQty"] = row["endQty"];
                    newRow["begBal"] = row["endAmount"];
                    newRow["receiveQty"] = 0;
                    newRow["receiveAmount"] = 0;
                    newRow["sendQty"] = 0;
                    newRow["sendAmount"] = 0;
                    newRow["yearReceiveQty"] = 0;
                    newRow["yearReceiveAmount"] = 0;
                    newRow["yearSendQty"] = 0;
                    newRow["yearSendAmount"] = 0;
                    newRow["endQty"] = 0;
                    newRow["endAmount"] = 0;

                    nextDataTable.Rows.Add(newRow);
                }

                //提交更新
                arsNext.Save();

                // Marks the transaction to commit when the scope is disposed, so both saves
                // persist together.
                scope.Complete();
            }
        }

        /// <summary>
		/// Reverses the period-end closing.
		/// </summary>
		public override void Undo(Properties properties)
		{
			base.Undo(properties);
            System.Diagnostics.Trace.WriteLine("Start to Uncheck out...", DateTime.Now.ToString());
            UnCheckOut(properties);
            System.Diagnostics.Trace.WriteLine("UnCheck Out Action Completed!", DateTime.Now.ToString());

		}

        /// <summary>
        /// Removes the current period's rows entirely. It then clears the derived columns of the
        /// previous period, keeping that period's opening balances and opening-year totals.
        /// </summary>
        private void UnCheckOut(Properties properties)
        {
            //建立事务
            TransactionOptions txOption = new TransactionOptions();
            txOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            txOption.Timeout = TransactionManager.DefaultTimeout;

            using (System.Transactions.TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, txOption))
            { 
                //删除当前账
                ActiveRecordset rs = new ActiveRecordset("inventoryBal");

                // Year and period are compared here as quoted text with quotes doubled, not as the
                // unquoted ints CheckOut uses.
                DataTable currentDataTable = 
                    rs.Find(string.Format("[year]='{0}' and [period]='{1}'", 
                    ((properties.Get("currentYear")).ToString()).Replace("'", "''"), 
                    (properties.Get("currentPeriod")).ToString().Replace("'", "''"))).Tables[0];

                foreach (DataRow rowCurrent in currentDataTable.Rows)
                {
                    // Delete only marks each row; the Save below removes the rows from the
                    // database.
                    rowCurrent.Delete();
                }
                rs.Save();

                // rs can be reused because the deletions are already saved; this Find replaces the
                // table it held.
                DataTable previousDataTable =
                    rs.Find(string.Format("[year]='{0}' and [period]='{1}'",
                    (properties.Get("previousYear").ToString()).Replace("'", "''"),
                    (properties.Get("previousPeriod")).ToString().Replace("'", "''"))).Tables[0];

                //清楚本期属性
                foreach (DataRow row in previousDataTable.Rows)
                {
                    // Movement and closing figures return to zero and are not recomputed, so the
                    // previous period holds only opening values until it is closed again.
                    row["receiveQty"] = 0;
                    row["receiveAmount"] = 0;
                    row["sendQty"] = 0;
                    row["sendAmount"] = 0;
                    row["endQty"] = 0;
                    row["endAmount"] = 0;
                    row["yearReceiveQty"] = 0;
                    row["yearReceiveAmount"] = 0;
                    row["yearSendQty"] = 0;
                    row["yearSendAmount"] = 0;
                }

                rs.Save();
                scope.Complete();
            }
        }

     
    }
}
