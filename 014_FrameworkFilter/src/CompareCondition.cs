/*
 * Builds one comparison fragment from the first entry of values, with its form chosen by the
 * field's type. Dates are widened to whole days, booleans become column = 1 or 0, text is quoted,
 * and other values must parse as numbers. An empty string is returned when there is no usable
 * value.
 */
using System;
using System.Globalization;
using Nii.JSON;

namespace Framework.Filter
{
    class CompareCondition : ConditionBase
    {
        public override string Build(JSONObject field)
        {
            base.Build(field);

            if (values.Count == 0)
            {
                return string.Empty;
            }

            string value;
            if (string.IsNullOrEmpty(value = values.optString(0)))
            {
                return string.Empty;
            }

            if (type == "System.DateTime")
            {
                if (operate == "=")
                {
                    // Equality on a date matches the whole day, from day D inclusive up to D plus
                    // one day exclusive.
                    return string.Format(" {0} >= '{1}' AND {0} < '{2}' ", column, FormatDateTime.GetFormatDate(value), FormatDateTime.GetFormatDate(Convert.ToDateTime(value).AddDays(1)));
                }
                else if (operate == "!=")
                {
                    // Inequality is the complement of that same one-day range, so the two
                    // conditions are joined with OR.
                    return string.Format(" {0} < '{1}' OR {0} >= '{2}' ", column, FormatDateTime.GetFormatDate(value), FormatDateTime.GetFormatDate(Convert.ToDateTime(value).AddDays(1)));
                }
                else if (operate == "<=")
                {
                    // To include all of the given day, <= becomes a strict comparison below the
                    // start of the next day.
                    return string.Format(" {0} < '{1}' ", column, FormatDateTime.GetFormatDate(Convert.ToDateTime(value).AddDays(1)));
                }
                else
                {
                    // Any other operator compares against the formatted date without adjusting it.
                    return string.Format(" {0} {1} '{2}' ", column, operate, FormatDateTime.GetFormatDate(value));
                }
            }
            else if (type == "System.Boolean")
            {
                // Only "true", in any letter case, maps to 1; every other value maps to 0.
                if (value.ToString().ToLower() == "true")
                {
                    return column + " = 1";
                }
                else
                {
                    return column + " = 0";
                }
            }
            else
            {
                if (IsText)
                {
                    return string.Format(" {0} {1} '{2}' ", column, operate, value);
                }
                double number;
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return string.Empty;
                }
                // The original string is emitted, not the parsed number.
                return string.Format(" {0} {1} {2} ", column, operate, value);
            }
        }
    }
}
