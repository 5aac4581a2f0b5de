/*
 * Opens the close-period wizard with a property set filled from configuration. GetConfigs copies
 * the start, current and distribution settings into the properties. It also looks up the start
 * period's begin and end dates in ds_period, which later steps read as periodStartOn and
 * periodEndOn. Run shows the wizard modally over the main form and logs any exception message
 * instead of letting it escape.
 */
using System;
using Framework.Kernel;
using Framework.Base.Gui;
using System.Windows.Forms;
using System.Data;
using Framework.ActiveRecord;

namespace IxmeTor.ClosePeriod.Commands
{
    /// <summary>
    /// 初始化的命令
    /// </summary>
    public class LoadInitCommand : AbstractCommand
    {
        public override void Run()
        {
            try
            {
                Properties properties = new Properties();
                // Properties must be filled before the wizard is built, because the dialog is
                // given this same instance.
                GetConfigs(properties);
                using (WizardDialog wizard = new WizardDialog("${res:IxmeTor.ConfigWizard.Title.Text}", properties, "/Framework/Wizards/ClosePeriod"))
                {
                    wizard.Owner = WorkbenchSingleton.Workbench as Form;
                    // Without a control box the dialog offers no title-bar close button.
                    wizard.ControlBox = false;
                    wizard.ShowInTaskbar = false;
                    wizard.ShowDialog(WorkbenchSingleton.MainForm);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. Failures in GetConfigs, such as a non-numeric start
                // year, end up here, and then the wizard is not shown.
                LoggingService.Error(ex.Message);
            }
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <param name="properties">参数</param>
        private void GetConfigs(Properties properties)
        {
            Framework.IConfigService config = Framework.ClientComponents.ServiceRepository.Instance.GetService<Framework.IConfigService>();
            properties.Set<string>("startYear", config.Get("period.startYear"));
            properties.Set<string>("startPeriod", config.Get("period.startPeriod"));
            properties.Set<string>("currentYear", config.Get("period.currentYear"));
            properties.Set<string>("currentPeriod", config.Get("period.currentPeriod"));
            properties.Set<string>("pAutoEntry", config.Get("Distribution.PAutoEntry"));
            properties.Set<string>("sAutoEntry", config.Get("Distribution.SAutoEntry"));

            //截取月份的起始结束时间
            ActiveRecordset ars = new ActiveRecordset("ds_period");
            // A missing key reads as "0"; Convert.ToInt32 throws on non-numeric text, so only
            // integers reach the query.
            DataTable table = ars.Find(string.Format(" year={0} and period={1}", Convert.ToInt32(properties.Get<string>("startYear", "0")), Convert.ToInt32(properties.Get<string>("startPeriod", "0")))).Tables[0];
            if ((table != null) && (table.Rows.Count > 0))
            {
                // Only the first matching period row is used, so duplicate rows for one year and
                // period are ignored. The dates go into SQL text, so their form is fixed, not the culture's.
                properties.Set<string>("periodStartOn", string.Format("{0:yyyy-MM-dd HH:mm:ss}", table.Rows[0]["Start_on"]));
                properties.Set<string>("periodEndOn", string.Format("{0:yyyy-MM-dd HH:mm:ss}", table.Rows[0]["End_on"]));
            }
            else
            {
                // Empty strings keep both keys set when no period row matches the start year and
                // period.
                properties.Set<string>("periodStartOn", string.Empty);
                properties.Set<string>("periodEndOn", string.Empty);
            }
        }

    }
}
