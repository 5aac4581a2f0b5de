/*
 * Opens the fiscal period close wizard after loading everything it needs into one Properties bag.
 * GetConfigs copies the start and current period settings and two auto-entry flags from the config
 * service. It then looks up the current period's dates, finds the nearest later and earlier
 * periods and the earlier one's dates, and stores empty strings where nothing is found. The bag is
 * handed to a modal WizardDialog whose panels come from the /Framework/Wizards/CloseFiscalPeriod
 * path, and the panels and SetConfigAction read the same keys. Any exception is logged by its
 * message only.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

using Framework;
using Framework.Base.Gui;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.Kernel;

namespace IxmeTor.CloseFiscalPeriod.Commands {
	/// <summary>
    /// 期末结帐向导初始化类.
    /// </summary>
	public class LoadInitCommand:AbstractCommand {
        /// <summary>
        /// 函数主入口.
        /// </summary>
        public override void Run() {
			// A failure anywhere in the lookups or the dialog ends here, with only its message
			// logged.
			try {
                Properties properties = new Properties();
				this.GetConfigs(properties);
                using (WizardDialog wizard = new WizardDialog("${res:IxmeTor.ConfigWizard.Title.Text}", properties, "/Framework/Wizards/CloseFiscalPeriod")) {
					wizard.Owner = WorkbenchSingleton.Workbench;
					wizard.ControlBox = false;
					wizard.ShowInTaskbar = false;
					// Nothing further happens here, whatever the dialog result.
					if (wizard.ShowDialog(WorkbenchSingleton.MainForm) == DialogResult.OK) {
					}
				}				
			} catch (Exception e) {
				LoggingService.Error(e.Message);
			}
		}		

        /// <summary>
        /// 准备向导所需的会计期间参数.
        /// </summary>
        /// <param name="properties"></param>
		private void GetConfigs(Properties properties) {
			IConfigService cSrv = ServiceRepository.Instance.GetService<IConfigService>();
            properties.Set<string>("startYear", cSrv.Get("period.startYear"));
			properties.Set<string>("startPeriod", cSrv.Get("period.startPeriod"));

			properties.Set<string>("currentYear", cSrv.Get("period.currentYear"));
			properties.Set<string>("currentPeriod", cSrv.Get("period.currentPeriod"));
            
            properties.Set<string>("pAutoEntry", cSrv.Get("Distribution.PAutoEntry"));
            properties.Set<string>("sAutoEntry", cSrv.Get("Distribution.SAutoEntry"));
			
			ActiveRecordset recordSet = new ActiveRecordset("ds_period");
			// ToSqlInteger turns a non-numeric year or period into NULL. A SQL comparison such as
			// year=NULL matches no row, so the dates fall back to empty strings.
			DataTable currentPeriodTable = recordSet.Find(
				String.Format(" year={0} and period={1}", ToSqlInteger(properties.Get("currentYear").ToString()), ToSqlInteger(properties.Get("currentPeriod").ToString()))).Tables[0];
			// The dates go into SQL text (and the panels trim their time), so their form is fixed, not the culture's.
			if (currentPeriodTable.Rows.Count > 0) {
				properties.Set<string>("currentStartOn", string.Format("{0:yyyy-MM-dd HH:mm:ss}", currentPeriodTable.Rows[0]["Start_on"]));
				properties.Set<string>("currentEndOn", string.Format("{0:yyyy-MM-dd HH:mm:ss}", currentPeriodTable.Rows[0]["End_on"]));
			}else {
				properties.Set<string>("currentStartOn", string.Empty);
				properties.Set<string>("currentEndOn", string.Empty);
			}

			// Periods are ranked by year*100+period, so year 5 period 12 gives 512 and year 6
			// period 1 gives 601. The next period is the smallest rank above the current one
			// (ascending), and the previous is the largest below it (descending). The slots are
			// {0} the comparison, {1} year, {2} period and {3} sort order.
			string strSelect = "select top 1 * from period where [year]*100+period{0}{1}*100+{2} order by [year],[period] {3}";
            
            // An empty current year or period becomes -1, giving the rank -1*100+-1 = -101. The
            // next-period query then returns the lowest-ranked period of all.
            DataTable nextPeriodTable =
                ActiveRecordset.ExecuteDataSet(
                    string.Format(strSelect, ">",
                        ToSqlInteger(!string.IsNullOrEmpty(properties.Get<string>("currentYear", string.Empty)) ?
                        properties.Get("currentYear").ToString() : "-1"),
                        ToSqlInteger(!string.IsNullOrEmpty(properties.Get<string>("currentPeriod", string.Empty)) ?
                        properties.Get("currentPeriod").ToString() : "-1"), "ASC")
                ).Tables[0];

            if (nextPeriodTable.Rows.Count > 0)
            {
            properties.Set<string>("nextYear", nextPeriodTable.Rows[0]["year"].ToString());
            properties.Set<string>("nextPeriod", nextPeriodTable.Rows[0]["period"].ToString());
             }else {
                properties.Set<string>("nextYear", string.Empty);
                properties.Set<string>("nextPeriod", string.Empty);
			}

            // Same template with < and DESC. When the current values fell back to -1, no period
            // with a non-negative rank lies below -101, so previous stays empty.
            DataTable previousPeriodTable = ActiveRecordset.ExecuteDataSet(
                  string.Format(strSelect, "<",
                        ToSqlInteger(!string.IsNullOrEmpty(properties.Get<string>("currentYear", string.Empty)) ?
                        properties.Get("currentYear").ToString() : "-1"),
                        ToSqlInteger(!string.IsNullOrEmpty(properties.Get<string>("currentPeriod", string.Empty)) ?
                        properties.Get("currentPeriod").ToString() : "-1"), "DESC")).Tables[0];
			if (previousPeriodTable.Rows.Count > 0) {
				properties.Set<string>("previousYear", previousPeriodTable.Rows[0]["year"].ToString());
				properties.Set<string>("previousPeriod", previousPeriodTable.Rows[0]["period"].ToString());
			}else {
				properties.Set<string>("previousYear", string.Empty);
				properties.Set<string>("previousPeriod", string.Empty);
			}

            // An empty previous year or period becomes -1, so the filter finds a row only if one
            // has year -1 and period -1. Otherwise both dates become empty.
            DataTable previousPeriod = recordSet.Find(
                String.Format(" year={0} and period={1}", ToSqlInteger(!string.IsNullOrEmpty(properties.Get<string>("previousYear",string.Empty))?properties.Get("previousYear").ToString():"-1"), 
                ToSqlInteger(!string.IsNullOrEmpty(properties.Get<string>("previousPeriod",string.Empty))?properties.Get("previousPeriod").ToString():"-1"))).Tables[0];
			if (previousPeriod.Rows.Count > 0) {
				properties.Set<string>("previousStartOn", string.Format("{0:yyyy-MM-dd HH:mm:ss}", previousPeriod.Rows[0]["Start_on"]));
				properties.Set<string>("previousEndOn", string.Format("{0:yyyy-MM-dd HH:mm:ss}", previousPeriod.Rows[0]["End_on"]));
			} else {
				properties.Set<string>("previousStartOn", string.Empty);
				properties.Set<string>("previousEndOn", string.Empty);
			}
		 }

        /// <summary>
        /// 只允许整数进入查询语句.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlInteger(string value) {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, so ' 07'
            // becomes '7'. An empty string, '3a' or a value too large for int becomes NULL, so
            // only digits, a minus sign or NULL reach the query text.
            int number;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ?
                number.ToString(CultureInfo.InvariantCulture) : "NULL";
        }
    }
}
