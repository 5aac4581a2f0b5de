/*
 * Collects the inputs for a batch job that adds one child item to many bills of material, then
 * builds and runs the SQL for it. Picker buttons fill private number and name fields along with
 * their textboxes, and Enter and Leave handlers switch each textbox between the number while
 * focused and the name otherwise. GetCanAddParentItemData turns the parent-scope radio buttons and
 * the two status combos into WHERE fragments and returns the candidate BOMs, each marked as
 * selected. ExecuteBatAddItemAction takes chosen BOM ids and sends one script that inserts a child
 * row into each BOM and stamps its updater. Both queries look up the new item by
 * _strNewAddItemNumber, so that item has to be picked first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TSWizards;
 
using Framework.ActiveRecord;
using Framework.Kernel;

using Framework.Rails.Gui;
 

namespace Framework.Rails.Gui.Wizard
{
    public partial class BomBatAddStep1 : BaseStep
    {
        /// <summary>
        /// Numbers go into the SQL, while names are only for display. Each pair is set together by
        /// its picker button and stays null until then.
        /// </summary>
        private string _strOneItemNumber;
        private string _strOneItemName;
        private string _strFirstItemNumber;
        private string _strFirstItemName;
        private string _strLastItemNumber;
        private string _strLastItemName;
        private string _strNewAddItemNumber;
        private string _strNewAddItemName;
        private int _iUseStatus;
        private int _iCheckStatus;
        /// <summary>
        /// Starts at 1 to match the spinner's initial value in the designer, so the quantity is 1
        /// if the spinner is never changed.
        /// </summary>
        private decimal _dQty = 1;

        public BomBatAddStep1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a T-SQL string literal; for example,
        /// O'Brien becomes O''Brien. Null passes through, and concatenating null into the query
        /// yields the literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The range textboxes and pickers can be used only while the range option is checked. The
        /// designer starts them disabled because the single-item option is checked by default.
        /// </summary>
        private void rdBtnRangeItem_CheckedChanged(object sender, EventArgs e)
        {
            this.txtFirstItem.Enabled = this.rdBtnRangeItem.Checked;
            this.txtLastItem.Enabled = this.rdBtnRangeItem.Checked;
            this.btnFirstItem.Enabled = this.rdBtnRangeItem.Checked;
            this.btnLastItem.Enabled = this.rdBtnRangeItem.Checked;
        }

        private void btnOneItem_Click(object sender, EventArgs e)
        {
            SelectBaseData selData = new SelectBaseData(BaseDataType.Item);
            this.txtOneItem.Text = selData.ReturnName;
            this._strOneItemName = selData.ReturnName;
            this._strOneItemNumber= selData.ReturnNumber;
        }

        private void btnFirstItem_Click(object sender, EventArgs e)
        {
            SelectBaseData selData = new SelectBaseData(BaseDataType.Item);
            this.txtFirstItem.Text = selData.ReturnName;
            this._strFirstItemNumber = selData.ReturnNumber;
            this._strFirstItemName = selData.ReturnName;
        }

        private void btnLastItem_Click(object sender, EventArgs e)
        {
            SelectBaseData selData = new SelectBaseData(BaseDataType.Item);
            this.txtLastItem.Text = selData.ReturnName;
            this._strLastItemName = selData.ReturnName;
            this._strLastItemNumber = selData.ReturnNumber;
        }

        /// <summary>
        /// Does the same as the range handler for the single-item controls. The all-items option
        /// needs no handler, because unchecking either of the other two disables its controls.
        /// </summary>
        private void rdBtnOneItem_CheckedChanged(object sender, EventArgs e)
        {
            this.txtOneItem.Enabled = this.rdBtnOneItem.Checked;
            this.btnOneItem.Enabled = this.rdBtnOneItem.Checked;
        }

        /// <summary>
        /// 获取可新增下级物料的父项物料
        /// </summary>
        public DataSet GetCanAddParentItemData()
        {
            string IC_ItemSql = String.Empty;
            string IC_BomSql = String.Empty;
            string IC_BomBillSTATUS = String.Empty;

            // The three radio buttons share one group box, so only one of these branches sets
            // IC_ItemSql.
            if (this.rdBtnOneItem.Checked)
                  IC_ItemSql = " AND b.number = '" + EscapeSql(_strOneItemNumber) + "' ";
            // Item numbers are compared as strings under the database collation and both ends are
            // included; for example, 1.01 to 1.10 also takes 1.05.
            if (this.rdBtnRangeItem.Checked)
                 IC_ItemSql = " and b.number >= '" + EscapeSql(_strFirstItemNumber) + "' and b.number <= '" + EscapeSql(_strLastItemNumber) + "' ";
            if (this.rdBtnAllItem.Checked)
                IC_ItemSql = " and 1=1 ";
                
            // Any text other than the first two choices, including text typed into the editable
            // combo, filters for useStatus 0.
            if (this.cmbUseStatus.Text == "全部")
                IC_BomSql = " AND 1=1 ";
            else if (this.cmbUseStatus.Text == "使用")
                IC_BomSql = " AND a.useStatus = 1 ";
            else
                IC_BomSql = " AND a.useStatus = 0 ";

            // Same mapping as the use-status combo: the first item adds no filter, the second
            // gives 1, and anything else gives 0.
            if (this.cmbCheckStatus.Text == "全部")
                IC_BomBillSTATUS = " AND 1=1 ";
            else if (this.cmbCheckStatus.Text == "审核")
                IC_BomBillSTATUS = " AND a.checkStatus = 1 ";
            else
                IC_BomBillSTATUS = " AND a.checkStatus = 0 ";
            
            string sqlGetCanAddItem = string.Empty;
            sqlGetCanAddItem = "";
            // Turning off row-count messages leaves the final SELECT as the result that
            // ExecuteDataSet reads.
            sqlGetCanAddItem = sqlGetCanAddItem + " set nocount on " + Environment.NewLine;
            // Dropping a leftover temp table before CREATE lets the script run again on a
            // connection where an earlier run left the table behind.
            sqlGetCanAddItem = sqlGetCanAddItem + " if OBJECT_ID('tempdb..#CanBatchAddParentItem') IS NOT NULL  " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " DROP TABLE #CanBatchAddParentItem  " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " CREATE TABLE #CanBatchAddParentItem " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " ( " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FID				int identity, " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FBomID			int,	 " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FBomNumber		varchar(255), " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FItemID			int, " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FItemNumber		varchar(255), " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FItemName		varchar(255), " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FBomTypeID		int, " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " FErpClsID		int " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " ) " + Environment.NewLine;

            sqlGetCanAddItem = sqlGetCanAddItem + " DECLARE @NewItemID int " + Environment.NewLine;
            // @NewItemID stays NULL if no item has that number. The NOT IN subquery then matches
            // nothing and excludes no BOM.
            sqlGetCanAddItem = sqlGetCanAddItem + " SELECT @NewItemID = id FROM item WHERE number = '" + EscapeSql(_strNewAddItemNumber) + "' " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " INSERT INTO #CanBatchAddParentItem(FBomID,FBomNumber,FItemID,FItemNumber,FItemName,FBomTypeID,FErpClsID)  " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " select distinct a.id, a.number,a.item_id,  b.number,b.[name] ,a.BOMType_id,b.erpCls_id  " + Environment.NewLine;
			// The inner join to icbomchild keeps only BOMs that already have at least one child
			// row. DISTINCT removes the duplicates that each extra child would add.
			sqlGetCanAddItem = sqlGetCanAddItem + " from icbom a,item b ,icbomchild d " + Environment.NewLine;
			sqlGetCanAddItem = sqlGetCanAddItem + " where a.item_id=b.id and a.id=d.parent_id   " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + IC_ItemSql + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " AND b.erpCls_id NOT IN(5,7,8)  " + Environment.NewLine;
            // BOMs that already hold the new item as a child are left out, so the item is not
            // added to them a second time.
            sqlGetCanAddItem = sqlGetCanAddItem + " AND a.id NOT IN(select parent_id FROM icbomchild where item_id = @NewItemID ) "+ Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + IC_BomSql + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + IC_BomBillSTATUS + Environment.NewLine;
            // Every row comes back with the bit column set to 1, so all candidates start ticked.
            // FBomID keeps its raw name, while the other columns get display captions.
            sqlGetCanAddItem = sqlGetCanAddItem + " SELECT  CAST(1 AS bit) AS '选择',FBomID,FBomNumber AS BOM单编号,FItemNumber as 父项物料代码,FItemName as 父项物料名称 FROM #CanBatchAddParentItem " + Environment.NewLine;
            sqlGetCanAddItem = sqlGetCanAddItem + " DROP TABLE #CanBatchAddParentItem " + Environment.NewLine;

            DataSet dset = ActiveRecordset.ExecuteDataSet(sqlGetCanAddItem);

            return dset;
        }

        /// <summary>
        /// 批量增加子项物料
        /// </summary>
        public bool ExecuteBatAddItemAction(List<int> iListBomIDs)
        {
            try
            {
                // The user id is read from the ${UserId} property string. If it does not parse as
                // an integer, the exception is caught below and the method returns false.
                int iUserID = int.Parse(StringParser.Parse("${UserId}"));

                string strSql = "  ";
                strSql = strSql + " set nocount on " + Environment.NewLine;
                strSql = strSql + " DECLARE @MaxRowNo int " + Environment.NewLine;
                strSql = strSql + " DECLARE @FID int " + Environment.NewLine;
                strSql = strSql + " DECLARE @NewEntryID int " + Environment.NewLine;
                strSql = strSql + " DECLARE @BomID		int " + Environment.NewLine;

                strSql = strSql + " DECLARE @DefStockID int " + Environment.NewLine;
                strSql = strSql + " DECLARE @DefSPID	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @UnitID		int " + Environment.NewLine;
                strSql = strSql + " DECLARE @AuxUnitID	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @AuxCoefficient   decimal(28,4) " + Environment.NewLine;
                strSql = strSql + " DECLARE @ErpClsID	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @TZLid	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @TZJid	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @PTJid	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @TYid	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @MaterialType	int " + Environment.NewLine;
                strSql = strSql + " DECLARE @MarshalType	int " + Environment.NewLine;
                // These ids are looked up by name once per script and reused for every BOM in the
                // loop.
                strSql = strSql + " SELECT @TZLid = id FROM subMessage WHERE subMesType_id = 210 AND [name] = '特征类' " + Environment.NewLine;
                strSql = strSql + " SELECT @TZJid = id FROM subMessage WHERE subMesType_id = 173 AND [name] = '特征件' " + Environment.NewLine;
                strSql = strSql + " SELECT @PTJid = id FROM subMessage WHERE subMesType_id = 173 AND [name] = '普通件' " + Environment.NewLine;
                strSql = strSql + " SELECT @TYid = id FROM subMessage WHERE subMesType_id = 174 AND [name] = '通用' " + Environment.NewLine;

                strSql = strSql + " DECLARE @NewItemID int " + Environment.NewLine;
                // Declared once before the loop, because every BOM receives the same item.
                strSql = strSql + " SELECT @NewItemID = id FROM item WHERE number = '" + EscapeSql(_strNewAddItemNumber) + "' " + Environment.NewLine;

                // Each id appends its own statements to one script, so n BOMs give n inserts and n
                // updates, all sent in the single call below.
                for (int i = 0; i < iListBomIDs.Count; i++)
                {
                    // The new entry number is one past the BOM's highest; for example, existing
                    // entries 1, 2 and 5 give 6.
                    strSql = strSql + " SELECT @NewEntryID = MAX(entryID)+1 FROM ICBOMChild WHERE parent_id = " + iListBomIDs[i] + Environment.NewLine;

                    strSql = strSql + " SELECT @ErpClsID = i.erpCls_id,@DefStockID = i.defaultLoc_id,@DefSPID = i.SP_id,@UnitID = i.unit_id,  " + Environment.NewLine;
                    // A missing production unit gives coefficient 0, and the auxiliary quantity
                    // below is then written as 0.
                    strSql = strSql + " @AuxUnitID = productUnit_id,@AuxCoefficient = isnull(t1.coefficient,0), " + Environment.NewLine;
                    // Items whose class matches @TZLid get @TZJid as their material type; all
                    // other items get @PTJid.
                    strSql = strSql + " @MaterialType = CASE i.erpCls_id WHEN @TZLid THEN @TZJid ELSE @PTJid END " + Environment.NewLine;
                    strSql = strSql + " FROM item i   " + Environment.NewLine;
                    strSql = strSql + " left join measureUnit t1 on(t1.id = i.productUnit_id) " + Environment.NewLine;
                    strSql = strSql + " WHERE i.id=@NewItemID  " + Environment.NewLine;

                    strSql +=" INSERT INTO icbomchild(entryID,parent_id,item_id,qty,auxQty,unit_id,auxUnit_id,auxCoefficient, ";
                    strSql = strSql + " erpCls_id,materialType_id,marshalType_id,FPercent,FScrap,beginDate,endDate,backFlush,useState,stock_id,stockPlace_id) " + Environment.NewLine;
                    // auxQty is qty divided by the coefficient; for example, qty 2 with
                    // coefficient 4 gives 0.5.
                    strSql = strSql + " VALUES(@NewEntryID," + iListBomIDs[i] + ",@NewItemID," + _dQty + ",ISNULL("+ _dQty + "/NULLIF(@AuxCoefficient,0),0),@UnitID,@AuxUnitID,@AuxCoefficient, " + Environment.NewLine;
                    // Every inserted row gets the same values: FPercent 100, FScrap 0, backFlush
                    // 0, useState 1 and marshalType @TYid.
                    strSql = strSql + " @ErpClsID,@MaterialType,@TYid,100,0,getdate(),'2100-12-31',0,1,@DefStockID,@DefSPID) " + Environment.NewLine;

                    // Style 121 cut to ten characters keeps only the yyyy-mm-dd part, so update_on
                    // records the day without a time.
                    strSql = strSql + " UPDATE ICBOM SET update_id = " + iUserID + ",update_on=Convert(varchar(10),GetDate(),121) WHERE id = " + iListBomIDs[i] + Environment.NewLine;
                    strSql = strSql + " " + Environment.NewLine;
                }

                // Runs the whole script in one call. The method returns true only if this call
                // does not throw.
                ActiveRecordset.ExecuteNonQuery(strSql);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, whether in parsing the user id or in the database call, is shown on
                // the status bar instead of being rethrown.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }

        }

        /// <summary>
        /// Text typed here is not stored, because Leave puts back the stored name. The other three
        /// item textboxes follow the same number-on-enter, name-on-leave pattern.
        /// </summary>
        private void txtOneItem_Enter(object sender, EventArgs e)
        {
            txtOneItem.Text = this._strOneItemNumber;   
        }

        private void txtOneItem_Leave(object sender, EventArgs e)
        {
            txtOneItem.Text = this._strOneItemName;
        }

        private void txtOneItem_KeyPress(object sender, KeyPressEventArgs e)
        {
           
        }

        private void txtFirstItem_Enter(object sender, EventArgs e)
        {
            this.txtFirstItem.Text = this._strFirstItemNumber;   
        }

        private void txtLastItem_Enter(object sender, EventArgs e)
        {
            this.txtLastItem.Text = this._strLastItemNumber;
        }

        private void txtLastItem_Leave(object sender, EventArgs e)
        {
            this.txtLastItem.Text = this._strLastItemName;
        }

        private void txtFirstItem_Leave(object sender, EventArgs e)
        {
            this.txtFirstItem.Text = this._strFirstItemName;
        }
        private void BomBatEditStep1_ShowStep(object sender, ShowStepEventArgs e)
        {
        }

        /// <summary>
        /// Picking the child item enables the quantity spinner and fills the disabled unit box with
        /// the item's base unit name. isnull turns a missing unit into an empty string.
        /// </summary>
        private void btnNewAddItem_Click(object sender, EventArgs e)
        {
            SelectBaseData selData = new SelectBaseData(BaseDataType.Item);
            this.txtNewAddItem.Text = selData.ReturnName;
            this._strNewAddItemNumber = selData.ReturnNumber;
            this._strNewAddItemName = selData.ReturnName;

            this.spQty.Enabled = true;
            DataSet dset = null;
            // The unit lookup runs only when the picker returned a number; otherwise the unit box
            // keeps its previous text.
            if (!string.IsNullOrEmpty(selData.ReturnNumber)) 
            {

                string strSql = " select isnull(t1.[name],'') as FUnitName FROM item t left join measureUnit t1 ON(t.unit_id = t1.id) WHERE t.number = '" + EscapeSql(selData.ReturnNumber) + "' ";
                dset = ActiveRecordset.ExecuteDataSet(strSql);

                if (dset != null)
                {
                    this.txtUnit.Text = dset.Tables[0].Rows[0]["FUnitName"].ToString();
                }
            }

        }

        private void txtNewAddItem_Enter(object sender, EventArgs e)
        {
            this.txtNewAddItem.Text = this._strNewAddItemNumber;
        }

        private void txtNewAddItem_Leave(object sender, EventArgs e)
        {
            this.txtNewAddItem.Text = this._strNewAddItemName;
        }

        /// <summary>
        /// Keeps _dQty in step with the spinner, and ExecuteBatAddItemAction writes _dQty as qty.
        /// </summary>
        private void spQty_EditValueChanged(object sender, EventArgs e)
        {
            this._dQty = spQty.Value;
        }



    }
}
