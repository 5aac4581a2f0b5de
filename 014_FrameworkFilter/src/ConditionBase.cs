/*
 * Reads a filter field into shared state for subclasses: values with single quotes doubled,
 * operate, sysType and a normalized column. It returns an empty string, so each subclass calls it
 * first and then builds its own SQL fragment from the fields.
 */
using Nii.JSON;

namespace Framework.Filter
{
    class ConditionBase : ICondition
    {
        protected string column;
        protected string type;
        protected string operate;

        protected JSONArray values;

        protected bool IsText
        {
            // Subclasses quote values of these two types.
            get { return type == "System.String" || type == "System.DateTime"; }
        }

        public virtual string Build( JSONObject field ) {
            this.values = new JSONArray();

            JSONArray vals = field.optJSONArray("values");		
            for ( int i = 0; i < vals.Count; i++ ) {
                //对字符串值的内容中含单引号的进行转义
                this.values.put( vals.optString(i).Replace("'", "''") );
            }
            this.operate = field.optString("operate");
            this.type = field.optString("sysType");

            string col=string.Empty;


            col=field.optString("column");
            // Columns holding "=" or already bracketed are kept as given.
            if (col.Contains("="))
            {
                column = field.optString("column");               
            }
            else if(col.Contains("[")&&col.Contains("]"))
            {
				column = field.optString("column");
			}
			else
			{
                // Otherwise the column is split on dots and its first two parts are bracketed, so
                // "t.name" becomes "[t].[name]".
                string[] splits = col.Split(new char[] { ('.') });
				column = "[" + splits[0] + "].[" + splits[1] + "]";
			}
            
            return string.Empty;
        }
    }
}
