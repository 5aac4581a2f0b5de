// Stand-in for the outside DevExpress libraries (not the libraries themselves), written from this project's callers.
// The scheduler: whatever the view type, it draws the month of Start as a grid of days; a click on a day
// selects it (Start), a click in the title left or right of the month's name (on its arrows) goes a month back or forward.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler {
	public enum SchedulerViewType { Day, Week, WorkWeek, Month, Timeline }
	public class SchedulerControl : Control {
		const int Title = 24, Names = 20;
		DateTime start = DateTime.Today;
		public SchedulerControl() { DoubleBuffered = ResizeRedraw = true; BackColor = SystemColors.Window; }
		public SchedulerViewType ActiveViewType { get; set; } = SchedulerViewType.Day;
		public DateTime Start { get => start; set { start = value.Date; Invalidate(); } }
		DateTime First { get { DateTime first = new DateTime(start.Year, start.Month, 1); return first.AddDays(-(int)first.DayOfWeek); } }
		Size CellSize => new Size(Math.Max(1, Width / 7), Math.Max(1, (Height - Title - Names) / 6));
		protected override void OnPaint(PaintEventArgs e) {
			DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
			Size cell = CellSize;
			StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
			using (Font bold = new Font(Font, FontStyle.Bold)) {
				e.Graphics.DrawString("<    " + start.ToString(format.YearMonthPattern) + "    >", bold, Brushes.Black, new Rectangle(0, 0, Width, Title), center);
				for (int d = 0; d < 7; d++) e.Graphics.DrawString(format.AbbreviatedDayNames[d], Font, Brushes.Black, new Rectangle(d * cell.Width, Title, cell.Width, Names), center);
				for (int i = 0; i < 42; i++) {
					DateTime day = First.AddDays(i);
					Rectangle r = new Rectangle(i % 7 * cell.Width, Title + Names + i / 7 * cell.Height, cell.Width, cell.Height);
					if (day == start) e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
					else if (day == DateTime.Today) e.Graphics.FillRectangle(Brushes.LightYellow, r);
					e.Graphics.DrawRectangle(Pens.LightGray, r);
					e.Graphics.DrawString(day.Day.ToString(), day == DateTime.Today ? bold : Font, day == start ? SystemBrushes.HighlightText : day.Month == start.Month ? Brushes.Black : Brushes.Gray, r.X + 3, r.Y + 3);
				}
			}
		}
		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			Size cell = CellSize;
			int half;
			using (Font bold = new Font(Font, FontStyle.Bold)) half = TextRenderer.MeasureText(start.ToString(CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern), bold).Width / 2;
			if (e.Y < Title) { if (e.X < Width / 2 - half) Start = start.AddMonths(-1); else if (e.X > Width / 2 + half) Start = start.AddMonths(1); }
			else if (e.Y >= Title + Names) Start = First.AddDays(Math.Min(6, (e.Y - Title - Names) / cell.Height) * 7 + Math.Min(6, e.X / cell.Width));
		}
	}
}
