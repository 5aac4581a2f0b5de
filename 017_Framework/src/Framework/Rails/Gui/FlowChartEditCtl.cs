using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Ixmetor.DrawShapeLib.ShapeItem;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 流程图编辑器: boxes and arrows on a vectShapes in EditMode, read from and written to the binary
    /// file that FlowChartNoEditCtl shows (its path is the filePath of the function in funcflowchartpath).
    /// </summary>
    public class FlowChartEditCtl : UserControl
    {
        readonly vectShapes vectShapesEdit = new vectShapes { Dock = DockStyle.Fill, ImageMode = VectShapMode.EditMode, gridSize = 5, AllowDrop = true };
        readonly ToolStrip tools = new ToolStrip();
        readonly ToolStripTextBox boxText = new ToolStripTextBox();

        public FlowChartEditCtl()
        {
            boxText.Control.MinimumSize = new System.Drawing.Size(120, 0);   // Mono sizes the box by its text: 1 pixel when empty
            tools.Items.Add(boxText);
            tools.Items.Add("方框", null, delegate { AddBox(); });
            tools.Items.Add("箭头", null, delegate { AddArrow(); });
            tools.Items.Add("删除", null, delegate { DeleteSelected(); });
            tools.Items.Add("打开", null, delegate { Open(); });
            tools.Items.Add("保存", null, delegate { Save(); });
            Controls.Add(vectShapesEdit);
            Controls.Add(tools);
        }

        /// <summary>A new box with the text typed in the tool bar.</summary>
        void AddBox()
        {
            string text = boxText.Text;
            if (text.Length == 0) { MessageBox.Show("请输入方框的文字"); boxText.Focus(); return; }
            vectShapesEdit.FuncShape.Insert(0, new RelationRectangle(10 + vectShapesEdit.FuncShape.Count * 5, 10 + vectShapesEdit.FuncShape.Count * 5, 40, 15) { Text = text });
            vectShapesEdit.redraw(false);
        }

        /// <summary>An arrow between the two selected boxes, from the one added first to the other.</summary>
        void AddArrow()
        {
            var boxes = vectShapesEdit.FuncShape.FindAll(s => s.Selected && s is RelationRectangle);
            if (boxes.Count != 2) { MessageBox.Show("请选择两个方框"); return; }
            vectShapesEdit.FuncShape.Add(new ArrowLine { BeginShape = (RelationRectangle)boxes[1], EndShape = (RelationRectangle)boxes[0] });
            vectShapesEdit.redraw(false);
        }

        /// <summary>Deletes the selected shapes and the arrows that touch a deleted box.</summary>
        void DeleteSelected()
        {
            vectShapesEdit.FuncShape.RemoveAll(s => s.Selected || (s is ArrowLine a && (a.BeginShape.Selected || a.EndShape.Selected)));
            vectShapesEdit.redraw(false);
        }

        void Open()
        {
            using (var dlg = new OpenFileDialog { InitialDirectory = Application.StartupPath })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                using (Stream stream = File.OpenRead(dlg.FileName))
                    vectShapesEdit.FuncShape = (Shapes)new BinaryFormatter().Deserialize(stream);
                vectShapesEdit.FuncShape.afterLoad();
                vectShapesEdit.redraw(true);
            }
        }

        void Save()
        {
            using (var dlg = new SaveFileDialog { InitialDirectory = Application.StartupPath })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                using (Stream stream = File.Create(dlg.FileName))
                    new BinaryFormatter().Serialize(stream, vectShapesEdit.FuncShape);
            }
        }
    }
}
