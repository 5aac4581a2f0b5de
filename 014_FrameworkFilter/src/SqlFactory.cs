/*
 * Turns filter JSON arrays into SQL ORDER BY and WHERE text and into stored procedure parameters.
 * WHERE building walks nested groups recursively and chooses an ICondition for each leaf by its
 * operate. The resulting parts are joined with their relation keywords.
 */
using System;
using System.Text;
using Nii.JSON;

namespace Framework.Filter
{
    public static class SqlFactory
    {
        /// <summary>
        /// Used as a character set: any run of A, N, D, O, R or space is trimmed from both ends of
        /// the joined WHERE text.
        /// </summary>
        static readonly char[] _trimArray = "AND OR".ToCharArray();

        /// <summary>
        /// Unflagged items count as checked. For example, [{column:"a",asc:true},{column:"b"}]
        /// gives "a, b DESC".
        /// </summary>
        public static string GenerateOrderBy( JSONArray array ) {
            StringBuilder builder = new StringBuilder(string.Empty);
            for ( int i = 0; i < array.Count; i++ ) {
                JSONObject obj = array[i] as JSONObject;
                if ( obj.optBoolean("checked", true) ) {
                    builder.AppendFormat("{0}{1}{2}", builder.Length > 0 ? ", " : string.Empty, obj.optString("column"), obj.optBoolean("asc") ? string.Empty : " DESC");
                }
            }
            return builder.ToString();
        }

        public static string GenerateWhere( JSONArray array ) {
            return BuildSqlWhere(array);
        }


        private static string BuildSqlWhere( JSONArray array ) {
            StringBuilder builder = new StringBuilder();
            // Decided by the first item: without a relation there, each relation is placed before
            // its part; otherwise after it. For example, relations "" and "and" give "( a )  AND (
            // b )" after trimming.
            bool isOneLayer = false;
            for ( int i = 0; i < array.Count; i++ ) {
                JSONObject obj = array[i] as JSONObject;
                if ( i == 0 ) {
                    isOneLayer = string.IsNullOrEmpty(obj.optString("relation"));
                }
                if ( obj.optBoolean("checked", true) ) {
                    bool bInner = obj.has("fields");
                    // An item with "fields" is a group and recurses; empty results are skipped
                    // along with their relation.
                    string sub = bInner ? BuildSqlWhere(obj.optJSONArray("fields")) : BuildSingleWhereCondition(obj);

                    if ( !string.IsNullOrEmpty(sub) ) {
                        string formatter = isOneLayer ? " {0} ( {1} ) " : " ( {1} ) {0} ";
                        builder.AppendFormat(formatter, obj.optString("relation", string.Empty).ToUpper(), sub);
                    }
                }
            }
            return builder.ToString().TrimStart(_trimArray).TrimEnd(_trimArray);
        }

        private static string BuildSingleWhereCondition( JSONObject json ) {
            // Any exception while building a leaf drops that condition instead of failing the
            // whole WHERE.
            try {
                string operate = json.optString("operate");
                ICondition instance = Create(operate);
                return instance.Build(json);
            }
            catch {
                return string.Empty;
            }
        }

        private static ICondition Create( string operate ) {
            ICondition instance;
            // Matching is on the uppercased operate; anything unlisted falls back to
            // DefaultCondition.
            switch ( operate.ToUpper() ) {
            case "=":
            case "!=":
            case ">=":
            case "<=":
            case ">":
            case "<":
                instance = new CompareCondition();
                break;
            case "NULL":
            case "NOT NULL":
                instance = new NullCondition();
                break;
            case "BETWEEN":
            case "NOT BETWEEN":
                instance = new BetweenCondition();
                break;
            case "IN":
            case "NOT IN":
                instance = new InCondition();
                break;
            case "LIKE":
            case "NOT LIKE":
                instance = new LikeCondition();
                break;
            case "TODAY":
            case "YESTERDAY":
            case "BEFORE YESTERDAY":
            case "LASTEST DAY":
            case "THIS WEEK":
            case "LAST WEEK":
            case "LASTEST WEEK":
            case "THIS YEAR":
            case "THIS MONTH":
            case "LAST MONTH":
                instance = new TimeCondition();
                break;
            case "THIS PERIOD":
                instance = new PeriodCondition();
                break;
            case "FRAGMENT":
                instance = new FragmentCondition();
                break;
            default:
                instance = new DefaultCondition();
                break;
            }
            return instance;
        }

        public static JSONObject GenerateProcedure( JSONArray array ) {
            JSONObject json = new JSONObject();            
            for ( int i = 0; i < array.Count; i++ ) {
                JSONObject obj = array.optJSONObject(i);
                // The parameter name is the part after the first dot, e.g. "p.@from" gives
                // "@from".
                string[] parts = obj.optString("column", string.Empty).Split('.');
                string name = parts.Length > 1 ? parts[1] : string.Empty;
                if ( !string.IsNullOrEmpty(name) ) {
                    // The first non-empty value for a name is kept; later duplicates cannot
                    // overwrite it.
                    if ( !json.has(name) || string.IsNullOrEmpty(json.optString(name,string.Empty)) ) {
                        if ( name.StartsWith("@", StringComparison.CurrentCultureIgnoreCase) ) {
                            // Strips brackets, backslashes and quotes from the ends of the values
                            // text, so ["5"] becomes 5.
                            string value = Trim(obj.optString("values", string.Empty));
                            json.put(string.Format("{0}", name), value);
                        }
                    }
                }
            }
            // A null result, not an empty object, signals that no parameters were found.
            if ( json.Count <= 0 ) {
                return null;
            }
           
            return json;
        }
        private static string Trim( string value ) {
            char[] array = { '[', ']', '\\', '\\', '\"', '\"' };
            return value.Trim(array);
        }
    }
}
