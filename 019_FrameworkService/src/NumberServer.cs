/*
 * Fills an empty field with the next bill number from the enabled ds_numbering rule whose type
 * matches the row's type column. It then advances that rule's counter and saves it. A non-empty
 * incoming value is returned unchanged, so an existing number is never replaced or consumes a
 * counter.
 */
using Framework.ActiveRecord;
using System;
using System.Data;

using Nii.JSON;
using Framework.ActiveRecord.Common;

namespace Framework.Service
{
    /// <summary>
    /// 根据编码规则生成单据编号
    /// </summary>
    public class NumberServer : IValueParser
    {
        public object Parse(JSONObject valueParser, object fieldValue, DataRow instance)
        {
            if (fieldValue != null && !string.IsNullOrEmpty(fieldValue.ToString()))
                return fieldValue;

            if (instance == null) 
                throw new ArgumentNullException("instance");
            // A row without a type column has no rule to match, so the original empty value is
            // returned.
            if (!instance.Table.Columns.Contains("type"))
                return fieldValue;

            ActiveRecordor modelset = new ActiveRecordset("ds_numbering");
            DataTable dt = modelset.Find(string.Format("[type]='{0}' And [enable]=1", instance["type"].ToString().Trim().Replace("'", "''"))).Tables[0];

            var sNumber = string.Empty;

            if (dt != null && dt.Rows.Count > 0)
            {
                var row = dt.Rows[0];
                // Example: prefix "SO", next 42, length 5 and an empty suffix give "SO00042".
                // PadLeft only adds zeros, so a counter longer than length is not cut.
                sNumber = string.Format("{0}{1}{2}", row["prefix"], 
                    row["next"].ToString().PadLeft((int)row["length"], '0'), row["suffix"]);

                row["next"] = (int)row["next"] + 1;
                modelset.Save();//增加记录
            }

            // With no enabled rule for the type, an empty string is returned and no counter moves.
            return sNumber;
        }
    }
}
