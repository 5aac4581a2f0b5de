using System;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Framework.Base.Gui;
using C1.Win.C1FlexGrid;
using Suite.BravoTec.Services;
using Nii.JSON;
using Framework.Rails;

namespace Suite.BravoTec.Gui
{
    public class ResultView : ListView
    {
        protected override void OnDoubleClick(object sender, EventArgs e)
        {
            FlexGrid gd = this.xmlLoader.Get("List") as FlexGrid;
            if (gd != null && gd.Row > 0)
            {

                using (new WaitCursor(DateTime.Now))
                {
                    // gd.Row is the current grid row. Its "id" column is cast to int and opened in
                    // the view named after the active search type.
                    // The result's ids go along, as a bill list's do, so the card can page through them.
                    Row r = gd.Rows[gd.Row];
                    JSONArray ids = new JSONArray();
                    foreach (System.Data.DataRowView row in DataSet.Tables[0].DefaultView) ids.put(row["id"]);
                    ViewService.Show(SearcherService.ActiveResule, new JSONObject().put("id",(int)r["id"]).put("JournalBillIds", ids));
                }
            }
        }

        /// <summary>The result list exports its grid, as the other lists do.</summary>
        public override void Export()
        {
            ExportService.Export(this.xmlLoader.Get("List"));
        }
    }
}
