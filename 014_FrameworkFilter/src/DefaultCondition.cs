/*
 * Builds an equality condition from the first value only; SqlFactory uses it for any operator it
 * does not list.
 */
using System.Globalization;
using Nii.JSON;

namespace Framework.Filter
{
    class DefaultCondition : ConditionBase
    {
        public override string Build( JSONObject field ) {
            base.Build(field);
            string value;
            // An empty list or a blank first value produces no condition.
            if ( this.values.Count == 0 || string.IsNullOrEmpty(value = this.values.optString(0)) ) {
                return string.Empty;
            }

            decimal number;
            // Non-text values must parse as an invariant decimal, so "1.5" passes and "abc" drops
            // the condition.
            if ( !IsText && !decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ) {
                return string.Empty;
            }

            string formatter = IsText ? " {0} = '{1}' " : " {0} = {1} ";
            return string.Format(formatter, column, value);
        }
    }
}
