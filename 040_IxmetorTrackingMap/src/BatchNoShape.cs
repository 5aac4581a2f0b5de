/*
 * Rectangle shape for the tracking map that carries grid layout state and, when double-clicked,
 * opens the bill view for the DataRow held in its Tag. The layout pass writes Position and Done
 * while it walks the shapes, reads FLevel to decide which neighbours to place, and sorts rows with
 * Comparer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using Nii.JSON;

using Ixmetor.DrawShapeLib;
using Ixmetor.DrawShapeLib.ShapeItem;

namespace Ixmetor.TrackingMap
{
    public class BatchNoShape : Ixmetor.DrawShapeLib.ShapeItem.RelationRectangle
    {
        /// <summary>
        /// Grid coordinate set by the layout pass, with X as a column slot and Y as a row number;
        /// it is later scaled into Rectangle.
        /// </summary>
        private PointF _Position;
        private bool _Done = false;
        private int _FDetailID = 0;
        private int _FLevel = 0;

        public BatchNoShape() : base() { }

        public BatchNoShape(float x, float y, float w, float h) : base(x, y, w, h) { }

        public override void OnDoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Nothing opens unless the Tag holds a DataRow.
                System.Data.DataRow row = this.Tag as System.Data.DataRow;
                if (row != null)
                {
                    // The unboxing cast needs FBillID to hold an int; any other type throws and is
                    // reported by the catch below.
                    int billid = (int)row["FBillID"];
                    List<int> arr = new List<int>();
                    arr.Add(billid);

                    JSONArray jarr = new JSONArray(arr);

                    JSONObject bill = new JSONObject();
                    bill.put("BillStatus", Convert.ToString(row["FBillStatus"]));
                    bill.put("IsRedBill", false);
                    JSONObject allbill = new JSONObject();
                    allbill.put(billid.ToString(), bill);

                    // A DBNull view name turns into an empty string here, so the view call is
                    // skipped.
                    string billviewname = row["FBillViewName"].ToString();
                    if (!String.IsNullOrEmpty(billviewname))
                    {
                        Framework.Rails.ViewService.Show(
                        billviewname,
                            new JSONObject()
                            .put("id", (int)row["FBillID"])
                            .put("OpenType", Framework.Rails.Gui.DefaultView.BillOpenType.View)
                            .put("BillStatus", row["FBillStatus"].ToString())
                            .put("IsRedBill", false)
                            .put("JournalBillIds", jarr)
                            .put("allBillsInfo", allbill)
                        );
                    }
                }
            }
            catch (Exception e1)
            {
                // Missing columns, bad casts and view errors all end up as a status-bar message
                // instead of propagating.
                Framework.Kernel.StatusBarService.SetMessage(e1.Message, Framework.Kernel.MessageType.Error);
            }
        }

        public bool Done
        {
            get { return _Done; }
            set { _Done = value; }
        }

        public int FDetailID
        {
            get { return _FDetailID; }
            set { _FDetailID = value; }
        }

        public int FLevel
        {
            get { return _FLevel; }
            set { _FLevel = value; }
        }

        public PointF Position
        {
            get { return _Position; }
            set { _Position = value; }
        }

        /// <summary>
        /// Orders by Position.X alone, so shapes with equal X compare equal whatever their Y; it is
        /// passed to List.Sort as a Comparison.
        /// </summary>
        public static int Comparer(BatchNoShape x, BatchNoShape y)
        {
            if (x.Position.X > y.Position.X)
                return 1;
            else if (x.Position.X < y.Position.X)
                return -1;
            else
                return 0;
        }
    }
}
