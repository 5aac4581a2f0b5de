/*
 * Hosts an editable flow chart control as view content. The control is created once with the view,
 * and the same instance is returned every time Control is read.
 */
using Framework.Script;

namespace Framework.Rails.Gui
{
    public class FlowChartEditModeView : Framework.Base.Gui.AbstractViewContent
    {
        private FlowChartEditCtl flowChart = new FlowChartEditCtl();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="title"></param>
        public FlowChartEditModeView(string title)
        {
            // The title is used only as the view caption.
            this.TitleName = title;
        }

        /// <summary>
        /// 获取试图Content
        /// </summary>
        public override System.Windows.Forms.Control Control
        {
            get
            {
                return flowChart;
            }
        }
    }
}
