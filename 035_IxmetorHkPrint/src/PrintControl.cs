/*
 * Hosts a print-template designer, made of a page canvas (prnDesigner) in a scrolling panel with
 * horizontal and vertical rulers, a drawing toolbox, a property grid and an item list, and keeps
 * them in step through event handlers. Tool choice flows both ways between the toolbox and the
 * canvas. A change to the canvas items reloads the item list and shows the first selected item in
 * the property grid. The file commands share openFileName and the canvas ChangeFlage: new and open
 * first offer to save unsaved work, and a save raises BeforeSavingFile, writes the file, then
 * raises AfterSavedFile. After the page settings, zoom or loaded file change, the rulers are
 * resized to match the canvas.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixmetor.Hk.Print.ShapeItem;
using Ixmetor.Hk.Print.ToolBox;
using Ixmetor.Hk.Print.IO;
using Ixmetor.Hk.Print;
using System.Drawing.Printing;

namespace Ixmetor.Hk.Print
{
    /// <summary>
    /// 打印模板设计控件
    /// </summary>
    public partial class PrintControl : UserControl
    {
        /// <summary>
        /// Raised before a template is written; a handler that throws cancels the save and its
        /// message is shown (see OnBeforeSavingFile).
        /// </summary>
        public event EventHandler<FileInfoEventArgs> BeforeSavingFile;

        /// <summary>
        /// Raised after a template is written; a handler that throws only produces an error box,
        /// since the file is already on disk.
        /// </summary>
        public event EventHandler<FileInfoEventArgs> AfterSavedFile;

        /// <summary>
        /// Raised by NewFile after the canvas has been cleared.
        /// </summary>
        public event EventHandler<FileInfoEventArgs> CreateNewFileEvent;

        private String _initPath = null;
        public String InitPath
        {
            get
            {
                // Never returns null: an unset path reads as an empty string, which the open and
                // save dialogs treat as a request to start in Application.StartupPath.
                return String.IsNullOrEmpty(_initPath) ? "" : _initPath;
            }
            set
            {
                _initPath = value;
            }
        }
        Font scaleLabel = new Font("Verdana", 7);

        /// <summary>
        /// Set by OpenFile(string) and cleared by NewFile; while empty, SaveWithSaveAs shows the
        /// Save As dialog instead of writing in place.
        /// </summary>
        string openFileName = "";

        /// <summary>
        /// 目前鼠标坐标
        /// </summary>
        Point _currentPos = new Point(0, 0);

        public PrintControl()
        {
            // Double-buffered user painting keeps the canvas and rulers from flickering while they
            // repaint.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            //注册工具栏操作事件
            drawToolBox1.ToolChanged += new EventHandler(drawToolBox1_ToolChanged);
            prnDesigner.OnShowProperityInfo += new ShowProperityInfo(prnDesigner_OnShowProperityInfo);
            prnDesigner.OnActiveToolChange += new ActiveToolChange(prnDesigner_OnActiveToolChange);
            prnDesigner.OnItemChange += new ItemChange(prnDesigner_OnItemChange);
            drawToolBox1.AddButton();
            // Mono's tool strip panel keeps one row and leaves each strip at its Location, which
            // puts the toolbox out of sight below it: it goes next to the main strip instead.
            drawToolBox1.Location = new Point(Maintoolstrip.Right, 0);
            // Both scroll bars are forced visible and enabled here, and scrollPanel_Resize repeats
            // this on every resize of the panel.
            scrollPanel.HorizontalScroll.Visible = true;
            scrollPanel.VerticalScroll.Visible = true;
            scrollPanel.VerticalScroll.Enabled = true;
            scrollPanel.HorizontalScroll.Enabled = true;
        }

        /// <summary>
        /// Lays out the rulers and scroll panel by hand: the horizontal ruler starts right of the
        /// vertical ruler, the vertical ruler starts below the horizontal one, and the scroll panel
        /// fills the rest of Panel1. Example: with a 38-pixel-wide vertical ruler and a
        /// 43-pixel-high horizontal ruler, the panel sits at (38, 43) and is 38 pixels narrower and
        /// 43 pixels shorter than Panel1.
        /// </summary>
        private void PrintControl_Load(object sender, EventArgs e)
        {
            // 水平标尺方向左上角坐标：标尺midLeft起始x方向坐标（横坐标起始值对应像素坐标）、第一次垂直标尺midleft起始y方向起始坐标（纵坐标起始值对应像素坐标）
            h_ruler.Location = new Point(v_ruler.Width, 0);

            // 垂直标尺、第二个容器左上角起始坐标
            v_ruler.Location = new Point(0, h_ruler.Height);

            // 滚动容器左上角坐标
            scrollPanel.Location = new Point(v_ruler.Width, h_ruler.Height);

            // 容器长宽／标尺高宽
            scrollPanel.Width = splitContainer1.Panel1.Width - v_ruler.Width;

            // 容器高度
            scrollPanel.Height = splitContainer1.Panel1.Height - h_ruler.Height;

            // 滚动容器内容器长宽和水平标尺长度一样，垂直标尺长度一样
            scrollPanel.SetAutoScrollMargin(prnDesigner.Width, prnDesigner.Height);

            // Ruler lengths match the canvas size so each scale spans the page area, and the
            // canvas is moved to the panel origin so it lines up with both rulers.
            h_ruler.Width = prnDesigner.Width;
            v_ruler.Height = prnDesigner.Height;
            prnDesigner.Location = new Point(0, 0);
        }

        /// <summary>
        /// Keeps the toolbox in step when the canvas changes tool itself; drawToolBox1_ToolChanged
        /// does the reverse.
        /// </summary>
        private void prnDesigner_OnActiveToolChange(ToolBase tool)
        {
            drawToolBox1.SelectTool = tool;
        }

        /// <summary>
        /// Reloads the item list from the canvas items and shows whatever GetSelectItem(0) returns
        /// in the property grid.
        /// </summary>
        private void prnDesigner_OnItemChange()
        {
            itemList1.DrawItems = prnDesigner.Items;
            prnDesigner_OnShowProperityInfo(prnDesigner.Items.GetSelectItem(0));
        }

        private void prnDesigner_OnShowProperityInfo(BaseShape item)
        {
            this.propertyGrid1.SelectedObject = item;
        }

        private void drawToolBox1_ToolChanged(object sender, EventArgs e)
        {
            prnDesigner.ActiveTool = drawToolBox1.SelectTool;
        }

        /// <summary>
        /// A DrawText edit is recognised by its type name; the canvas's inline text box is hidden
        /// and disabled before the canvas is redrawn with the new value.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (this.propertyGrid1.SelectedObject.GetType().Name == "DrawText")
            {
                prnDesigner.textBox.Visible = false;
                prnDesigner.textBox.Enabled = false;
            }
            prnDesigner.Refresh();
        }

        /// <summary>
        /// Copies the page size, print offsets and orientation into the settings dialog and writes
        /// them back only on OK; the rulers then take the canvas size again after the new page
        /// settings.
        /// </summary>
        private void toolButton_Config_Click(object sender, EventArgs e)
        {
            DesignerConfig config = new DesignerConfig();
            config.PageWidth = prnDesigner.PageSize.Width;
            config.PageHeight = prnDesigner.PageSize.Height;
            config.PrintLeftMargin = prnDesigner.PrinterConfig.XOFFSET_mm;
            config.PrintTopMargin = prnDesigner.PrinterConfig.YOFFSET_mm;
            config.Landscape = prnDesigner.LandScape;
            if (config.ShowDialog() == DialogResult.OK)
            {
                prnDesigner.LandScape = config.Landscape;
                prnDesigner.PageSize = new SizeF(config.PageWidth, config.PageHeight);
                prnDesigner.PrinterConfig.XOFFSET_mm = config.PrintLeftMargin;
                prnDesigner.PrinterConfig.YOFFSET_mm = config.PrintTopMargin;
                h_ruler.Width = prnDesigner.Width;
                v_ruler.Height = prnDesigner.Height;
            }
        }

        /// <summary>
        /// Delete pressed in the item list removes the canvas's selected item, then repaints.
        /// </summary>
        private void itemList1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                prnDesigner.DeleteSelectedItem();
                prnDesigner.Refresh();
            }
        }
        /// <summary>
        /// Keeps the rulers aligned with the scrolled canvas: the scroll position in pixels is
        /// converted by CommonSettings.PixelConvertMillimeter into the ruler's start value, and the
        /// ruler is shortened by the same number of pixels. Example: scrolling right by 100 pixels
        /// on a 470-pixel-wide canvas gives h_ruler a width of 370 and a start value of 100 pixels
        /// expressed in millimetres.
        /// </summary>
        private void scrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            //设置为容器2中对应容器滚动值
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                scrollPanel.HorizontalScroll.Value = e.NewValue;
            }
            else
            {
                scrollPanel.VerticalScroll.Value = e.NewValue;
            }
            // 水平、垂直标尺
            Graphics g = this.CreateGraphics();
            // The Graphics is only needed for the conversion and is disposed in finally even if
            // the conversion throws.
            try
            {
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    {
                        // The int cast drops fractional millimetres, so the ruler start is always
                        // a whole millimetre.
                        h_ruler.StartValue = (int)CommonSettings.PixelConvertMillimeter(g, this.GetScrollValue(e.NewValue, e.OldValue));
                    }

                    h_ruler.Width = prnDesigner.Width - e.NewValue;
                }
                else
                {
                    {
                        v_ruler.StartValue = (int)CommonSettings.PixelConvertMillimeter(g, this.GetScrollValue(e.NewValue, e.OldValue));
                    }
                    v_ruler.Height = prnDesigner.Height - e.NewValue;
                }
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }
        }
        private int GetScrollValue(int newvalue, Int32 oldvalue)
        {
            return newvalue;
        }

        private void toolButton_SaveAs_Click(object sender, EventArgs e)
        {
            SaveAs();
        }

        /// <summary>
        /// Unsaved changes prompt Yes/No/Cancel. Yes saves and goes on only if a completed save
        /// cleared ChangeFlage. No discards the changes by clearing the flag. Cancel leaves
        /// everything as it is.
        /// </summary>
        private void toolButton_NewFile_Click(object sender, EventArgs e)
        {
            if (this.prnDesigner.ChangeFlage)
            {
                DialogResult dr = MessageBox.Show("是否保存设计?", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    // If the user cancels the save dialog or a BeforeSavingFile handler cancels,
                    // the design stays changed and no new file replaces it.
                    SaveWithSaveAs();
                    if (prnDesigner.ChangeFlage) return;
                }
                else if (dr == DialogResult.Cancel)
                {
                    return;
                }
                else
                {
                    prnDesigner.ChangeFlage = false;
                }
            }
            NewFile();
        }

        /// <summary>
        /// Same save prompt as toolButton_NewFile_Click, followed by the open dialog instead of a
        /// new file.
        /// </summary>
        private void toolButton_OpenFile_Click(object sender, EventArgs e)
        {
            if (this.prnDesigner.ChangeFlage)
            {
                DialogResult dr = MessageBox.Show("是否保存更改?", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    SaveWithSaveAs();
                    if (prnDesigner.ChangeFlage) return;
                }
                else if (dr == DialogResult.Cancel)
                {
                    return;
                }
                else
                {
                    prnDesigner.ChangeFlage = false;
                }
            }
            OpenFile();
        }


        //保存的菜单点击事件
        private void toolButton_SaveFile_Click(object sender, EventArgs e)
        {
            SaveWithSaveAs();
        }

        /// <summary>
        /// Clears the file path and items, then runs prnDesigner_OnItemChange so the item list and
        /// property grid reflect the empty canvas.
        /// </summary>
        public void NewFile()
        {
            openFileName = "";
            this.prnDesigner.Items.Clear();
            prnDesigner_OnItemChange();
            this.prnDesigner.Refresh();
            if (CreateNewFileEvent != null)
                CreateNewFileEvent(this, new FileInfoEventArgs("新文件", false));
        }

        /// <summary>
        /// An empty InitPath makes the dialog start in Application.StartupPath.
        /// </summary>
        public void OpenFile()
        {
            FileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.Filter = "打印模板文件 (*.PrintTemplate)|*.PrintTemplate";
            dlgOpen.InitialDirectory = String.IsNullOrEmpty(InitPath) ? Application.StartupPath : InitPath;
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                OpenFile(dlgOpen.FileName);
            }
        }

        /// <summary>
        /// Only a true result from InOutPut.OpenFile resizes the rulers to the loaded page and
        /// reloads the item list and property grid.
        /// </summary>
        public void OpenFile(string fileName)
        {
            bool brs = InOutPut.OpenFile(prnDesigner, fileName);
            openFileName = fileName;
            if (brs)
            {
                h_ruler.Width = prnDesigner.Width;
                v_ruler.Height = prnDesigner.Height;
                panel1.Refresh();
                prnDesigner_OnItemChange();
            }
        }

        /// <summary>
        /// Writes in place when a file path is known, otherwise asks for one.
        /// </summary>
        public void SaveWithSaveAs()
        {
            if (String.IsNullOrEmpty(openFileName))
            {
                SaveAs();
            }
            else
            {
                Save();
            }
        }

        /// <summary>
        /// BeforeSavingFile runs first and can stop the write; isNewFile false tells handlers that
        /// the existing path is reused.
        /// </summary>
        private void Save()
        {
            bool Cancel = false;
            OnBeforeSavingFile(openFileName, false, ref Cancel);
            if (Cancel)
                return;
            Save(openFileName);
            OnAfterSavedFile(openFileName, false);
        }

        /// <summary>
        /// Cancelling the dialog or a throwing BeforeSavingFile handler leaves ChangeFlage set, and
        /// the new and open handlers rely on that to stop.
        /// </summary>
        private void SaveAs()
        {
            FileDialog dlgSave = new SaveFileDialog();
            dlgSave.Filter = "打印模板文件 (*.PrintTemplate)|*.PrintTemplate";
            dlgSave.InitialDirectory = String.IsNullOrEmpty(InitPath) ? Application.StartupPath : InitPath;
            if (dlgSave.ShowDialog() == DialogResult.OK)
            {
                bool Cancel = false;
                OnBeforeSavingFile(dlgSave.FileName, true, ref Cancel);
                if (Cancel)
                    return;
                Save(dlgSave.FileName);
                OnAfterSavedFile(dlgSave.FileName, true);
            }
        }

        public void OnAfterSavedFile(String filename, Boolean isNewFile)
        {
            if (AfterSavedFile != null)
            {
                try
                {
                    AfterSavedFile(this, new FileInfoEventArgs(filename, isNewFile));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("文件保存成功,但通知其它部件同步时出错:" + ex.Message,
                        "星河提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// A handler refuses the save by throwing: the exception message is shown and Cancel is
        /// set. With no handler, or when no handler throws, Cancel keeps the caller's false.
        /// </summary>
        public void OnBeforeSavingFile(String filename, Boolean isNewFile, ref Boolean Cancel)
        {
            if (BeforeSavingFile != null)
            {
                try
                {
                    BeforeSavingFile(this, new FileInfoEventArgs(filename, isNewFile));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("保存失败:" + ex.Message,
                        "星河提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                }
            }
        }

        /// <summary>
        /// ChangeFlage is cleared last, only after SaveFile and the message box return, so an
        /// exception during the write leaves the design marked as changed.
        /// </summary>
        public void Save(string filename)
        {
            InOutPut.SaveFile(prnDesigner, filename);
            MessageBox.Show("保存文件成功!\n\r保存路径为:" + filename, "", 
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            prnDesigner.Refresh();
            prnDesigner.ChangeFlage = false;
        }

        /// <summary>
        /// Selects only the clicked item on the canvas and shows it in the property grid; the list
        /// index is used directly as an index into prnDesigner.Items, so both must hold the items
        /// in the same order.
        /// </summary>
        private void itemList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            {
                prnDesigner.Items.UnSelectAll();
                prnDesigner.Items[itemList1.SelectedIndex].Selected = true;
                this.propertyGrid1.SelectedObject = prnDesigner.Items[itemList1.SelectedIndex];
                prnDesigner.Refresh();
            }
        }

        private void toolButton_PrintView_Click(object sender, EventArgs e)
        {
            PrintView();
        }

        private void toolButton_Print_Click(object sender, EventArgs e)
        {
            prnDesigner.PrintPage(1);
        }

        public void PrintView()
        {
            prnDesigner.PrintView();
        }

        public void Print()
        {
            prnDesigner.PrintPage(1);
        }

        /// <summary>
        /// Zoom text is a percentage: "150" parses to 150 and gives a scale of 1.5 for the canvas
        /// and both rulers. Non-numeric text is ignored. Zero or a negative value keeps the old
        /// zoom, but the rulers are still resized to the canvas.
        /// </summary>
        private void toolStrip_Zoom_TextChanged(object sender, EventArgs e)
        {
            string str = this.toolStrip_Zoom.Text;
            float zoom = 0;
            if (float.TryParse(str, out zoom))//是否数字
            {
                if (zoom > 0)
                {
                    prnDesigner.Zoom = new PointF(zoom / 100, zoom / 100);
                    h_ruler.Zoom = v_ruler.Zoom = zoom / 100;
                }
                h_ruler.Width = prnDesigner.Width;
                v_ruler.Height = prnDesigner.Height;
            }
        }


        private void prnDesigner_Enter(object sender, EventArgs e)
        {
        }

        private void prnDesigner_Leave(object sender, EventArgs e)
        {
        }

        private void scrollPanel_Resize(object sender, EventArgs e)
        {
            scrollPanel.HorizontalScroll.Visible = true;
            scrollPanel.VerticalScroll.Visible = true;
            scrollPanel.VerticalScroll.Enabled = true;
            scrollPanel.HorizontalScroll.Enabled = true;
        }
    }
}
