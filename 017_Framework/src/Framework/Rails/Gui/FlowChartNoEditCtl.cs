/*
 * Shows a read-only flow chart for a named function. The constructor that takes a name switches
 * the shape surface to run mode and looks up the chart's relative file path in the
 * funcflowchartpath table. It then binary-deserializes a Shapes graph from that file under the
 * startup folder and redraws. Any failure is swallowed, which leaves the surface as the designer
 * set it up.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Framework.ActiveRecord;
using System.Runtime.Serialization.Formatters.Binary;
namespace Framework.Rails.Gui
{
    public partial class FlowChartNoEditCtl : UserControl
    {
        string _funcName = string.Empty;
        public FlowChartNoEditCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor keeps the designer's EditMode and loads nothing.
        /// </summary>
        public FlowChartNoEditCtl(string funcName)
            : this()
        { 
            _funcName = funcName;
            vectShapesNoEdit.ImageMode = VectShapMode.RunMode;
            InitVectShape();
        }

        /// <summary>
        /// 初始化流程图
        /// </summary>
        private void InitVectShape()
        {
            string funcBmpFile = string.Empty;
            string strPath = string.Empty;
            try
            {
                strPath = GetFlowChartFilePath(_funcName);

                if (!string.IsNullOrEmpty(strPath))
                {
                    funcBmpFile = Application.StartupPath + "\\" + strPath;
                    Stream stream = new FileStream(funcBmpFile, FileMode.Open, FileAccess.Read);
                    if (stream != null)
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        vectShapesNoEdit.FuncShape = (Shapes)formatter.Deserialize(stream);
                        stream.Close();
                        vectShapesNoEdit.FuncShape.afterLoad();
                        vectShapesNoEdit.redraw(true);
                    }
                }
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// 获取流程图的文件存储路径
        /// </summary>
        /// <returns></returns>
        private string GetFlowChartFilePath(string funcName)
        {
            DataSet ds = null;
            DataTable dt = null;
            // A null name becomes empty, and each single quote is doubled so the name stays inside
            // the quoted literal; for example, a'b becomes a''b.
            string safeName = (funcName ?? string.Empty).Replace("'", "''");
            string cmdText = " SELECT filePath FROM funcflowchartpath WHERE [name] = '" + safeName + "'";

            ds = ActiveRecordset.ExecuteDataSet(cmdText);
            if (ds != null)
            { 
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first matching row is used. A null DataSet or no rows gives an
                    // empty string, so InitVectShape skips loading.
                    return ds.Tables[0].Rows[0]["filePath"].ToString(); 
                }
            }

            return string.Empty;
        }
    }
}
