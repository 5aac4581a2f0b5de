/*
 * Card view that blocks saving while a batch-managed item line lacks a batch number. SaveRecord
 * runs IsPassCheckBatchNo first and only then calls SaveRecord(false). The check queries the item
 * table for each grid line with an empty batchNo and gathers one warning line per offending row.
 * Any exception during the check or the save is shown on the status bar, and the method returns
 * false.
 */
namespace Framework.Rails.Gui
{
    using System;
    using System.Data;
    using Framework.Kernel;
    using Framework.ActiveRecord;
    using C1.Win.C1FlexGrid;
    using System.Windows.Forms;

    /// <summary>
    /// 卡片控件
    /// </summary>
    [Serializable]
    public class OutBillCardView : CardView
    {
        public OutBillCardView()
        {
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        public override bool SaveRecord()
        {
            try
            {
                // A failed check has already shown its warning box, so false is returned without a
                // status bar message.
                if (IsPassCheckBatchNo())
                {
                    return this.SaveRecord(false);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }


        /// <summary>
        /// 启用批次管理的物料检查过滤
        /// </summary>
        /// <returns></returns>
        private bool IsPassCheckBatchNo()
        {
            string strMessage = "";
            //启批号的物料名称
            string sInvName = "";
            string sSql = "";
            int ItemId = 0;
            bool IsBatch = false;
            // A grid without a batchNo column passes the check.
            bool hasCol = this.c1Grid.Cols.Contains("batchNo");
            if (hasCol)
            {
                // Starts at row 1 and stops before the last row, so row 0 and the final grid row
                // are never checked.
                for (int i = 1; i < this.c1Grid.Rows.Count - 1; i++)
                {
                    {
                        // A null cell makes ToString throw, which SaveRecord's catch reports.
                        if (string.IsNullOrEmpty(this.c1Grid.GetData(i, "batchNo").ToString()))
                        {
                            ItemId = Convert.ToInt32(this.c1Grid.GetData(i, "item_id").ToString());
                            sInvName = this.c1Grid.GetData(i, "item_name").ToString();
                            //判断是否批次管理的物料
                            IsBatch = false;
                            sSql = " SELECT batchManager FROM item WHERE id = " + ItemId;
                            DataSet pBatchManager = ActiveRecordset.ExecuteDataSet(sSql);
                            if (pBatchManager != null && pBatchManager.Tables[0] != null && pBatchManager.Tables[0].Rows.Count > 0)
                            {
                                // Any value other than FALSE, in any letter case, counts as
                                // batch-managed: True or 1 does, and so does DBNull, whose text is
                                // empty. An item with no row counts as not batch-managed.
                                IsBatch = (pBatchManager.Tables[0].Rows[0]["batchManager"].ToString().ToUpper() != "FALSE");
                            }
                            if (IsBatch)
                            {
                                // The row number in the message is the grid row index i.
                                strMessage += "第" + i + "行的物料【" + sInvName + "】" + "启用了业务批次管理，批号不能为空！" + Environment.NewLine;
                            }
                        }
                    }
                }
            }


            // All offending rows are shown together in one warning.
            if (string.IsNullOrEmpty(strMessage))
            {
                return true;
            }
            else
            {
                MessageService.ShowWarning(strMessage);
                return false;
            }
        }
    }
}
