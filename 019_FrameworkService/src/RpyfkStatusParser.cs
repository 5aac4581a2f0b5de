/*
 * Routes audit of the prepayment bill (OP to CK, or OperateBill(true)) and unaudit to DoOperate.
 * DoOperate's body is empty, so neither direction changes any data or raises an error here.
 */
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 存货预付款
    /// </summary>
    class RpyfkStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
                DoOperate(true, 1);
            else if (oldStatus == "CK" && newStatus == "OP")
                DoOperate(false, -1);
        }

        /// <summary>
        /// 审核/反审核单据。
        /// </summary>
        /// <param name="bIsCheck">是否审核状态</param>
        public override void OperateBill(bool bIsCheck)
        {
            if (bIsCheck)
                DoOperate(true, 1);
            else
                DoOperate(false, -1);
        }
        protected void DoOperate(bool check, int dc)
        {
        }


    }

}
