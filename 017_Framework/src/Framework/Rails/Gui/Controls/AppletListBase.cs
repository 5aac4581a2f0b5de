using System.Data;
using System.Windows.Forms;

namespace Framework.Rails.Gui.Controls
{
    /// <summary>
    /// A list applet over one table: DataSource (as a view's "data_binding" sets it) takes the table as
    /// DataTable and binds the control to it (SetControlBinding).
    /// </summary>
    public class AppletListBase : UserControl
    {
        public DataTable DataTable { get; set; }

        public object DataSource
        {
            get { return DataTable; }
            set
            {
                DataTable = value as DataTable;
                SetControlBinding();
            }
        }

        /// <summary>功能：是指user control与DataTable绑定</summary>
        public virtual void SetControlBinding() { }
    }
}
