/*
 * A stock bill card view that fills missing batch numbers before saving and prints barcode labels
 * for entry lines that have a batch number.
 */
using System;
using System.Windows.Forms;
using Framework.Kernel;
using System.Data;
using DevExpress.XtraGrid.Columns;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.Script;
using C1.Win.C1FlexGrid;
using Framework.Print;

namespace Framework.Rails.Gui {
  [Serializable]
  public class InBillCardView : CardView {
    public InBillCardView()
      : base() { }
 
    public override bool SaveRecord() {
      try {
        BatchSetItemBatchNo(); //在保存时，如果批次是空的，检查批次方案，是否有相应的批次和序列号产生。
        // Saves with false passed to the base. Any exception from batch filling or saving is shown
        // on the status bar, and the save reports failure.
        return  base.SaveRecord(false);
      }
      catch (Exception ex) {
        //在实际保存状态下，提示保存过程中出现的问题
        StatusBarService.SetMessage(ex.Message, MessageType.Error);
        return false;
      }
    }

    private void BatchSetItemBatchNo() {
      int itemID = 0;
      OwnHeadControls();   // the batch rules read this bill's own head (supplier, stock, date)
      SubView s = (SubView)xmlLoader.Get("TransBillXApplet");
      // Visits grid rows from 1 up to the second-to-last row, so row 0 and the final row are never
      // checked; with 5 rows, rows 1 to 3 are visited.
      for (int i = 1; i < c1Grid.Rows.Count-1; i++) {
        bool columnExists = c1Grid.Cols.Contains("batchNo");
        if (columnExists) {
          if (string.IsNullOrEmpty(Convert.ToString(c1Grid.GetData(i, "batchNo")))) {
            // A row with an empty batchNo passes its item id and row index to the TransBillXApplet
            // sub view. A non-numeric item_id throws and fails the save.
            itemID = int.Parse(c1Grid.GetData(i, "item_id").ToString());
            s.SetItemBatchNo(itemID,i);
          }
        }
      }
    }

    public void PrintBarcodeLabel() {
      Ixmetor.Hk.Print.PrintManager printManager = new Ixmetor.Hk.Print.PrintManager();
      Ixmetor.Hk.Print.DataSetAdapter dsAdapter = new Ixmetor.Hk.Print.DataSetAdapter();

      // The bill id comes from the first row of the first table and is placed into the query's
      // WHERE clause.
      int code = (int)AR.DataSet.Tables[0].Rows[0]["id"];

      string sqlStr = "";
      sqlStr = sqlStr + " SELECT t1.id as BillID,t2.number as FItemNumber,t2.[name] as FItemName,isnull(t2.model,'') as FModel,  " + Environment.NewLine +
               " t1.batchNo as FBatchNo,t1.auxQty as FAuxQty " + Environment.NewLine +
               " FROM ICStockBill t " + Environment.NewLine +
               " LEFT JOIN ICStockBillEntry t1 ON(t1.parent_id = t.id) " + Environment.NewLine +
               " LEFT JOIN item t2 ON(t2.id = t1.item_id) " + Environment.NewLine;

      sqlStr = sqlStr + " WHERE t.id = " + code + 
                        " AND isnull(t1.batchNo,'') <> '' " + Environment.NewLine;

      DataSet dsTemp = ActiveRecordset.ExecuteDataSet(sqlStr);

      // The print adapter gets the query result as Master, plus an empty Entry table that holds
      // only a decimal BillID column.
      dsTemp.Tables[0].TableName = "Master";
      dsTemp.Tables.Add("Entry");

      dsTemp.Tables["Entry"].Columns.Add("BillID", typeof(decimal));

      dsAdapter.RealDataSet = dsTemp;

      printManager.BarCodeDataSetAdapter = dsAdapter;

      printManager.PrintSetting();
    }
  }
}
