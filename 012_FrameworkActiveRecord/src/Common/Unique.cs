/*
 * Checks that a row's value in the configured column is not already stored in its table,
 * optionally only among rows that share the scope columns' values. It queries through
 * ActiveRecordset and passes when nothing matches.
 */
using Nii.JSON;
using System;
using System.Data;
using System.Text;
using Framework.ActiveRecord;

namespace Framework.ActiveRecord.Common
{
    public class Unique : ValidatorBase
    {
        private char[] COLUMN_TRIM = new char[] { '[', ']', ' ' };

        public override bool Perform(JSONObject validation, object fieldValue, DataRow instance)
        {
            if (validation == null) throw new ArgumentNullException("validation");
            if (instance == null) throw new ArgumentNullException("instance");
            this.validation = validation;

            string column = validation.optString("column");
            StringBuilder whereKernel = new StringBuilder();
            // A row without an id yet (one added in a list's grid) is compared with every stored row.
            whereKernel.AppendFormat("[id]<>{0} And [{1}]='{2}'"
                , instance["id"] == DBNull.Value ? 0 : instance["id"]
                , column
                , instance[column].ToString().Replace("'", "''"));

            // Scope is a comma-separated list. Empty entries are skipped and brackets and spaces
            // are trimmed, so "org_id, [year]" adds conditions on [org_id] and [year]. The join
            // word is always And here, because the where text is never empty at this point.
            string[] scopeColumns = validation.optString("scope").Split(new char[] { ',' });
            for (int i = 0; i < scopeColumns.Length; i++)
            {
                if (!string.IsNullOrEmpty(scopeColumns[i]))
                {
                    whereKernel.AppendFormat(" {0} [{1}]='{2}'"
                      , whereKernel.Length > 0 ? "And" : ""
                      , scopeColumns[i].Trim(COLUMN_TRIM)
                      , instance[scopeColumns[i].Trim(COLUMN_TRIM)].ToString().Replace("'", "''"));
                }
            }

            ActiveRecordset ars = new ActiveRecordset(instance.Table.TableName);
            DataTable dtMatches = ars.Find(whereKernel.ToString()).Tables[0];

            // A null result table counts as no match, so the check passes.
            return (dtMatches == null || !(dtMatches.Rows.Count > 0));
        }

    }
}
