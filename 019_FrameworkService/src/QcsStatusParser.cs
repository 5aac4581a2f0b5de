/*
 * Maps the OP-to-CK and CK-to-OP status changes, and explicit check or uncheck calls, to
 * DoOperate. Its body is empty, so no path changes any data, and other status pairs do nothing at
 * all.
 */
using Framework.ActiveRecord;
using System.Transactions;

namespace Framework.Service
{
    class QcsStatusParser : StatusParserBase
    {
        public override void Operate()
        {
            if (oldStatus == "OP" && newStatus == "CK")
            {
                this.DoOperate(true, 1);
            }
            else if (oldStatus == "CK" && newStatus == "OP")
            {
                this.DoOperate(false, -1);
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
