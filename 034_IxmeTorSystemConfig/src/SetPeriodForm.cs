/*
 * A dialog that generates consecutive one-month periods from a start date and saves them as new
 * ds_period rows in one call. The year box is bounded below, and changing it moves the start date
 * into the chosen year while keeping its month.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace IxmeTor.SystemConfig
{
	/// <summary>
	/// Adds the accounting periods of one year to ds_period: the year (not before minYear when it is
	/// set), the start date of period 1 and the number of periods; each period is one month long.
	/// OK saves them and closes with DialogResult.OK.
	/// </summary>
	public class SetPeriodForm : Form
	{
		readonly NumericUpDown year = new NumericUpDown { Minimum = 1900, Maximum = 9999, Location = new Point(100, 15), Width = 120 };
		readonly DateTimePicker startOn = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(100, 45), Width = 120 };
		readonly NumericUpDown count = new NumericUpDown { Minimum = 1, Maximum = 12, Value = 12, Location = new Point(100, 75), Width = 120 };

		public int Year { get { return (int)year.Value; } }

		public SetPeriodForm(int minYear)
		{
			Text = "新增会计期间";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 150);
			if (minYear > 0) year.Minimum = minYear;
			// Today's year unless it is below the minimum; a minimum above the current year starts
			// the box at that minimum.
			year.Value = Math.Max(year.Minimum, DateTime.Today.Year);
			startOn.Value = new DateTime((int)year.Value, 1, 1);
			// Changing the year keeps the start month but resets the day to 1.
			year.ValueChanged += delegate { startOn.Value = new DateTime((int)year.Value, startOn.Value.Month, 1); };
			Button ok = new Button { Text = "确定", Location = new Point(60, 110) };
			Button cancel = new Button { Text = "取消", Location = new Point(145, 110), DialogResult = DialogResult.Cancel };
			ok.Click += delegate { Save(); };
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] {
				new Label { Text = "会计年度", Location = new Point(15, 18), AutoSize = true }, year,
				new Label { Text = "开始日期", Location = new Point(15, 48), AutoSize = true }, startOn,
				new Label { Text = "期间数", Location = new Point(15, 78), AutoSize = true }, count, ok, cancel });
		}

		void Save()
		{
			ActiveRecordset periods = new ActiveRecordset("ds_period");
			// The condition 1=0 selects no rows, leaving an empty set to append to.
			periods.Find("1=0");
			DateTime start = startOn.Value.Date;
			for (int i = 1; i <= count.Value; i++)
			{
				DataRow row = periods.New();
				row["year"] = (int)year.Value;
				row["period"] = i;
				row["start_on"] = start.AddMonths(i - 1);
				// Period i runs from start plus i-1 months to the day before start plus i months.
				// With a start on the 1st of a month, period 2 therefore covers the whole of the
				// following month.
				row["end_on"] = start.AddMonths(i).AddDays(-1);
				periods.Add(row);
			}
			DataSet saved = periods.Save();
			// Errors come back in the saved set's extended properties rather than as an exception,
			// and the dialog then stays open.
			if (saved.ExtendedProperties.Contains("error"))
			{
				MessageService.ShowError(saved.ExtendedProperties["error"].ToString());
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
