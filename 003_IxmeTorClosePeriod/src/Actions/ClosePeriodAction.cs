/*
 * Performs the end-of-initialization close and its reversal. Do reads the start year, start period
 * and period start date from the shared properties and passes all three to the stored procedure
 * p_AccountEndInitialization in one SQL call. Undo calls no procedure. Instead it zeroes the
 * opening quantity and balance of every inventoryBal row for the start year and period, then saves
 * them.
 */
using System;
using Framework;
using Framework.ActiveRecord;
using Framework.Kernel;
using System.Data;
using Framework.ClientComponents;

namespace IxmeTor.ClosePeriod.Actions
{
    /// <summary>
    /// 结束初始化结帐动作
    /// </summary>
    public class ClosePeriodAction : ActionBase
    {
        #region 属性 -- RailsService
        private IRailsService railsService = null;
        /// <summary>
        /// 服务接口对象
        /// </summary>
        protected IRailsService RailsService
        {
            get
            {
                // Resolved from the service repository on first access and cached for later gets.
                if (railsService == null)
                {
                    railsService = ServiceRepository.Instance.GetService<IRailsService>();
                }
                return railsService;
            }
        }
        #endregion

        public ClosePeriodAction()
        {
            this.title = "";
            this.id = "ClosePeriodCommand";
        }

        public override void Do(Properties properties)
        {
            this.title = "结束初始化结帐";
            base.Do(properties);
            System.Diagnostics.Trace.WriteLine("Start to Check out...");

            CheckOut(properties);

            System.Diagnostics.Trace.WriteLine("CheckStatusAction Completed!");
        }

        /// <summary>
        /// 进行结帐处理
        /// </summary>
        /// <param name="properties">参数</param>
        private void CheckOut(Properties properties)
        {
            string periodStartOn = properties.Get("periodStartOn").ToString();
            // Year and period are converted to int before being concatenated, so only digits reach
            // the SQL text; a non-numeric value throws here.
            int startYear = Convert.ToInt32(properties.Get("startYear"));
            int startPeriod = Convert.ToInt32(properties.Get("startPeriod"));

            //简易即时结帐。
            string sql = "EXEC p_AccountEndInitialization " + startYear + "," + startPeriod + ", '" + periodStartOn.Replace("'", "''") + "'";
            int result = ActiveRecordset.ExecuteNonQuery(sql);
        }

        public override void Undo(Properties properties)
        {
            this.title = "反结束初始化";
            base.Undo(properties);

            try
            {
                ActiveRecordset ar = new ActiveRecordset("inventoryBal");
                DataTable table = ar.Find(string.Format("[year]={0} and [period]={1}",
                    Convert.ToInt32(properties.Get("startYear")), Convert.ToInt32(properties.Get("startPeriod")))).Tables[0];
                // Rows are changed in the loaded table and written back together by Save; when no
                // row matches, nothing is modified.
                foreach (DataRow row in table.Rows)
                {
                    row["begQty"] = 0;
                    row["begBal"] = 0;
                }
                ar.Save();
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so the caller's step result shows this text
                // without the original stack trace.
                throw new Exception(ex.Message);
            }
        }

    }
}
