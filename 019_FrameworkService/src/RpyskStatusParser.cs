/*
 * Maps this bill type's status changes onto DoOperate. OP→CK and an explicit check pass true and
 * 1, CK→OP and an explicit uncheck pass false and -1, and every other status pair does nothing.
 */
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 预收款单审核/反审核
    /// </summary>
    internal class RpyskStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP") 
            {
                DoOperate(false, -1);
            }
        }

        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
            {
                DoOperate(true, 1);
            }
            else
            {
                DoOperate(false, -1);
            }
        }



        protected void DoOperate(bool check, int dc)
        {
            
        }
    }

}
