/*
 * Moves the accounting period recorded in the config service. Do writes the properties' nextYear
 * and nextPeriod into period.currentYear and period.currentPeriod, and Undo writes previousYear
 * and previousPeriod back the same way. Both go through SetPeriod, which does the two writes
 * inside one required transaction scope at read-committed isolation with the default timeout.
 */
using System;
using System.Diagnostics;
using System.Transactions;

using Framework;
using Framework.ClientComponents;
using Framework.Kernel;

namespace IxmeTor.CloseFiscalPeriod.Actions {
	/// <summary>
    /// 财务运行参数设置
	/// </summary>
	public class SetConfigAction:ActionBase {
        /// <summary>
        /// 初始化.
        /// </summary>
		public SetConfigAction():base() {
			this.title = "设置配置参数";
			this.id = "SetConfigAction";
		}

        /// <summary>
        /// 执行.
        /// </summary>
        /// <param name="properties"></param>
		public override void Do(Properties properties) {
			base.Do(properties);
			Trace.WriteLine("Start To Set current Config...", DateTime.Now.ToString());
           
            #region 设置会计期间
            // Both values are read with ToString. An empty string, which LoadInitCommand stores
            // when no later period exists, is written unchanged.
            this.SetPeriod(properties.Get("nextYear").ToString(), properties.Get("nextPeriod").ToString());
            #endregion

            Trace.WriteLine("Set current Config Action Completed!", DateTime.Now.ToString());
		}

        /// <summary>
        /// 事务处理设置会计期间.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="period"></param>
		private void SetPeriod(string year,string period) {
			IConfigService cSrv = ServiceRepository.Instance.GetService<IConfigService>();

			TransactionOptions to = new TransactionOptions();
			to.IsolationLevel = IsolationLevel.ReadCommitted;
			to.Timeout = TransactionManager.DefaultTimeout;
			using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, to)) {
				cSrv.Set("period.currentYear", year);
				cSrv.Set("period.currentPeriod", period);
				// Complete is reached only after both Set calls return. If either call throws, the
				// scope is disposed without Complete and its transaction is rolled back.
				transaction.Complete();
			}
		}
        /// <summary>
        /// 撤销操作还原原来参数.
        /// </summary>
        /// <param name="properties"></param>
		public override void Undo(Properties properties) {
			base.Undo(properties);
			Trace.WriteLine("Start To Set previous Config...", DateTime.Now.ToString());
           
            #region 设置会计期间
			// Restores the period just before the current one, using the values that GetConfigs
			// found with the descending query.
			this.SetPeriod(properties.Get("previousYear").ToString(), properties.Get("previousPeriod").ToString());
            #endregion

			Trace.WriteLine("Set previous Config Completed!", DateTime.Now.ToString());
		}
	}
}
