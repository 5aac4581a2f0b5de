/*
 * A view hosting a month-view scheduler control that starts at today's date; the control is
 * returned as the view's whole content.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using Framework.Base.Gui;

namespace IxmeTor.Message
{
	/// <summary>
	/// 日历视图：以月视图显示，打开时选中今天。
	/// </summary>
	public class XSchedulerView : AbstractViewContent
	{
		readonly SchedulerControl scheduler = new SchedulerControl();

		public XSchedulerView(string title)
		{
			TitleName = title;
			scheduler.ActiveViewType = SchedulerViewType.Month;
			scheduler.Start = DateTime.Today;
		}

		public override Control Control
		{
			get { return scheduler; }
		}
	}
}
