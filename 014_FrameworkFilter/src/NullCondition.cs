/*
 * Inserts the operate text as given after "is", giving e.g. "[t].[c] is NOT NULL".
 */
using Nii.JSON;

namespace Framework.Filter
{
    class NullCondition : ConditionBase
    {
        public override string Build( JSONObject field ) {
            base.Build(field);
            return string.Format(" {0} is {1} ", column, operate);
        }
    }
}
