/*
 * Maps a bill's status change or an explicit check/uncheck request onto DoOperate: OP to CK, or a
 * check request, passes true with 1; CK to OP, or an uncheck request, passes false with -1. Any
 * other status pair does nothing.
 */
using Framework.ActiveRecord;

namespace Framework.Service
{
    class CheckStatusParser : StatusParserBase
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
