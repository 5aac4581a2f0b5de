/*
 * Sets the configured current year and period. Do copies the start year and period from the
 * properties into them, and Undo resets both to "0". Both keys are written inside one transaction
 * scope.
 */
using Framework;
using Framework.Kernel;
using System.Windows.Forms;
using Framework.ClientComponents;
using System.Transactions;
using Framework.ActiveRecord;

namespace IxmeTor.ClosePeriod.Actions
{
    /// <summary>
    /// 参数设置动作
    /// </summary>
    public class SetConfigAction : ActionBase
    {
        public SetConfigAction()
        {
            this.title = "设置配置参数";
            this.id = "SetConfigAction";
        }

        public override void Do(Properties properties)
        {
            base.Do(properties);

            //设置参数
            SetPeriod(properties.Get("startYear").ToString(), properties.Get("startPeriod").ToString());
        }

        public override void Undo(Properties properties)
        {
            base.Undo(properties);
            SetPeriod("0", "0");
        }
        private void SetPeriod(string year, string period)
        {
            TransactionOptions _transactionOptions;
            _transactionOptions = new TransactionOptions();
            // Read-committed isolation with the manager's default timeout; Required joins an
            // ambient transaction if one exists.
            _transactionOptions.IsolationLevel = IsolationLevel.ReadCommitted;
            _transactionOptions.Timeout = TransactionManager.DefaultTimeout;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, _transactionOptions))
            {
                IConfigService ics = ServiceRepository.Instance.GetService<IConfigService>();
                ics.Set("period.currentYear", year);
                ics.Set("period.currentPeriod", period);

                // Reached only after both Set calls return, so a throw from either leaves the
                // scope uncompleted when it is disposed.
                scope.Complete();
            }
        }

    }

}
