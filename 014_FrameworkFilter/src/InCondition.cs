/*
 * Builds a "column operator ( list )" fragment from the inherited values, quoting entries when
 * IsText is set and dropping empty entries and, for non-text, non-numeric ones.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using Nii.JSON;

namespace Framework.Filter
{
	internal class InCondition : Framework.Filter.ConditionBase
	{
		public override string Build(Nii.JSON.JSONObject field)
		{
			base.Build(field);
			string format = base.IsText ? "{0}'{1}'" : "{0}{1}";
			string items = string.Empty;
			for (int i = 0; i < base.values.Count; i++)
			{
				string val = base.values.optString(i);
				if (!string.IsNullOrEmpty(val))
				{
					decimal number;
					// Non-text entries must parse as invariant-culture decimals: "1.5" is kept,
					// "1,5" is dropped; the original string is inserted.
					if (!base.IsText && !decimal.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
						continue;
					// Text values a and b give 'a','b'.
					items += string.Format(format, string.IsNullOrEmpty(items)?"":",", val);
				}
			}
			if (!string.IsNullOrEmpty(items))
				return string.Format(" {0} {1} ( {2} ) ", base.column, base.operate, items);
			// With no usable entry, an empty string is returned rather than an empty "( )".
			return string.Empty;
		}
	}
}
