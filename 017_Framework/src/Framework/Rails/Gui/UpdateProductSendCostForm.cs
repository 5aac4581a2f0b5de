/*
 * Sets the price of ICStockBillEntry rows with SCStock_id above zero, in one accounting period, to
 * amount divided by qty. The user picks a year and a period. The click handler asks
 * CalcProductCostForm.PeriodDates for the period's bounds and runs a single parameterised UPDATE.
 */
using System;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 更新成品发出成本单价：本期发出分录的单价取其成本计算后的金额除以数量。
    /// </summary>
    public class UpdateProductSendCostForm : Form
    {
        private readonly NumericUpDown numYear = new NumericUpDown { Name = "numYear", Minimum = 2000, Maximum = 2999, Value = DateTime.Today.Year, Dock = DockStyle.Top };
        private readonly NumericUpDown numPeriod = new NumericUpDown { Name = "numPeriod", Minimum = 1, Maximum = 12, Value = DateTime.Today.Month, Dock = DockStyle.Top };
        private readonly Button btnUpdate = new Button { Name = "btnUpdate", Text = "更新", Dock = DockStyle.Bottom };

        public UpdateProductSendCostForm()
        {
            this.Text = "更新成品发出成本";
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // Top-docked controls stack in reverse order of adding, so numYear, added later, ends
            // up above numPeriod.
            this.Controls.Add(this.numPeriod);
            this.Controls.Add(this.numYear);
            this.Controls.Add(this.btnUpdate);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            DateTime[] dates = CalcProductCostForm.PeriodDates((int)this.numYear.Value, (int)this.numPeriod.Value);
            if (dates == null)
            {
                MessageService.ShowWarning("会计期间不存在。");
                return;
            }
            // The condition qty <> 0 keeps zero-quantity entries out of the division. The period
            // is half-open: bill_on from dates[0] inclusive up to dates[1] exclusive, so a bill
            // dated exactly dates[1] is not updated.
            ActiveRecordset.ExecuteNonQuery("UPDATE ICStockBillEntry SET price = amount / qty WHERE SCStock_id > 0 AND qty <> 0 "
                + "AND parent_id IN (SELECT id FROM ICStockBill WHERE bill_on >= @start AND bill_on < @end)",
                CalcProductCostForm.Param("@start", dates[0]), CalcProductCostForm.Param("@end", dates[1]));
            MessageService.ShowMessage("发出成本单价已更新。");
        }
    }
}
