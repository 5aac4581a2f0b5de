/*
 * Fills an empty number field from the ds_numbering table. The enabled rule for the row's type
 * supplies a prefix, a zero-padded counter and a suffix, and the counter is then advanced and
 * saved.
 */
using Nii.JSON;
using System;
using System.Data;
using Framework.ActiveRecord;

namespace Framework.ActiveRecord.Common
{
    public class Number : IValueParser
    {
        #region IValueParser 成员

        public object Parse(JSONObject valueParser, object fieldValue, System.Data.DataRow instance)
        {
            // Only a null or empty value is generated. A value that is already set passes through
            // unchanged, and so does any row whose table has no type column.
            if (!(fieldValue != null && !string.IsNullOrEmpty(fieldValue.ToString())))
            {
                if (instance == null) throw new ArgumentNullException("instance");
                if (instance.Table.Columns.Contains("type"))
                {
                    ActiveRecordset ars = new ActiveRecordset("ds_numbering");
                    DataTable dt = ars.Find(string.Format("[type]='{0}' And [enable]=1", instance["type"].ToString().Trim().Replace("'", "''"))).Tables[0];
                    string result = string.Empty;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        // With prefix "PO", next 7, length 4 and an empty suffix, this gives
                        // "PO0007". Only the first matching rule is used.
                        result = string.Format("{0}{1}{2}", dr["prefix"].ToString().Trim(), dr["next"].ToString().PadLeft((int)dr["length"], '0'), dr["suffix"]);
                        dr["next"] = (int)dr["next"] + 1;
                        ars.Save();
                    }
                    // No enabled rule for the type: the number stays as it was (none), not '', which the
                    // bills' Unique number would take for a number every such bill has.
                    return result.Length > 0 ? result : fieldValue;
                }
            }
            return fieldValue;
        }
        #endregion
    }
}
