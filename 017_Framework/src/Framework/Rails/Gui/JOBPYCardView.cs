/*
 * A card view that fills its entry grid from rows picked in a PickupNotice dialog, using rows of
 * icselbills as the column mapping.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
	public class JOBPYCardView:CardView
	{
		
		public JOBPYCardView() {
		}
		//通过工序交接单申请整台工单拆开一道工序领料
		public void GetBillDataByGXJHD(){
			string procName=string.Empty;
			string business=string.Empty;
			
			string control=string.Empty;
			// Each mapping row names a target grid column (FProperty), a source column in the
			// picked rows (FValue) and whether the target column stays editable (FEditable).
			string strSQL = "SELECT FProperty,FValue,FEditable,FIsBillHeader,FControl,FControlType,FCondition FROM icselbills " +
				"WHERE sourClassType_id = 0 AND destClassType_id = 700 ";
			DataSet ds = null;
			DataTable icselbillsTable = null;
			ds = Framework.ActiveRecord.ActiveRecordset.ExecuteDataSet(strSQL);
			if (ds!=null)
			{
				icselbillsTable = ds.Tables[0];
			}
			procName		 = "p_MakeJOBPYBillByProcRptBillProc";
			
			PickupNotice dlg = new PickupNotice(procName,"","");
			if (dlg!=null) {
				// The grid is filled only when the dialog closes with OK.
				if (dlg.ShowDialog()==DialogResult.OK) {
					SetValueToPREntryGrid(dlg.SelectedRows,icselbillsTable);
				}
			}
		}
		private void SetValueToPREntryGrid(System.Data.DataRowCollection dataRows,System.Data.DataTable icselbills){
			int entryID=0;
			entryID=1;
			if (dataRows!=null&&icselbills!=null) {
				try {
					// The grid is reset first, so earlier entries are replaced rather than
					// appended to.
					ResetGrid();
					foreach (DataRow dataRow in dataRows) {
						DataRow row=null;
						if (c1Grid!=null) {
							row=SubViewNewRecord();
						}
						for (int i = 0; i < icselbills.Rows.Count; i++)
						{
							row[icselbills.Rows[i]["FProperty"].ToString()] = dataRow[icselbills.Rows[i]["FValue"].ToString()];
							if (this.c1Grid.Cols.Contains(icselbills.Rows[i]["FProperty"].ToString()))
							{
								this.c1Grid.Cols[icselbills.Rows[i]["FProperty"].ToString()].AllowEditing = (bool)icselbills.Rows[i]["FEditable"];
							}
						}
						// Entry numbers run from 1 in selection order, so three picked rows get
						// entryID 1, 2 and 3.
						if (c1Grid!=null) {
							row["entryID"] = entryID;
							entryID++;
						}
						
					}
				} catch(Exception e) {
					// Errors are shown to the user instead of propagating, and rows already added
					// stay in the grid.
					Framework.Kernel.InformationService.Show(e.Message, Framework.Kernel.MessageType.Error);
				}
			}
		}
		
		
	}
}
