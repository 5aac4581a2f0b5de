/*
 * Builds a contains-match fragment by wrapping the first value in % wildcards, so ab gives column
 * operate '%ab%'. A missing or empty value yields an empty string.
 */
using Nii.JSON;

namespace Framework.Filter
{
    class LikeCondition : ConditionBase
    {
        public override string Build(JSONObject field)
        {
            base.Build(field);

            if (values.Count == 0)
            {
                return string.Empty;
            }

            string value = values.optString(0);

            return string.IsNullOrEmpty(value) ? string.Empty : string.Format(" {0} {1} '%{2}%' ", column, operate, value);
        }
    }
}
