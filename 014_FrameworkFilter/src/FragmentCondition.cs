/*
 * Treats the first value as a raw clause template. It substitutes the column name for ${column},
 * turns doubled quotes back into single ones and passes the result to StringParser.Parse.
 */
using System;
using Framework.Kernel;
using Nii.JSON;

namespace Framework.Filter
{
    class FragmentCondition : ConditionBase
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

            value = value.Replace("${column}", column);

            return StringParser.Parse(value.Replace("''", "'"));
        }
    }
}
