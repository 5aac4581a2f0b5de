using System;

namespace Framework.WinControls.SliderControl
{
    /// <summary>
    /// A slider over days back from today (0 = today, Maximum = the oldest day): the range runs
    /// from ValueMax days ago to ValueMin days ago, both days whole.
    /// </summary>
    public class DateSliderBar : SliderBar
    {
        public DateSliderBar()
        {
            Maximum = 30;
            ValueMax = 30;
        }

        /// <summary>The range as a condition on the placeholder column "[FieldName]".</summary>
        public string ToSqlString()
        {
            return string.Format("[FieldName] >= '{0:yyyy-MM-dd}' And [FieldName] < '{1:yyyy-MM-dd}'",
                DateTime.Today.AddDays(-ValueMax), DateTime.Today.AddDays(1 - ValueMin));
        }
    }
}
