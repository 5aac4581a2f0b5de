/*
 * First page of the BOM batch-delete wizard, and also where the delete runs. The user picks the
 * parent item scope (one item, a range or all), the child item to remove, and the use and check
 * status filters. The "..." buttons store each picked item's number in a private field, and those
 * fields carry the choices to the later pages. The second step calls GetCanDelParentItemData to
 * list the matching BOMs. The third step passes the ids chosen there to ExecuteBatDelItemAction,
 * which stamps the BOMs and deletes the child rows in one command. An unpicked field is sent as an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework.ActiveRecord;
using Framework.Kernel;
using TSWizards;

namespace Framework.Rails.Gui.Wizard
{
    /// <summary>
    /// BOM批量删除子项物料：选择父项物料范围、要删除的子项物料与BOM状态（第一步），执行删除（第三步调用）。
    /// </summary>
    public class BomBatDelStep1 : BaseStep
    {
        private RadioButton rdBtnOneItem, rdBtnRangeItem, rdBtnAllItem;
        private TextBox txtOneItem, txtFirstItem, txtLastItem, txtDelItem;
        private Button btnOneItem, btnFirstItem, btnLastItem, btnDelItem;
        private ComboBox cmbUseStatus, cmbCheckStatus;
        /// <summary>
        /// 选中物料的代码（SQL用），按钮选择后写入。
        /// </summary>
        private string _strOneItemNumber, _strFirstItemNumber, _strLastItemNumber, _strDelItemNumber;

        public BomBatDelStep1()
        {
            GroupBox gpBoxParentItem = new GroupBox { Text = "父项物料", Location = new Point(14, 11), Size = new Size(511, 100) };
            // Checked by default, so the one-item controls start enabled and the range controls
            // start disabled.
            this.rdBtnOneItem = new RadioButton { Text = "单个物料", Location = new Point(16, 20), AutoSize = true, Checked = true };
            this.rdBtnRangeItem = new RadioButton { Text = "物料范围", Location = new Point(16, 48), AutoSize = true };
            this.rdBtnAllItem = new RadioButton { Text = "所有物料", Location = new Point(16, 74), AutoSize = true };
            this.txtOneItem = new TextBox { Location = new Point(100, 18), Size = new Size(160, 21), ReadOnly = true };
            this.btnOneItem = new Button { Text = "...", Location = new Point(262, 17), Size = new Size(24, 23) };
            this.txtFirstItem = new TextBox { Location = new Point(100, 46), Size = new Size(160, 21), ReadOnly = true, Enabled = false };
            this.btnFirstItem = new Button { Text = "...", Location = new Point(262, 45), Size = new Size(24, 23), Enabled = false };
            this.txtLastItem = new TextBox { Location = new Point(310, 46), Size = new Size(160, 21), ReadOnly = true, Enabled = false };
            this.btnLastItem = new Button { Text = "...", Location = new Point(472, 45), Size = new Size(24, 23), Enabled = false };
            gpBoxParentItem.Controls.AddRange(new Control[] { this.rdBtnOneItem, this.rdBtnRangeItem, this.rdBtnAllItem, this.txtOneItem, this.btnOneItem,
                this.txtFirstItem, this.btnFirstItem, new Label { Text = "至", Location = new Point(290, 50), AutoSize = true }, this.txtLastItem, this.btnLastItem });

            GroupBox gpBoxSubItem = new GroupBox { Text = "删除的子项物料", Location = new Point(14, 117), Size = new Size(511, 56) };
            this.txtDelItem = new TextBox { Location = new Point(100, 22), Size = new Size(160, 21), ReadOnly = true };
            this.btnDelItem = new Button { Text = "...", Location = new Point(262, 21), Size = new Size(24, 23) };
            gpBoxSubItem.Controls.AddRange(new Control[] { new Label { Text = "子项物料:", Location = new Point(16, 26), AutoSize = true }, this.txtDelItem, this.btnDelItem });

            GroupBox gpBoxBillStatus = new GroupBox { Text = "BOM单状态", Location = new Point(14, 179), Size = new Size(511, 56) };
            this.cmbUseStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 22), Size = new Size(120, 20) };
            this.cmbUseStatus.Items.AddRange(new object[] { "全部", "使用", "未使用" });
            this.cmbCheckStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(330, 22), Size = new Size(120, 20) };
            this.cmbCheckStatus.Items.AddRange(new object[] { "全部", "审核", "未审核" });
            this.cmbUseStatus.SelectedIndex = 0;
            this.cmbCheckStatus.SelectedIndex = 0;
            gpBoxBillStatus.Controls.AddRange(new Control[] { new Label { Text = "使用状态:", Location = new Point(16, 26), AutoSize = true }, this.cmbUseStatus,
                new Label { Text = "审核状态:", Location = new Point(250, 26), AutoSize = true }, this.cmbCheckStatus });

            this.Controls.AddRange(new Control[] { gpBoxParentItem, gpBoxSubItem, gpBoxBillStatus });
            this.Size = new Size(540, 310);
            this.NextStep = "BomBatDelStep2";
            this.StepTitle = "BOM批量删除子项物料";
            this.StepDescription = "将不同物料具有相同子项物料的下级物料进行批量删除。";

            // Each radio button toggles only its own controls; the all-items choice has none, so
            // leaving a choice disables that choice's text box and button.
            this.rdBtnOneItem.CheckedChanged += delegate { this.txtOneItem.Enabled = this.btnOneItem.Enabled = this.rdBtnOneItem.Checked; };
            this.rdBtnRangeItem.CheckedChanged += delegate {
                this.txtFirstItem.Enabled = this.btnFirstItem.Enabled = this.txtLastItem.Enabled = this.btnLastItem.Enabled = this.rdBtnRangeItem.Checked;
            };
            // Each click overwrites the stored number with whatever the picker returns.
            this.btnOneItem.Click += delegate { this._strOneItemNumber = this.PickItem(this.txtOneItem); };
            this.btnFirstItem.Click += delegate { this._strFirstItemNumber = this.PickItem(this.txtFirstItem); };
            this.btnLastItem.Click += delegate { this._strLastItemNumber = this.PickItem(this.txtLastItem); };
            this.btnDelItem.Click += delegate { this._strDelItemNumber = this.PickItem(this.txtDelItem); };
        }

        /// <summary>
        /// 选择物料：文本框显示名称，返回代码。
        /// </summary>
        private string PickItem(TextBox box)
        {
            // ReturnName and ReturnNumber are read right after construction, so the item choice is
            // made by then. The name goes to the visible box and the number is kept for the
            // queries.
            SelectBaseData selData = new SelectBaseData(BaseDataType.Item);
            box.Text = selData.ReturnName;
            return selData.ReturnNumber;
        }

        /// <summary>
        /// 获取含有要删除子项物料的BOM：第一张表的列 选择（默认选中）、FBomID、BOM单编号、父项物料代码、父项物料名称。
        /// </summary>
        public DataSet GetCanDelParentItemData()
        {
            // Each optional clause adds its own named parameter next to its SQL. A null field is
            // sent as an empty string, not as a null parameter.
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(CalcProductCostForm.Param("@delItem", this._strDelItemNumber ?? string.Empty));
            // Only BOMs that contain the child item to delete are listed; the parent item's number
            // and name come from the join on item_id.
            string sql = " SELECT b.[id] AS FBomID, b.[number] AS BOM单编号, i.[number] AS 父项物料代码, i.[name] AS 父项物料名称 "
                + " FROM ICBOM b JOIN item i ON i.[id] = b.item_id "
                + " WHERE b.[id] IN (SELECT c.parent_id FROM ICBOMChild c JOIN item d ON d.[id] = c.item_id WHERE d.[number] = @delItem) ";
            // With the all-items scope neither branch runs, and only the child item and status
            // filters apply.
            if (this.rdBtnOneItem.Checked)
            {
                sql += " AND i.[number] = @oneItem ";
                parameters.Add(CalcProductCostForm.Param("@oneItem", this._strOneItemNumber ?? string.Empty));
            }
            else if (this.rdBtnRangeItem.Checked)
            {
                // Both bounds are inclusive. If the first picked number sorts after the last, no
                // row can match.
                sql += " AND i.[number] >= @firstItem AND i.[number] <= @lastItem ";
                parameters.Add(CalcProductCostForm.Param("@firstItem", this._strFirstItemNumber ?? string.Empty));
                parameters.Add(CalcProductCostForm.Param("@lastItem", this._strLastItemNumber ?? string.Empty));
            }
            // Index 1 keeps useStatus = 1, index 2 keeps useStatus = 0, and index 0 adds no
            // clause. The check-status combo below works the same way.
            if (this.cmbUseStatus.SelectedIndex > 0)
                sql += this.cmbUseStatus.SelectedIndex == 1 ? " AND b.useStatus = 1 " : " AND b.useStatus = 0 ";
            if (this.cmbCheckStatus.SelectedIndex > 0)
                sql += this.cmbCheckStatus.SelectedIndex == 1 ? " AND b.checkStatus = 1 " : " AND b.checkStatus = 0 ";
            // Sorting by BOM number gives the second step a stable row order.
            sql += " ORDER BY b.[number] ";

            DataSet ds = ActiveRecordset.ExecuteDataSet(sql, parameters.ToArray());
            // The bool column exists only in the returned DataSet, not in the query. SetOrdinal(0)
            // makes it the first column, and every row starts true, so all listed BOMs are
            // selected by default.
            DataColumn select = ds.Tables[0].Columns.Add("选择", typeof(bool));
            select.SetOrdinal(0);
            foreach (DataRow row in ds.Tables[0].Rows)
                row[select] = true;
            return ds;
        }

        /// <summary>
        /// 从BOM（"id,id"）中删除所选子项物料，并记下修改人与日期；出错时在状态栏显示并返回false。
        /// </summary>
        public bool ExecuteBatDelItemAction(string bomIds)
        {
            try
            {
                List<IDbDataParameter> parameters = new List<IDbDataParameter>();
                List<string> names = new List<string>();
                // Each id in the comma list becomes its own parameter. For "5,9" the IN list reads
                // "@bom0,@bom1", with the values 5 and 9. Empty entries are dropped, and a
                // non-numeric entry makes int.Parse throw, which the catch reports.
                foreach (string id in bomIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    names.Add("@bom" + names.Count);
                    parameters.Add(CalcProductCostForm.Param(names[names.Count - 1], int.Parse(id)));
                }
                // No BOM selected counts as success: nothing is changed and the wizard may finish.
                if (names.Count == 0)
                    return true;
                string ids = string.Join(",", names.ToArray());
                parameters.Add(CalcProductCostForm.Param("@delItem", this._strDelItemNumber ?? string.Empty));
                // The current user id comes from the ${UserId} string property and must parse as
                // an integer, or the catch reports the error.
                parameters.Add(CalcProductCostForm.Param("@user", int.Parse(StringParser.Parse("${UserId}"))));
                parameters.Add(CalcProductCostForm.Param("@today", DateTime.Today));
                // The UPDATE comes before the DELETE in the same batch, so every selected BOM gets
                // the user and date stamp even if it no longer holds the item.
                ActiveRecordset.ExecuteNonQuery(" UPDATE ICBOM SET update_id = @user, update_on = @today WHERE [id] IN (" + ids + "); "
                    + " DELETE FROM ICBOMChild WHERE parent_id IN (" + ids + ") AND item_id IN (SELECT [id] FROM item WHERE [number] = @delItem) ", parameters.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                // Only the message is shown. The false result makes the third step cancel its
                // validation, so the wizard stays open.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }
    }
}
