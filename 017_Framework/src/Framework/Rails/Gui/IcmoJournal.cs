/*
 * Adds production-order workflow actions to a journal list of bills: confirm and unconfirm,
 * release and unrelease, generating the next level of orders, and picking material. The four
 * confirm and release entry points check for a selection and ask the user. They then hand off to
 * ConfirmOperate or ReleaseOperate, which use AllSelectedIn to require every selected row to be in
 * one status. Those methods then run SQL per row while changing each row's FStatus in memory,
 * persist the rows with Activerecordor.Save and reload with RefreshData. Edit and delete are
 * limited to Planed orders, and ChangeUiState enables the toolbar items whenever any row is
 * selected.
 */
using System;
using System.Data;
using System.Windows.Forms;


using Nii.JSON;

using Framework.Base.Gui;
using Framework.Base;
using Framework.Kernel;

using Framework.ActiveRecord;


namespace Framework.Rails.Gui
{
    public class IcmoJournal : Journal
    {
        /// <summary>
        /// 确认任务
        /// </summary>
        public void ConfirmSelectedBill()
        {
            try
            {
                if (this.BillSelectedRowCollection != null)
                {
                    // Nothing happens when the user declines. ConfirmOperate handles its own
                    // exceptions, so the catch below only sees failures from the question itself
                    // or from reading the selection.
                    if (MessageService.AskQuestion(this, "确实要“确认”所选生产任务单吗?"))
                    {
                        this.ConfirmOperate(true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 取消确认任务
        /// </summary>
        public void UnConfirmSelectedBill()
        {
            try
            {
                if (this.BillSelectedRowCollection != null)
                {
                    if (MessageService.AskQuestion(this, "确实要“反确认”所选生产任务单吗?"))
                    {
                        // Passing false runs the reverse path, which also deletes the work bills
                        // and material bill made on confirm and gives the quantity back to the
                        // sales order.
                        this.ConfirmOperate(false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 下达任务
        /// </summary>
        public void ReleaseSelectedBill()
        {
            try
            {

                if (this.BillSelectedRowCollection != null)
                {
                    if (MessageService.AskQuestion(this, "确实要“下达”所选生产任务单吗?"))
                    {
                        // ReleaseOperate(true) requires every selected order to be Committed and
                        // moves it to Released.
                        this.ReleaseOperate(true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 取消下达任务
        /// </summary>
        public void UnReleaseSelectedBill()
        {
            try
            {
                if (this.BillSelectedRowCollection != null)
                {
                    if (MessageService.AskQuestion(this, "确实要“反下达”所选生产任务单吗?"))
                    {
                        // Passing false moves Released orders back to Committed and reopens their
                        // PPBOM rows.
                        this.ReleaseOperate(false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>Whether every selected order has that status; checked before any is changed.</summary>
        private bool AllSelectedIn(BillStatus status)
        {
            // Each item is cast to DataRow, and FStatus goes through Convert.ToInt32, so a DBNull
            // status throws and the caller's catch reports it.
            foreach (object dr in this.BillSelectedRowCollection)
            {
                if (Convert.ToInt32(((DataRow)dr)["FStatus"]) != (int)status)
                    return false;
            }
            // An empty selection passes, so the operations then change no rows but still save,
            // refresh and show the success message.
            return true;
        }

        /// <summary>
        /// Moves the selected orders Planned to Committed when confirm is true, or back when false.
        /// The stored procedures and SQL run at once, one row at a time, but the row status is only
        /// written by the Save at the end. Every row's status is checked first, both ways.
        /// </summary>
        protected void ConfirmOperate(bool confirm)
        {
            try
            {
                using (WaitCursor cursor = new WaitCursor(DateTime.Now))
                {
                    int ICMOID = 0;
                    int ICMBomID = 0;
                    int rount = 0;
                    int iStockUpdateFlag = 0;
                    string sqlText = string.Empty;
                    string sqlTextTmp = string.Empty;
                    // The ${UserId} token is resolved by StringParser and must parse as an
                    // integer; otherwise int.Parse throws and the outer catch shows the message.
                    int currentuserid = int.Parse(StringParser.Parse("${UserId}"));


                    #region 由用户选择条件


                    if (confirm)
                    {
                        if (!AllSelectedIn(BillStatus.Planed))
                        {
                            StatusBarService.SetMessage("确认生产任务单失败，只能确认处于“计划”状态的生产任务单！", MessageType.Warning);
                            return;
                        }

                        foreach (object dr in this.BillSelectedRowCollection)
                        {
                            DataRow row = (DataRow)dr;

                            if (Convert.ToInt32(row["FStatus"]) == (int)BillStatus.Planed)
                            {
                                // checkStatus and confirmDate change together with FStatus; the
                                // unconfirm path resets all three.
                                row["FStatus"] = (int)BillStatus.Committed;
                                row["checkStatus"] = 1;
                                row["confirmDate"] = DateTime.Now;

                                ICMOID = Convert.ToInt32(row["id"]);
                                ICMBomID = Convert.ToInt32(row["icbom_id"]);

                                // For order id 17, icbom_id 5 and user 3 this builds " EXEC
                                // p_ICMOMakePPBom 17,5,3" followed by a line break; the ids come
                                // straight from the row as integers.
                                sqlTextTmp = " EXEC p_ICMOMakePPBom " + ICMOID + "," + ICMBomID + "," + currentuserid + Environment.NewLine;
                                sqlText = sqlTextTmp;
                                iStockUpdateFlag = ActiveRecordset.ExecuteNonQuery(sqlText);

                                // The work-bill procedure runs only for orders with a Routing_id;
                                // the unconfirm path deletes SHWorkBill rows under the same
                                // condition.
                                if (row["Routing_id"] != System.DBNull.Value)
                                {
                                    sqlTextTmp = " EXEC p_ICMOMakeSHWorkBill " + ICMOID + "," + currentuserid + Environment.NewLine;
                                    sqlText = sqlTextTmp;
                                    iStockUpdateFlag = ActiveRecordset.ExecuteNonQuery(sqlText);
                                }

                            }
                            else
                            {
                                StatusBarService.SetMessage("确认生产任务单失败，只能确认处于“计划”状态的生产任务单！", MessageType.Warning);
                                return;
                            }
                        }

                    }
                    else
                    {
                        if (!AllSelectedIn(BillStatus.Committed))
                        {
                            StatusBarService.SetMessage("反确认生产任务单失败，只能反确认处于“确认”状态的生产任务单！", MessageType.Warning);
                            return;
                        }

                        foreach (object dr in this.BillSelectedRowCollection)
                        {
                            DataRow row = (DataRow)dr;

                            if (Convert.ToInt32(row["FStatus"]) == (int)BillStatus.Committed)
                            {

                                // The order number links ICStockBill rows through selBillNo;
                                // single quotes are doubled so the number can sit inside the SQL
                                // literal.
                                string number = row["number"].ToString();

                                ICMOID = Convert.ToInt32(row["id"]);
                                ICMBomID = Convert.ToInt32(row["icbom_id"]);

                                sqlText = "";

                                // 判断是否存在关联的生产领料单。
                                sqlText = sqlText + " SELECT 1 FROM ICStockBill WHERE tranType = 24 AND selTranType_id = 85 AND selBillNo = '" + number.Replace("'", "''") + "'";
                                DataSet Exists_IcStockBill = ActiveRecordset.ExecuteDataSet(sqlText);
                                // Any matching stock bill blocks the whole action; returning here
                                // also skips the Save and RefreshData at the end.
                                if (Exists_IcStockBill != null && Exists_IcStockBill.Tables[0].Rows.Count > 0)
                                {
                                    StatusBarService.SetMessage("反确认生产任务单失败，还存在关联的生产领料单！", MessageType.Warning);
                                    return;
                                }

                                if (row["Routing_id"] != System.DBNull.Value)
                                {
                                    //判断是否存在已关闭的工序计划单。
                                    sqlText = "";
                                    sqlText = sqlText + " select top 1 status from SHWorkBillEntry  " + Environment.NewLine;
                                    sqlText = sqlText + " where parent_id in(select id from SHWorkBill where icmo_id = " + ICMOID + ") " + Environment.NewLine;
                                    sqlText = sqlText + " and status = 2  " + Environment.NewLine;
                                    DataSet Exists_WorkBillEntry_Closed = null;
                                    DataTable dtTemp = null;
                                    Exists_WorkBillEntry_Closed = ActiveRecordset.ExecuteDataSet(sqlText);
                                    // A SHWorkBillEntry with status 2 under any of this order's
                                    // SHWorkBill rows stops the action before anything is deleted.
                                    if (Exists_WorkBillEntry_Closed != null && Exists_WorkBillEntry_Closed.Tables[0].Rows.Count > 0)
                                    {
                                        StatusBarService.SetMessage("反确认生产任务单失败，存在关联的已关闭的工序计划单！", MessageType.Warning);
                                        return;
                                    }

                                    //删除工序计划单分录
                                    sqlText = "";
                                    // Entries are deleted before their SHWorkBill headers, both in
                                    // one batch.
                                    sqlText = sqlText + " delete from SHWorkBillEntry WHERE parent_id in(select id from SHWorkBill where icmo_id =" + ICMOID + " ) and status <> 2  " + Environment.NewLine;
                                    sqlText = sqlText + " delete from SHWorkBill where icmo_id = " + ICMOID + Environment.NewLine;
                                    iStockUpdateFlag = ActiveRecordset.ExecuteNonQuery(sqlText);
                                }

                                // Resets the same three columns the confirm path sets, with
                                // confirmDate back to DBNull.
                                row["FStatus"] = (int)BillStatus.Planed;
                                row["checkStatus"] = 0;
                                row["confirmDate"] = System.DBNull.Value;

                                //删除生产用料单、更改生产任务单辅助数量和销售订单数量

                                sqlText = "";
                                sqlText = sqlText + " DECLARE @PPBOMID INT " + Environment.NewLine;
                                sqlText = sqlText + " DECLARE @SOBillID INT " + Environment.NewLine;
                                sqlText = sqlText + " DECLARE @SOEntryID INT " + Environment.NewLine;
                                sqlText = sqlText + " DECLARE @AuxQty Decimal(28,2) " + Environment.NewLine;
                                // The batch finds the order's PPBOM id, deletes its entries and
                                // then its header, and reads auxQty and the sales order link from
                                // ICMO. If no PPBOM row exists, @PPBOMID stays NULL and both
                                // deletes match no rows.
                                sqlText = sqlText + " SELECT @PPBOMID = [id] FROM ppbom WHERE ICMO_id = " + ICMOID + Environment.NewLine;
                                sqlText = sqlText + " DELETE FROM PPBOMEntry WHERE parent_id = @PPBOMID " + Environment.NewLine;
                                sqlText = sqlText + " DELETE FROM PPBOM WHERE id = @PPBOMID " + Environment.NewLine;
                                sqlText = sqlText + " SELECT @AuxQty = auxQty,@SOBillID = selBillID,@SOEntryID = selBillEntryID FROM ICMO WHERE [id] = " + ICMOID + Environment.NewLine;
                                // Moves the order quantity from committed back to uncommitted on
                                // the linked sales order entry, with NULL counted as 0:
                                // auxBCommitQty 10, auxBUnCommitQty 0 and auxQty 4 become 6 and 4.
                                sqlText = sqlText + " UPDATE SEOrderEntry SET auxBCommitQty = ISNULL(auxBCommitQty,0) - @AuxQty, auxBUnCommitQty =  ISNULL(auxBUnCommitQty,0)+ @AuxQty " + Environment.NewLine;
                                sqlText = sqlText + " WHERE [parent_id] = @SOBillID AND entryID = @SOEntryID " + Environment.NewLine;
                                iStockUpdateFlag = ActiveRecordset.ExecuteNonQuery(sqlText);
                            }
                            else
                            {
                                StatusBarService.SetMessage("反确认生产任务单失败，只能反确认处于“确认”状态的生产任务单！", MessageType.Warning);
                                return;
                            }
                        }
                    }


                    // 保存提交。
                    DataSet returnDataSet = this.Activerecordor.Save(false);
                    // Save reports failure through an "error" extended property rather than by
                    // throwing. Turning it into an exception sends it to the catch below, which
                    // logs and shows it, and the refresh is skipped.
                    if (returnDataSet.ExtendedProperties.Contains("error"))
                        throw new Exception(returnDataSet.ExtendedProperties["error"].ToString());

                    // Reloading happens only after a save without an error property.
                    this.RefreshData();
                    // The success text is a ${res:...} resource token chosen by direction.
                    StatusBarService.SetMessage((confirm) ? "${res:MainWindow.StatusBar.ConfirmICMOSuccessfulMessage}" : "${res:MainWindow.StatusBar.UnConfirmICMOSuccessfulMessage}", MessageType.Promotion);

                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                // Every failure in either branch, including the rethrown save error, ends here and
                // is logged and shown in a message box rather than on the status bar.
                LoggingService.Error(ex);
                MessageService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Moves the selected orders from Committed to Released when release is true, or back when
        /// false. Each order's PPBOM rows are updated at once, and the order rows are written by
        /// the final Save. Every row must be in the source status first.
        /// </summary>
        protected void ReleaseOperate(bool release)
        {
            try
            {
                using (WaitCursor cursor = new WaitCursor(DateTime.Now))
                {
                    int ICMOID = 0;
                    int rount = 0;
                    string sqlText = string.Empty;
                    int currentuserid = int.Parse(StringParser.Parse("${UserId}"));

                    #region 由用户控制

                    if (release)
                    {
                        if (!AllSelectedIn(BillStatus.Committed))
                        {
                            StatusBarService.SetMessage("下达生产任务单失败，只能下达处于“确认”状态的生产任务单！", MessageType.Warning);
                            return;
                        }

                        foreach (object dr in this.BillSelectedRowCollection)
                        {
                            DataRow row = (DataRow)dr;
                            // An order that is not Committed stops the action before any
                            // material bill update.
                            if (Convert.ToInt32(row["FStatus"]) == (int)BillStatus.Committed)
                            {
                                // Release stamps commitDate; unrelease clears it back to DBNull.
                                row["FStatus"] = (int)BillStatus.Released;
                                row["commitDate"] = DateTime.Now;

                                ICMOID = Convert.ToInt32(row["id"]);

                                // Marks the order's PPBOM rows with FStatus 2, status 'CK', the
                                // current user as check_id and the server time. The unrelease
                                // branch writes FStatus 1, 'OP', check_id 0 and a NULL check_on.
                                sqlText = " UPDATE PPBOM SET FStatus = 2,[status] = 'CK',check_id = " + currentuserid + ",check_on = GETDATE() WHERE [ICMO_id] = " + ICMOID + Environment.NewLine;
                                rount = ActiveRecordset.ExecuteNonQuery(sqlText);
                            }
                            else
                            {
                                StatusBarService.SetMessage("下达生产任务单失败，只能下达处于“确认”状态的生产任务单！", MessageType.Warning);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (!AllSelectedIn(BillStatus.Released))
                        {
                            StatusBarService.SetMessage("反下达生产任务单失败，只能反下达处于“下达”状态的生产任务单！", MessageType.Warning);
                            return;
                        }

                        foreach (object dr in this.BillSelectedRowCollection)
                        {
                            DataRow row = (DataRow)dr;
                            if (Convert.ToInt32(row["FStatus"]) == (int)BillStatus.Released)
                            {
                                row["FStatus"] = (int)BillStatus.Committed;
                                row["commitDate"] = System.DBNull.Value;

                                ICMOID = Convert.ToInt32(row["id"]);

                                sqlText = " UPDATE PPBOM SET FStatus = 1,[status] = 'OP',check_id = 0,check_on = NULL WHERE [ICMO_id] = " + ICMOID + Environment.NewLine;
                                rount = ActiveRecordset.ExecuteNonQuery(sqlText);
                            }
                            else
                            {
                                StatusBarService.SetMessage("反下达生产任务单失败，只能反下达处于“下达”状态的生产任务单！", MessageType.Warning);
                                return;
                            }
                        }
                    }

                    // 保存提交。
                    DataSet returnDataSet = this.Activerecordor.Save(false);
                    // Same error convention as ConfirmOperate: an "error" property becomes an
                    // exception for the catch below.
                    if (returnDataSet.ExtendedProperties.Contains("error"))
                        throw new Exception(returnDataSet.ExtendedProperties["error"].ToString());

                    this.RefreshData();
                    StatusBarService.SetMessage((release) ? "${res:MainWindow.StatusBar.ReleaseICMOSuccessfulMessage}" : "${res:MainWindow.StatusBar.UnReleaseICMOSuccessfulMessage}", MessageType.Promotion);

                    #endregion
                }

            }
            catch (System.Exception ex)
            {
                LoggingService.Error(ex);
                MessageService.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// 生成下级1级任务单
        /// </summary>
        public void MakeSubICMOBill()
        {
            try
            {
                using (WaitCursor cursor = new WaitCursor(DateTime.Now))
                {
                    int ICMOID = 0;
                    string sqlText = string.Empty;
                    DataSet objData = null;
                    DataTable dt = null;
                    int currentuserid = int.Parse(StringParser.Parse("${UserId}"));
                    string FSubBillNos = string.Empty;

                    #region 由用户控制

                    // Rows are handled one by one with no status pass beforehand. A row that fails
                    // stops the loop after earlier rows have already generated their sub-orders,
                    // and the final message and refresh are then skipped.
                    foreach (DataRow dr in this.BillSelectedRowCollection)
                    {
                        if (Convert.ToInt32(dr["FStatus"]) == (int)BillStatus.Released)
                        {
                            ICMOID = Convert.ToInt32(dr["id"]);

                            // 判断是否已经生成下一级生产任务单。
                            sqlText = " SELECT 1 FROM ICMO WHERE parent_id = " + ICMOID;
                            // Any ICMO row whose parent_id is this order means sub-orders already
                            // exist, which blocks generating them again.
                            objData = ActiveRecordset.ExecuteDataSet(sqlText);
                            if (objData != null)
                            {
                                dt = objData.Tables[0];
                                if (dt.Rows.Count > 0)
                                {
                                    StatusBarService.SetMessage("所选的任务单已经生成过下一级生产任务单，不能重复生成！", MessageType.Warning);
                                    return;
                                }
                            }

                            // 生成下一级生产任务单
                            sqlText = " EXEC p_ICMOMakeSubICMO " + ICMOID + ",1," + currentuserid + Environment.NewLine;
                            // p_ICMOMakeSubICMO is called with the order id, 1 and the user id;
                            // each returned row carries the FSubBillNo of one new order.
                            objData = ActiveRecordset.ExecuteDataSet(sqlText);
                            if (objData != null)
                            {
                                dt = objData.Tables[0];
                                if (dt.Rows.Count > 0)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        // Builds the list shown at the end: for sub-order numbers
                                        // A and B the text becomes A and a line break, then a
                                        // comma, B and another line break.
                                        if (string.IsNullOrEmpty(FSubBillNos))
                                        {
                                            FSubBillNos = (dt.Rows[i]["FSubBillNo"].ToString()) + Environment.NewLine;
                                        }
                                        else
                                        {
                                            FSubBillNos = FSubBillNos + "," + (dt.Rows[i]["FSubBillNo"].ToString()) + Environment.NewLine;
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty result means the procedure made no sub-order, and
                                    // it is reported as the order being lowest level.
                                    StatusBarService.SetMessage("生成下一级生产任务单失败，所选的任务单已是最下级！", MessageType.Warning);
                                    return;
                                }
                            }
                            else
                            {
                                StatusBarService.SetMessage("生成下一级生产任务单失败，所选的任务单已是最下级！", MessageType.Warning);
                                return;
                            }
                        }
                        else
                        {
                            StatusBarService.SetMessage("生成下一级生产任务单失败，只能对处于“下达”状态的生产任务单进行操作！", MessageType.Warning);
                            return;
                        }
                    }
                    // Lists the numbers gathered across all selected orders.
                    MessageService.ShowMessage("成功生成以下生成任务单:" + Environment.NewLine + FSubBillNos);

                    // 刷新操作
                    this.RefreshData();

                    #endregion
                }

            }
            catch (System.Exception ex)
            {
                LoggingService.Error(ex);
                MessageService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Creates a material picking bill for each selected Released order through
        /// p_ICMOMakeSCOUT, then opens one bill in the SCOUT view.
        /// </summary>
        public void PickItemOperate()
        {
            try
            {
                using (WaitCursor cursor = new WaitCursor(DateTime.Now))
                {
                    int ICMOID = 0;
                    int SCOUTID = 0;
                    string sqlText = string.Empty;
                    DataSet objData = null;
                    int currentuserid = int.Parse(StringParser.Parse("${UserId}"));

                    #region 由用户控制


                    foreach (DataRow dr in this.BillSelectedRowCollection)
                    {
                        if (Convert.ToInt32(dr["FStatus"]) == (int)BillStatus.Released)
                        {
                            ICMOID = Convert.ToInt32(dr["id"]);
                            sqlText = " EXEC p_ICMOMakeSCOUT " + ICMOID + "," + currentuserid + Environment.NewLine;
                            objData = ActiveRecordset.ExecuteDataSet(sqlText);
                            if (objData != null)
                            {
                                // Reads FSCOUTID from the first row, and an empty result table
                                // makes Rows[0] throw into the catch. SCOUTID is overwritten per
                                // order, so only the last selected order's bill id is kept and
                                // opened.
                                SCOUTID = Convert.ToInt32(objData.Tables[0].Rows[0]["FSCOUTID"]);
                            }
                            else
                            {
                                StatusBarService.SetMessage("领料操作失败，生成生产领料单时出现错误！", MessageType.Warning);
                                return;
                            }
                        }
                        else
                        {
                            StatusBarService.SetMessage("领料操作失败，只能对处于“下达”状态的生产任务单进行领料！", MessageType.Warning);
                            return;
                        }
                    }

                    //打开生产领料单
                    if (SCOUTID > 0)
                    {
                        // Opens the bill for editing with BillStatus "OP" and IsRedBill false.
                        ViewService.Show("SCOUT", new JSONObject().put("id", SCOUTID).put("OpenType", "Edit").put("BillStatus", "OP").put("IsRedBill",false));
                    }
                    else
                    {
                        // A SCOUTID of 0 or below from the last order, or an empty selection that
                        // leaves it at 0, is reported as material already fully picked.
                        StatusBarService.SetMessage("领料操作失败，所选的生产任务单已领完料,不能重复领料！", MessageType.Warning);
                        return;
                    }
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                LoggingService.Error(ex);
                MessageService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// 打开当前选中单据
        /// </summary>
        protected override void OpenCurrentBill(DefaultView.BillOpenType openType)
        {
            try
            {
                // Requires SelectedDataRow and a non-empty SelectedViewName; otherwise nothing
                // opens and no message is shown.
                if (this.SelectedDataRow != null)
                {
                    using (WaitCursor cursor = new WaitCursor(DateTime.Now))
                    {
                        string viewName = this.SelectedViewName;
                        if (!string.IsNullOrEmpty(viewName))
                        {
                            DataRow currentDataRow = this.SelectedRow;
                            // The cast unboxes id directly, so a column that is not Int32 throws
                            // InvalidCastException, which is reported on the status bar.
                            int currentId = (int)this.SelectedRow["id"];
                            // The local BillStatus shadows the enum name and is passed as an empty
                            // string, and IsRedBill is passed as false.
                            string BillStatus = string.Empty;
                            bool IsRedBill = false;
                            ViewService.Show(viewName, new JSONObject().put("id", currentId).put("OpenType", openType).put("BillStatus", BillStatus).put("IsRedBill",IsRedBill));
                        }

                    }
                }

            }
            catch (System.Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <returns></returns>
        public override bool DeleteRecord()
        {

            // If any selected order is not Planed, nothing is deleted and false is returned;
            // otherwise base.DeleteRecord runs.
            foreach (DataRow dr in this.BillSelectedRowCollection)
            {
                if (Convert.ToInt32(dr["FStatus"]) != (int)BillStatus.Planed)
                {
                    StatusBarService.SetMessage("删除操作失败，只能删除处于“计划”状态的生产任务单！", MessageType.Warning);
                    return false;
                }
            }

            return base.DeleteRecord();
        }

        /// <summary>
        /// 编辑当前单据
        /// </summary>
        public override void EditCurrentBill()
        {
            // Editing is refused for the whole selection if any selected order is not Planed.
            foreach (DataRow dr in this.BillSelectedRowCollection)
            {
                if (Convert.ToInt32(dr["FStatus"]) != (int)BillStatus.Planed)
                {
                    StatusBarService.SetMessage("只能修改处于“计划”状态的生产任务单！", MessageType.Warning);
                    return;
                }
            }

            base.EditCurrentBill();
        }

        public override void ChangeUiState()
        {
            base.ChangeUiState();
            // Items are looked up by name through xmlLoader. The as casts yield null when an item
            // is missing or of another type, and those items are left alone.
            ToolStripSplitButton toolStripMenuConfirm = this.xmlLoader.Get("ToolStripConfirm") as ToolStripSplitButton;
            ToolStripMenuItem toolStripUnConfirmMenu = this.xmlLoader.Get("ToolStripUnConfirm") as ToolStripMenuItem; // 工具栏“反确认”
            ToolStripSplitButton toolStripMenuUnReleased = this.xmlLoader.Get("ToolStripReleased") as ToolStripSplitButton;
            ToolStripMenuItem toolStripUnReleasedMenu = this.xmlLoader.Get("ToolStripUnReleased") as ToolStripMenuItem;
            ToolStripSplitButton toolStripExpand = this.xmlLoader.Get("ToolStripExpand") as ToolStripSplitButton;
            ToolStripMenuItem toolStripSingleMenu = this.xmlLoader.Get("ToolStripSingleExpand") as ToolStripMenuItem;
            ToolStripMenuItem toolStripMultiExpandMenu = this.xmlLoader.Get("ToolStripMultiExpand") as ToolStripMenuItem;
            ToolStripSplitButton toolStripPickItem = this.xmlLoader.Get("ToolStripPickItem") as ToolStripSplitButton; // 菜单“领料按钮”

            // Each item is enabled whenever at least one row is selected, regardless of status;
            // the status rules are enforced only when an action runs.
            int count = this.SelectedDataRows.Count;
            if (toolStripMenuConfirm != null)
                toolStripMenuConfirm.Enabled = count > 0;
            if (toolStripUnConfirmMenu != null)
                toolStripUnConfirmMenu.Enabled = count > 0;
            if (toolStripMenuUnReleased != null)
                toolStripMenuUnReleased.Enabled = count > 0;
            if (toolStripUnReleasedMenu != null)
                toolStripUnReleasedMenu.Enabled = count > 0;
            if (toolStripExpand != null)
                toolStripExpand.Enabled = count > 0;
            if (toolStripSingleMenu != null)
                toolStripSingleMenu.Enabled = count > 0;
            if (toolStripMultiExpandMenu != null)
                toolStripMultiExpandMenu.Enabled = count > 0;
            if (toolStripPickItem != null)
                toolStripPickItem.Enabled = count > 0;
        }
    }
}
