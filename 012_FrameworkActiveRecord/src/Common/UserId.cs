/*
 * Supplies the current user's id from StringParser's ${UserId} token. It does so always, or, when
 * a scope column is configured, only as that column's value changes.
 */
using Framework.Kernel;
using Nii.JSON;
using System;
using System.Data;

namespace Framework.ActiveRecord.Common
{
    public class UserId : IValueParser
    {
        public object Parse(JSONObject valueParser, object fieldValue, DataRow instance)
        {
            if (valueParser == null) 
                throw new ArgumentNullException("valueParser", "不能为空");
            if (instance == null)
                throw new ArgumentNullException("instance", "不能为空");

            string column = valueParser.optString("scope", string.Empty);
            if (!string.IsNullOrEmpty(column))
            {
                if (instance.Table.Columns.Contains(column))
                {
                    // Only rows with an original version, meaning rows already loaded or accepted,
                    // are compared. A newly added row keeps its value.
                    if (instance.HasVersion(DataRowVersion.Original))
                    {
                        string oldValue = instance[column, DataRowVersion.Original].ToString();
                        string curValue = instance[column, DataRowVersion.Current].ToString();
                        if (oldValue != curValue)
                        {
                            // With scope "status" and if "approved", a change to "approved" stamps
                            // the user id, while a change to any other value clears it to DBNull.
                            if(curValue == valueParser.optString("if"))
                                return StringParser.Parse("${UserId}");
                            else
                                return DBNull.Value;
                        }
                    }
                }
                return fieldValue;
            }
            else
                return StringParser.Parse("${UserId}");
        }
    }
}
