/*
 * Blocks a period step while any stock bill dated before the period start still has status 'OP'.
 * Do and Undo run the same check, and a matching bill surfaces as an exception that stops the run.
 */
using System;

namespace IxmeTor.ClosePeriod.Actions
{
    public class CheckStatusAction : ActionBase
    {
        public CheckStatusAction()
        {
            this.title = "检查单据的审核状态";
            this.id = "CheckStatusCommand";
        }

        public override void Do(Framework.Kernel.Properties properties)
        {
            base.Do(properties);
            System.Diagnostics.Trace.WriteLine("Start to Check the bill status...");

            CheckBillStatus(properties.Get("periodStartOn").ToString());

            System.Diagnostics.Trace.WriteLine("Check the Bill Completed!");
        }

        /// <summary>
        /// 检查当前的单据状态,要求是全部已经审核
        /// </summary>
        private void CheckBillStatus(string startOn)
        {
            // The start date goes in as a quoted literal, so single quotes are doubled. For
            // example, 2020-01-01 gives bill_on < '2020-01-01', which matches bills strictly
            // before that moment.
            string condition = string.Format(" status='OP' and bill_on < '{0}'", startOn.Replace("'", "''"));
            Framework.ActiveRecord.ActiveRecordset ars = new Framework.ActiveRecord.ActiveRecordset("ICStockBill");
            System.Data.DataTable table = ars.Find(condition).Tables[0];
            if ((!table.Equals(null)) && (table.Rows.Count > 0))
            {
                throw new Exception ("还存在未审核的出入库单据，请先进行单据审核！");
            }
        }

        public override void Undo(Framework.Kernel.Properties properties)
        {
            base.Undo(properties);
            System.Diagnostics.Trace.WriteLine("Start to Check the bill status...");

            CheckBillStatus(properties.Get("periodStartOn").ToString());

            System.Diagnostics.Trace.WriteLine("Check the Bill Completed!");
        }
    }
}
