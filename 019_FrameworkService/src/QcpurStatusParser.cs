/*
 * Posts a purchase inspection result back to the inspection-request lines. On audit, the checked,
 * passed and failed quantities are added to every POInStockEntry of the request bill named in
 * selBillNo that has the same item. On unaudit they are subtracted. The quantities are parsed
 * before the transaction opens. A failed parse or SQL error is rethrown as a plain Exception with
 * the same message.
 */
using System;
using System.Data;
using System.Transactions;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 采购检验单。
    /// </summary>
    class QcpurStatusParser : StatusParserBase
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
                
                // When the base lookup fails for this type, nothing is posted.
                bool r = GetSpecBillSqlTableName(iType, ref tableName, ref hasOne_name);
                if (!r)
                   return;

                decimal checkQty = decimal.Parse(datarow["checkQty"].ToString());
                decimal passQty = decimal.Parse(datarow["passQty"].ToString());
                decimal notPassQty = decimal.Parse(datarow["notPassQty"].ToString());
                // Single quotes are doubled because the number is pasted into a SQL string
                // literal.
                string checkReqBillNo = datarow["selBillNo"].ToString().Replace("'", "''");
                int item_id = int.Parse(datarow["item_id"].ToString());

                TransactionOptions options = new TransactionOptions();
                options.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                options.Timeout = TransactionManager.DefaultTimeout;
                using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, options))
                {
                    string sql = "";

                    if (check)
                    {
                        sql += "UPDATE POInStockEntry  SET auxQCheckQty = ISNULL(auxQCheckQty,0) + " + checkQty + ", ";
                        // SET expressions read the row's values from before the update, so the
                        // unchecked quantity becomes auxQty minus the new checked total. Example:
                        // auxQty 100, auxQCheckQty 30, checkQty 20 gives auxQCheckQty 50 and
                        // auxUnQCheckQty 50.
                        sql += " auxUnQCheckQty = ISNULL(auxQty,0) - ISNULL(auxQCheckQty,0) - " + checkQty + ",";
                        sql += " auxPassQty = ISNULL(auxPassQty,0) + " + passQty + ", auxNotPassQty = ISNULL(auxNotPassQty,0) + " + notPassQty;
                        sql += " WHERE parent_id IN ( SELECT [id] FROM POInStock WHERE number = '" + checkReqBillNo + "') AND item_id = " + item_id;
                    }
                    else
                    {
                        sql += "UPDATE POInStockEntry  SET auxQCheckQty = ISNULL(auxQCheckQty,0) - " + checkQty + ", ";
                        // Reverses the audit. From 50 checked, checkQty 20 gives auxQCheckQty 30
                        // and auxUnQCheckQty 100 − 50 + 20 = 70.
                        sql += " auxUnQCheckQty = ISNULL(auxQty,0) - ISNULL(auxQCheckQty,0) + " + checkQty + ", ";
                        sql += " auxPassQty = ISNULL(auxPassQty,0) - " + passQty + ", auxNotPassQty = ISNULL(auxNotPassQty,0) - " + notPassQty;
                        sql += " WHERE parent_id IN ( SELECT [id] FROM POInStock WHERE number = '" + checkReqBillNo + "') AND item_id = " + item_id;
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
