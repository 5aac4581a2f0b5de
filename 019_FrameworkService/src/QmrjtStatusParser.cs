/*
 * Applies the handling decision of a rejection bill. Auditing closes the referenced inspection
 * bill (ICQCBill status CO). When the handling text is '让步接收', it also writes the rejected
 * quantity as auxConPassQty on the request bill's lines with the same item. Unaudit sets the
 * inspection bill back to CK and, for that handling, resets auxConPassQty to 0. The statements go
 * as one batch in one read-committed transaction.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 报检单操作
    /// </summary>
    class QmrjtStatusParser : StatusParserBase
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
            string iType = datarow["type"].ToString().Trim().ToUpper();
            string tableName = string.Empty, hasOne_name = string.Empty;
            try
            {

                bool r = GetSpecBillSqlTableName(iType, ref tableName, ref hasOne_name);
                if (!r)
                    return;

                // rejectQty must parse as a decimal and item_id as an int; a failure throws before
                // the transaction opens.
                decimal qty = decimal.Parse(datarow["rejectQty"].ToString());
                // selBillNo names the inspection bill and checkReqBillNo the request bill; both
                // have quotes doubled for SQL literals.
                string checkBillNo = datarow["selBillNo"].ToString().Replace("'", "''");
                string checkReqBillNo = datarow["checkReqBillNo"].ToString().Replace("'", "''");
                string opinion = datarow["defectHandling_name"].ToString();
                int item_id = int.Parse(datarow["item_id"].ToString());

                TransactionOptions options = new TransactionOptions();
                options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                options.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, options))
                {
                    string sql = "";
                    if (check)
                    {
                        // Only an exact match of the handling name triggers the quantity write;
                        // any other text only changes the status.
                        if (opinion == "让步接收")
                        {
                            // Assigns rather than adds, so auditing again overwrites with the
                            // current rejectQty, and unaudit resets it to 0.
                            sql += "UPDATE POInStockEntry  SET auxConPassQty = " + qty;
                            sql += " WHERE parent_id IN ( SELECT [id] FROM POInStock WHERE number = '" + checkReqBillNo + "') AND item_id = " + item_id;
                            // The leading space separates this second statement from the first in
                            // the same batch.
                            sql += " UPDATE ICQCBill SET [status] = 'CO' WHERE number = '" + checkBillNo + "'";
                        }
                        else
                            sql += " UPDATE ICQCBill SET [status] = 'CO' WHERE number = '" + checkBillNo + "'";
                    }
                    else
                    {
                        if (opinion == "让步接收")
                        {
                            sql += "UPDATE POInStockEntry  SET auxConPassQty = 0";
                            sql += " WHERE parent_id IN ( SELECT [id] FROM POInStock WHERE number = '" + checkReqBillNo + "') AND item_id = " + item_id;
                            sql += " UPDATE ICQCBill SET [status] = 'CK' WHERE number = '" + checkBillNo + "'";
                        }
                        else
                            sql += " UPDATE ICQCBill SET [status] = 'CK' WHERE number = '" + checkBillNo + "'";
                    }

                    ActiveRecordset.ExecuteNonQuery(sql);
                    ts.Complete();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

    }
}
