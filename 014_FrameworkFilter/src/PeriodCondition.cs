/*
 * Builds a date range for the configured current period. The year and period number are read from
 * config, and start_on and end_on are looked up in the "period" recordset. The range is then
 * emitted as quoted dates against the column.
 */
using System.Data;
using Nii.JSON;
using Framework.ActiveRecord;
using Framework.ClientComponents;

namespace Framework.Filter
{
    class PeriodCondition : ConditionBase
    {
        public override string Build( JSONObject field ) {
            base.Build(field);
            IConfigService config = ServiceRepository.Instance.GetService<IConfigService>();
            string period = config.Get("Period.CurrentPeriod");
            string year = config.Get("Period.CurrentYear");
            int yearValue, periodValue;
            // Missing or non-numeric year or period settings give no condition, as does an unknown
            // period.
            if ( !int.TryParse(year, out yearValue) || !int.TryParse(period, out periodValue) ) {
                return string.Empty;
            }
            //根据当前期间取得开始日期和结束日期
            using ( ActiveRecordset rs = new ActiveRecordset("period") ) {
                DataTable dt = rs.Find(string.Format("year = {0} AND period = {1}", yearValue, periodValue)).Tables[0];
                if ( dt.Rows.Count == 0 ) {
                    return string.Empty;
                }
                DataRow row = dt.Rows[0];
                System.DateTime from = (System.DateTime)row["start_on"];
                System.DateTime to = (System.DateTime)row["end_on"];
                // The upper bound is the day after end_on with a strict "<", so times on the last
                // day are included. Dates use ToShortDateString, which follows the current
                // culture.
                return string.Format(" ({0} >= '{1}') and ({0} < '{2}') ", column, from.ToShortDateString(), to.AddDays(1).ToShortDateString());
            }
        }
    }
}
