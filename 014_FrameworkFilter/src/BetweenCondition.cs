/*
 * Builds a range fragment of the form "column operate from AND to" from the first two entries of
 * values. It returns an empty string when there are fewer than two entries, when either entry is
 * empty, or, for non-text fields, when either entry fails to parse as an invariant-culture double.
 */
using System;
using System.Globalization;
using System.Linq;
using Nii.JSON;

namespace Framework.Filter
{
    class BetweenCondition : ConditionBase
    {
        public override string Build(JSONObject field)
        {
            base.Build(field);

            if (values.Count < 2)
            {
                return string.Empty;
            }

            string valFrom = values.optString(0), valTo = values.optString(1);
            if (string.IsNullOrEmpty(valFrom) || string.IsNullOrEmpty(valTo))
            {
                return string.Empty;
            }
            // Text bounds are quoted as they are, with no parsing: from a to m gives  col op 'a'
            // AND 'm' .
            if (IsText)
            {
                return string.Format(" {0} {1} '{2}' AND '{3}' ", column, operate, valFrom, valTo);
            }
            double number;
            if (!double.TryParse(valFrom, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                || !double.TryParse(valTo, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return string.Empty;
            }
            // The original strings are emitted, not the parsed numbers.
            return string.Format(" {0} {1} {2} AND {3} ", column, operate, valFrom, valTo);
        }
    }
}
