/*
 * Hosts a read-only flow chart as view content, titled with the function name. The chart is looked
 * up and loaded inside the constructor, so constructing the view reads the database and disk.
 */
using Framework.Script;

namespace Framework.Rails.Gui
{
    public class FlowChartRunModeView : Framework.Base.Gui.AbstractViewContent
    {
        private FlowChartNoEditCtl flowChart;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="funcName"></param>
        public FlowChartRunModeView(string funcName)
        {
            this.TitleName = funcName;
            flowChart = new FlowChartNoEditCtl(funcName);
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
