/*
 * Recalculates the cost of issues for one accounting period at a weighted average unit cost. The
 * user picks a year and a period, and the click handler looks up the period's date range. It then
 * sums each item's receipts in the stock bills inside that range, adds the period's opening
 * balance, and rewrites the amount of each of the item's issue lines as quantity times the
 * average. PeriodDates and Param are internal so other forms can reuse them.
 */
using System;
using System.Data;
using Framework.ClientComponents;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 产品成本计算：按会计期间的加权平均单价（期初结存加本期收入）计算本期发出分录的金额。
    /// </summary>
    public class CalcProductCostForm : Form
    {
        private readonly NumericUpDown numYear = new NumericUpDown { Name = "numYear", Minimum = 2000, Maximum = 2999, Value = DateTime.Today.Year, Dock = DockStyle.Top };
        private readonly NumericUpDown numPeriod = new NumericUpDown { Name = "numPeriod", Minimum = 1, Maximum = 12, Value = DateTime.Today.Month, Dock = DockStyle.Top };
        private readonly Button btnCalc = new Button { Name = "btnCalc", Text = "计算", Dock = DockStyle.Bottom };

        public CalcProductCostForm()
        {
            this.Text = "产品成本计算";
            this.btnCalc.Click += new EventHandler(this.btnCalc_Click);
            // The period box is added first and the year box second; with Dock Top the later-added
            // control is docked first, so the year shows above the period.
            this.Controls.Add(this.numPeriod);
            this.Controls.Add(this.numYear);
            this.Controls.Add(this.btnCalc);
        }

        /// <summary>
        /// The period's first day and the day after its last, from the period calendar; null when it has no such period.
        /// </summary>
        internal static DateTime[] PeriodDates(int year, int period)
        {
            DataTable dt = ActiveRecordset.ExecuteDataSet("SELECT start_on, end_on FROM period WHERE [year] = @year AND [period] = @period",
                Param("@year", year), Param("@period", period)).Tables[0];
            if (dt.Rows.Count == 0) return null;
            // The end becomes midnight after end_on's day, so the queries' "< @end" still includes
            // bills at any time on the last day.
            return new DateTime[] { Convert.ToDateTime(dt.Rows[0]["start_on"]), Convert.ToDateTime(dt.Rows[0]["end_on"]).Date.AddDays(1) };
        }

        private void btnCalc_Click(object sender, EventArgs e)
        {
            int year = (int)this.numYear.Value, period = (int)this.numPeriod.Value;
            DateTime[] dates = PeriodDates(year, period);
            if (dates == null)
            {
                MessageService.ShowWarning("会计期间不存在。");
                return;
            }
            // Receipts (lines into a stock) and the beginning balance give each item's average cost.
            DataTable items = ActiveRecordset.ExecuteDataSet("SELECT e.item_id, SUM(CASE WHEN e.DCStock_id > 0 THEN e.qty ELSE 0 END) AS qty, "
                + "SUM(CASE WHEN e.DCStock_id > 0 THEN e.amount ELSE 0 END) AS amount, "
                + "(SELECT SUM(begQty) FROM inventoryBal WHERE [year] = @year AND [period] = @period AND item_id = e.item_id) AS begQty, "
                + "(SELECT SUM(begBal) FROM inventoryBal WHERE [year] = @year AND [period] = @period AND item_id = e.item_id) AS begBal "
                + "FROM ICStockBillEntry e JOIN ICStockBill b ON b.id = e.parent_id WHERE b.bill_on >= @start AND b.bill_on < @end GROUP BY e.item_id",
                Param("@year", year), Param("@period", period), Param("@start", dates[0]), Param("@end", dates[1])).Tables[0];
            // Only items with stock bill lines in the range appear, because the rows come from the
            // grouped entries. SUM over no matching balance rows gives NULL, which Value reads as
            // 0.
            foreach (DataRow row in items.Rows)
            {
                double qty = Value(row["qty"]) + Value(row["begQty"]), amount = Value(row["amount"]) + Value(row["begBal"]);
                // For example, an opening 10 units worth 100 plus receipts of 30 units worth 500
                // give 40 units and 600, a unit cost of 15, so an issue line of 4 units gets
                // amount 60. A total quantity of zero or less is skipped, which also avoids
                // dividing by zero.
                if (qty <= 0) continue;
                ActiveRecordset.ExecuteNonQuery("UPDATE ICStockBillEntry SET amount = qty * @cost WHERE item_id = @item AND SCStock_id > 0 "
                    + "AND parent_id IN (SELECT id FROM ICStockBill WHERE bill_on >= @start AND bill_on < @end)",
                    Param("@cost", amount / qty), Param("@item", row["item_id"]), Param("@start", dates[0]), Param("@end", dates[1]));
            }
            MessageService.ShowMessage("成本计算完成。");
        }

        /// <summary>
        /// A parameter of the account set's database provider.
        /// </summary>
        internal static IDbDataParameter Param(string name, object value)
        {
            // The parameter comes from DaoServiceEx so its type fits the database provider the
            // queries run on.
            IDbDataParameter parameter = ServiceRepository.Instance.GetService<Framework.Service.DaoServiceEx>().CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            return parameter;
        }

        private static double Value(object value)
        {
            // DBNull counts as 0; any other value must convert to double.
            return value is DBNull ? 0 : Convert.ToDouble(value);
        }
    }
}
