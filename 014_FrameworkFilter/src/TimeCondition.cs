/*
 * Turns a relative period, named by the operator, into a date clause on the column, measured from
 * today's date. Only the two LASTEST operators read a count from the first value. Unknown
 * operators, or a LASTEST operator without a count, yield an empty string.
 */
using System;
using Nii.JSON;

namespace Framework.Filter
{
    class TimeCondition : ConditionBase
    {
        public override string Build(JSONObject json)
        {
            base.Build(json);

            #region For DateTime

            DateTime today = DateTime.Today;
            // DayOfWeek counts Sunday as 0, so weeks here run from Sunday to Saturday.
            int day = (int)today.DayOfWeek;

            // Half-open range: the first date is included and the second is excluded.
            string tpl = " {0} >= '{1}' AND {0} < '{2}' ";

            bool isNull = values.Count == 0 || string.IsNullOrEmpty(values.optString(0));

            switch (operate)
            {
                case "TODAY":
                    return string.Format(tpl, column, FormatDateTime.GetFormatDate(today), FormatDateTime.GetFormatDate(today.AddDays(1)));
                case "YESTERDAY":
                    return string.Format(tpl, column, FormatDateTime.GetFormatDate(today.AddDays(-1)), FormatDateTime.GetFormatDate(today));
                case "BEFORE YESTERDAY":
                    return string.Format(tpl, column, FormatDateTime.GetFormatDate(today.AddDays(-2)), FormatDateTime.GetFormatDate(today.AddDays(-1)));

                case "THIS YEAR":
                    return string.Format(" YEAR({0}) = {1} ", column, today.Year);
                case "THIS MONTH":
                    return string.Format("(YEAR({0}) = {1}) AND (MONTH({0}) = {2})", column, today.Year, today.Month);
                case "LAST MONTH":
                    int month = today.Month;
                    int year = today.Year;
                    bool isJanunary = month == 1;
                    // In January the previous month is December of the previous year: month 1
                    // gives year - 1 and month 12.
                    return string.Format("(YEAR({0}) = {1}) AND (MONTH({0}) = {2})", column, isJanunary ? --year : year, isJanunary ? 12 : month - 1);

                case "THIS WEEK":
                    // On a Wednesday (day 3) this runs from today-3, the Sunday, up to today+4,
                    // the next Sunday, which is excluded. LAST WEEK covers the seven days before
                    // that Sunday.
                    return string.Format(tpl, column, FormatDateTime.GetFormatDate(today.AddDays(-1 * day)), FormatDateTime.GetFormatDate(today.AddDays(7 - day)));
                case "LAST WEEK":
                    return string.Format(tpl, column, FormatDateTime.GetFormatDate(today.AddDays(-1 * day - 7)), FormatDateTime.GetFormatDate(today.AddDays(-1 * day)));

                case "LASTEST DAY":
                    if (!isNull)
                    {
                        // Covers the last N days plus today: N = 3 runs from today-3 up to
                        // tomorrow, four days in all.
                        return string.Format(tpl, column, FormatDateTime.GetFormatDate(today.AddDays(-1 * values.optInt(0))), FormatDateTime.GetFormatDate(today.AddDays(1)));
                    }
                    break;
                case "LASTEST WEEK":
                    if (!isNull)
                    {
                        // Starts N weeks before this week's Sunday and ends at the end of the
                        // current week.
                        return string.Format(tpl, column, FormatDateTime.GetFormatDate(today.AddDays(-1 * day - values.optInt(0) * 7)), FormatDateTime.GetFormatDate(today.AddDays(7 - day)));
                    }
                    break;
            }
            #endregion

            return string.Empty;
        }
    }
}
