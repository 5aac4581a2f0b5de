/*
 * Blocks closing or reopening a fiscal period while stock bills in the affected date range are
 * still unapproved. Do checks the current period's range and Undo checks the previous period's
 * range. Both go through CheckBillStatus, which throws so that the step fails and ActionService
 * stops the run.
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
    public class CheckBillStatusAction : ActionBase
    {
        /// <summary>
		/// Initializes a new instance of the CheckBillStatusAction class.
		/// </summary>
		public CheckBillStatusAction()
		{
             this.title = "检查单据的审核状态";
             this.id = "CheckBillStatusAction";
		}

        /// <summary>
		/// Checks the bill status of the current period.
		/// </summary>
		public override void Do(Properties properties)
		{
			base.Do(properties);
            System.Diagnostics.Trace.WriteLine("Start to Check the bill status...", DateTime.Now.ToString());
            // "currentStartOn" and "currentEndOn" must both be present, because a missing key
            // leaves ToString to be called on null.
            CheckBillStatus(((properties.Get("currentStartOn")).ToString()), (properties.Get("currentEndOn")).ToString());
            System.Diagnostics.Trace.WriteLine("Check Bill Action Completed!", DateTime.Now.ToString());

		}
        /// <summary>
        /// 检查单据审核状态
        /// </summary>
        /// <param name="startOn"></param>
        /// <param name="endOn"></param>
        private void CheckBillStatus(string startOn,string endOn)
        {
            ActiveRecordset billRs = new ActiveRecordset("ICStockBill");
            // Quotes are doubled so the date strings stay inside the filter's literals; between
            // includes both end dates.
            DataTable billTb=billRs.Find(string.Format(" status='OP' and bill_on between '{0}' and '{1}'",startOn.Replace("'", "''"),endOn.Replace("'", "''"))).Tables[0];
            if (!billTb.Equals(null) && billTb.Rows.Count > 0)
            {
                // A single matching bill is enough to raise this; ActionService catches it and
                // shows its message as the step's failure.
                throw new Exception("还存在未审核的出入库单据，请先进行单据审核！");
            }
            
        }
        /// <summary>
		/// Checks the bill status of the previous period.
		/// </summary>
		public override void Undo(Properties properties)
		{
			base.Undo(properties);
            System.Diagnostics.Trace.WriteLine("Start to Uncheck the bill status...", DateTime.Now.ToString());
            // Reopening uses "previousStartOn" and "previousEndOn", so it is refused while bills
            // of the previous period are unapproved.
            CheckBillStatus(((properties.Get("previousStartOn")).ToString()), (properties.Get("previousEndOn")).ToString());
            System.Diagnostics.Trace.WriteLine("Check Bill Action Completed!", DateTime.Now.ToString());
		}

     
    }
}
