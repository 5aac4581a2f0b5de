/*
 * Always returns the ${UserNumber} token as parsed by StringParser, ignoring the configuration,
 * the current field value and the row.
 */
using Nii.JSON;
using System.Data;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.ActiveRecord.Common
{
    public class UserNumber : IValueParser
    {
        #region IValueParser 成员

        public object Parse(JSONObject valueParser, object fieldValue, DataRow instance)
        {
            return StringParser.Parse("${UserNumber}");
        }

        #endregion
    }
}
