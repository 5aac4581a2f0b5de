/*
 * Runs a pluggable pass over a DataSet before it is saved. Value parsers and validators are
 * registered by name. Verify looks each one up by the type string in a field's default or
 * validates entry of the dataset model. For every added or modified row of every model table,
 * parsers fill fields first and validators then check the resulting values. Failures are collected
 * across all tables and rows and thrown together as one ValidationException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Nii.JSON;

namespace Framework.ActiveRecord.Common
{
    /// <summary>
    /// 字段取值器：按模型字段 default 的 type（类名）为新增或修改的行生成字段值。
    /// </summary>
    public interface IValueParser
    {
        /// <summary>
        /// Returns the new field value; a null result is stored as DBNull.
        /// </summary>
        object Parse(JSONObject valueParser, object fieldValue, DataRow instance);
    }

    /// <summary>
    /// 字段验证器：按模型字段 validates 中各项的 type（类名）验证行。
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Returns false on failure. Verify reads Message from the same instance right after a
        /// failing call.
        /// </summary>
        bool Perform(JSONObject validation, object fieldValue, DataRow instance);
        string Message { get; }
    }

    public abstract class ValidatorBase : IValidator
    {
        /// <summary>最近一次 Perform 的验证定义。</summary>
        protected JSONObject validation;

        /// <summary>
        /// The base never sets validation, so each Perform override must store its definition there
        /// for Message to read; before that, Message has nothing to read.
        /// </summary>
        public abstract bool Perform(JSONObject validation, object fieldValue, DataRow instance);

        /// <summary>验证定义的 message，未给出时由 column 与 type 组成。</summary>
        public virtual string Message
        {
            // Example: column "name", type "Presence" and no message give "[name] 不符合 Presence
            // 规则".
            get { return validation.optString("message", string.Format("[{0}] 不符合 {1} 规则", validation.optString("column"), validation.optString("type"))); }
        }
    }

    /// <summary>
    /// 保存前的取值与验证，取值器与验证器以类名登记。
    /// </summary>
    public class VerifyService
    {
        private readonly Dictionary<string, IValueParser> parsers = new Dictionary<string, IValueParser>();
        private readonly Dictionary<string, IValidator> validators = new Dictionary<string, IValidator>();

        public void AddValueParser(string name, IValueParser parser)
        {
            // Registering a name again replaces the earlier entry; AddValidator works the same
            // way.
            parsers[name] = parser;
        }

        public void AddValidator(string name, IValidator validator)
        {
            validators[name] = validator;
        }

        /// <summary>
        /// 对 dataset 模型各表中新增或修改的行，先按字段 default 取值，再按字段 validates 验证；
        /// 有验证失败时抛出 ValidationException，带全部失败信息。
        /// </summary>
        public void Verify(DataSet ds, JSONObject model)
        {
            List<string> messages = new List<string>();
            JSONObject tables = model.optJSONObject("tables");
            for (int i = 0; i < tables.Count; i++)
            {
                DataTable table = ds.Tables[tables[i]];
                JSONObject fields = tables.optJSONObject(tables[i]).optJSONObject("fields");
                // Model tables absent from the DataSet, or without a fields entry, are skipped.
                if (table == null || fields == null) continue;
                foreach (DataRow row in table.Rows)
                {
                    // Unchanged and deleted rows are neither parsed nor validated.
                    if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified) continue;
                    for (int j = 0; j < fields.Count; j++)
                    {
                        JSONObject parser = Field(fields, j, table, "default") as JSONObject;
                        // Only object-valued defaults whose type is registered run here. Scalar
                        // defaults were already copied into column defaults by
                        // ActiveRecordor.Find.
                        if (parser != null && parsers.ContainsKey(parser.optString("type")))
                            row[fields[j]] = parsers[parser.optString("type")].Parse(parser, row[fields[j]], row) ?? DBNull.Value;
                    }
                    for (int j = 0; j < fields.Count; j++)
                    {
                        JSONArray validates = Field(fields, j, table, "validates") as JSONArray;
                        for (int k = 0; validates != null && k < validates.Count; k++)
                        {
                            JSONObject validation = validates.optJSONObject(k);
                            IValidator validator;
                            // A validation whose type is not registered is skipped and never fails
                            // the row.
                            if (validation != null && validators.TryGetValue(validation.optString("type"), out validator)
                                && !validator.Perform(validation, row[fields[j]], row))
                                messages.Add(validator.Message);
                        }
                    }
                }
            }
            // Thrown after all rows are checked, so one exception carries every failure.
            if (messages.Count > 0) throw new ValidationException(messages);
        }

        /// <summary>字段定义的 key 项；表中没有该列时为 null。</summary>
        private static object Field(JSONObject fields, int index, DataTable table, string key)
        {
            JSONObject field = fields.optJSONObject(fields[index]);
            // Fields whose column the table lacks return null, so row[fields[j]] is never read for
            // a missing column.
            return field != null && table.Columns.Contains(fields[index]) ? field.opt(key) : null;
        }
    }

    /// <summary>
    /// 保存前验证失败。
    /// </summary>
    [Serializable]
    public class ValidationException : Exception
    {
        private readonly string[] messages;

        public ValidationException(IEnumerable<string> messages)
            : base(string.Join(Environment.NewLine, messages))
        {
            // The messages are copied into an array; the base message already joined them with
            // newlines.
            this.messages = new List<string>(messages).ToArray();
        }

        public string[] ValidationErrorMessages
        {
            get { return messages; }
        }
    }
}
