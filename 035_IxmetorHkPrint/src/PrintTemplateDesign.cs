/*
 * Form that hosts a PrintControl for designing a print template, with a toolbar button that closes
 * the window. Both constructors build the controls and then subscribe to the control's new-file
 * and saved events, which keep the window title showing the current file name. The file-taking
 * constructor also opens that template. If opening fails, it shows the error in a message box and
 * leaves the window with the title set in InitializeComponent. Callers can add their own
 * before-save and after-saved handlers and set the starting folder through InitPath.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace  Ixmetor.Hk.Print
{
    /// <summary>
    /// 打印模板设计界面
    /// </summary>
    public class PrintTemplateDesign : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ToolStripButton toolButton_Exit;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private PrintControl printControl1;
        private System.ComponentModel.IContainer components = null;

        public PrintTemplateDesign()
        {
            InitializeComponent();
            Init();
            this.Text = "打印模板设计---新文件";
        }
        public PrintTemplateDesign(string templateFileName)
        {

            InitializeComponent();
            Init();
            try
            {
                printControl1.OpenFile(templateFileName);  
                this.Text = "打印模板设计---" + templateFileName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "示例公司提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Init()
        {
            // Attached in both constructors, so the title follows new files and saves no matter
            // how the form was opened.
            this.printControl1.CreateNewFileEvent += new EventHandler<FileInfoEventArgs>(this.printControl1_CreateNewFileHandler);
            this.printControl1.AfterSavedFile += new EventHandler<FileInfoEventArgs>(printControl1_SaveFileHandler); 
            
        }

        private void toolButton_Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 是否修改了文件，如果修改了则提示保存
        /// </summary>
        public void AddBeforeSavingEventHandler(EventHandler<FileInfoEventArgs> handler)
        {
            // The handler goes straight onto the control's event, and this form never removes it.
            printControl1.BeforeSavingFile += handler;
        }

        public void AddAfterSavedEventHandler(EventHandler<FileInfoEventArgs> handler)
        {
            // Runs together with printControl1_SaveFileHandler, which Init attached first.
            printControl1.AfterSavedFile += handler;
        }

        /// <summary>
        /// Passes straight through to the control; InitializeComponent starts it as an empty
        /// string.
        /// </summary>
        public string InitPath
        {
            get { return printControl1.InitPath; }
            set { printControl1.InitPath = value; }
        }

        public void printControl1_CreateNewFileHandler(object sender, FileInfoEventArgs e)
        {
            this.Text = "打印模板设计---" + e.FullFileName;  
        }

        public void printControl1_SaveFileHandler(object sender, FileInfoEventArgs e)
        {
            this.Text = "打印模板设计---" + e.FullFileName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintTemplateDesign));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolButton_Exit = new System.Windows.Forms.ToolStripButton();
            this.printControl1 = new Ixmetor.Hk.Print.PrintControl();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolButton_Exit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(621, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolButton_Exit
            // 
            this.toolButton_Exit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_Exit.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.退出;
            this.toolButton_Exit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_Exit.Name = "toolButton_Exit";
            this.toolButton_Exit.Size = new System.Drawing.Size(23, 22);
            this.toolButton_Exit.Text = "退出";
            this.toolButton_Exit.Click += new System.EventHandler(this.toolButton_Exit_Click);
            // 
            // printControl1
            // 
            this.printControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printControl1.InitPath = "";
            this.printControl1.Location = new System.Drawing.Point(0, 25);
            this.printControl1.Name = "printControl1";
            this.printControl1.Size = new System.Drawing.Size(621, 410);
            this.printControl1.TabIndex = 0;
            // 
            // PrintTemplateDesign
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(621, 435);
            this.Controls.Add(this.printControl1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PrintTemplateDesign";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "打印模板设计";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
