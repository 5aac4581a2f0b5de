/*
 * Updates inspected and passed quantities on request entries when an inspection bill is checked or
 * unchecked. DoOperate reads checkQty, passQty, the source bill number and the item from the bill
 * header. It then runs one UPDATE inside a transaction on QMICMOCKRequestEntry rows whose parent
 * request has that number and whose item matches.
 */
using System;
using System.Transactions;
using System.Data;
using Framework.ActiveRecord;

namespace Framework.Service
{
    class QcproStatusParser : StatusParserBase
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
            string type = datarow["type"].ToString().Trim().ToUpper();
            string tablename = string.Empty;
            string entryTablename = string.Empty;

            #region 库存不足判断

            try
            {
                #region 取得单据信息

                // A false result returns before anything is parsed or updated.
                bool canProceed = GetSpecBillSqlTableName(type, ref tablename, ref entryTablename);
                if (!canProceed)
                {
                    return;
                }
                #endregion

                // Each value is parsed from its text, and a null or empty field throws. The catch
                // below then rethrows it.
                decimal checkQty = decimal.Parse(datarow["checkQty"].ToString());
                decimal passQty = decimal.Parse(datarow["passQty"].ToString());
                decimal notPassQty = decimal.Parse(datarow["notPassQty"].ToString());

                string selBillNumber = datarow["selBillNo"].ToString();

                int item_Id = int.Parse(datarow["item_id"].ToString());

                #region  启用事务

                TransactionOptions option = new TransactionOptions();
                option.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
                option.Timeout = System.Transactions.TransactionManager.DefaultTimeout;
                using (TransactionScope transactionScope = new TransactionScope(System.Transactions.TransactionScopeOption.Required, option))
                {
                    string updateQcMoCKRequestSql = "";
                    if (check)
                    {
                        // On check, auxQCheckQty grows by checkQty and auxPassQty by passQty.
                        // auxUnQCheckQty is computed from the pre-update auxQCheckQty, which SQL
                        // Server's SET expressions read. Example: auxQty 100, auxQCheckQty 20 and
                        // checkQty 30 give 50 checked and 50 unchecked.
                        updateQcMoCKRequestSql = "UPDATE QMICMOCKRequestEntry "
                        + " SET auxQCheckQty = ISNULL(auxQCheckQty,0) + "
                        + checkQty + ", "
                        + " auxUnQCheckQty = ISNULL(auxQty,0) - ISNULL(auxQCheckQty,0) - " + checkQty + ","
                        + " auxPassQty = ISNULL(auxPassQty,0) + " + passQty
                        + " WHERE parent_id IN ( SELECT [id] FROM QMICMOCKRequest WHERE number = '" + selBillNumber.Replace("'", "''") + "') "
                        + "AND item_id = " + item_Id;
                    }
                    else
                    {
                        // This mirrors the check. With the same numbers starting from 50 checked,
                        // unchecking gives 20 checked and auxUnQCheckQty 100 - 50 + 30 = 80.
                        updateQcMoCKRequestSql = "UPDATE QMICMOCKRequestEntry "
                       + " SET auxQCheckQty = ISNULL(auxQCheckQty,0) - "
                       + checkQty + ", "
                       + " auxUnQCheckQty = ISNULL(auxQty,0) - ISNULL(auxQCheckQty,0) + " + checkQty + ", "
                       + " auxPassQty = ISNULL(auxPassQty,0) - " + passQty
                       + " WHERE parent_id IN ( SELECT [id] FROM QMICMOCKRequest WHERE number = '" + selBillNumber.Replace("'", "''") + "') "
                       + "AND item_id = " + item_Id;
                    }
                    // If no row matches the number and item, the statement updates nothing and
                    // raises no error.
                    ActiveRecordset.ExecuteNonQuery(updateQcMoCKRequestSql);

                    transactionScope.Complete();
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            #endregion
        }
    }
}
