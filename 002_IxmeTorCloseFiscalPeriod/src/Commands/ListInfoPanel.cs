/*
 * Final wizard panel that runs the period-close steps when activated and shows their progress.
 * Each step first gets an "Info" row on Doing, which Done replaces with a "Success" or "Faile"
 * row; a failure also disables Finish. Run settings come from the wizard's CustomizationObject
 * through SetValues. Trace output is also written to a log file in the common application data
 * folder, which the link opens in Notepad.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using Framework.Base.Gui;
using Framework.ActiveRecord;
using IxmeTor.CloseFiscalPeriod.Actions;
using Framework.Kernel;
namespace IxmeTor.CloseFiscalPeriod.Commands
{
    public class ListInfoPanel : AbstractWizardPanel
    {
        public ListInfoPanel()
        {
            // 必须的添加代码
            InitializeComponent();

            // OnActive reads the properties field filled by this handler, so the customization
            // object must be set before the panel becomes active.
            this.CustomizationObjectChanged += new EventHandler(SetValues);
            this.IsLastPanel = true;
            this.columnHeaderDetail.Text = ResourceService.GetString("IxmeTor.ClosePeriod.ListViewHeader.text");
        }
        private void SetValues(object sender, EventArgs e)
        {
            this.properties = (Properties)this.CustomizationObject;
        }

        /// <summary>
        /// 此 panel 现在变为活动 panel.
        /// </summary>
        public override void OnActive()
        {
            EnableFinish = true;
            SetListView();
            // Adds a file listener so the steps' Trace output also goes to the log.
            SetupLog();
            ActionService actionservice = new ActionService();
            actionservice.Doing += new EventHandler(action_Doing);
            actionservice.Done += new ActionService.ActionFinishedEventHandler(action_Done);
            try
            {
                // This value only chooses the log lines and which method to call; ActionService
                // reads "type" again itself and defaults it to false.
                bool type = properties.Get<bool>("type", true);         //true: 期末结账  false: 反期末结账
                if (type)
                {
                    Trace.WriteLine("Start To Check out Period", DateTime.Now.ToString());
                    Trace.Indent();
                    actionservice.ActionServiceDo(properties); 
                    Trace.Unindent();
                    Trace.WriteLine("Check Out Period Completed!", DateTime.Now.ToString());
                }
                else
                {
                    Trace.WriteLine("Start To Uncheck out Period", DateTime.Now.ToString());
                    actionservice.ActionServiceUndo(properties);  
                    Trace.Unindent();
                    Trace.WriteLine("Uncheck Out Period Completed", DateTime.Now.ToString());

                }
                // Step failures are caught inside ActionService and reported through Done, so this
                // line runs after them too. The catch only sees errors outside a step, such as a
                // null properties field.
                base.EnablePrevious = false;
            }
            catch(System.Exception ex)
            {
                StatusBarService.SetMessage("期末结帐过程中发生错误！" + ex.Message, MessageType.Error);
            }
            Trace.Flush();
            // Closing all listeners releases the log file so the link can open it; each activation
            // adds a new file listener.
            Trace.Close();
        }
        private void SetListView()
        {
            //清空列表
            this.ListViewInfo.Items.Clear();
            // The keys "Success", "Faile" and "Info" are the image names the Doing and Done
            // handlers use.
            ImageList img = new ImageList();
            img.Images.Clear();
            img.Images.Add("Success", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Success"));
            img.Images.Add("Faile", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Faile"));
            img.Images.Add("Info", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Info"));
            this.ListViewInfo.SmallImageList = img;
        }
        /// <summary>
        /// 创建操作日志
        /// </summary>
        private void SetupLog()
        {
            try
            {
                string logFilePath = System.IO.Path.Combine(System.IO.Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)), "CheckOutPeriod.txt");
                // The previous log is deleted only when it can be opened for writing; a file held
                // open elsewhere is kept.
                bool isOpended = IsOpenedFile(logFilePath);
                if (!isOpended)
                { 
                    System.IO.File.Delete(logFilePath);
                }
                TextWriterTraceListener traceListener = new TextWriterTraceListener(logFilePath);
                System.Diagnostics.Trace.Listeners.Add(traceListener);
            }
            catch (Exception ex)
            {
                // A failure here only shows a message box, and the run continues without the file
                // log.
                MessageBox.Show("程序遇到如下错误：" + ex.Message);
            }
            
        }
        /// <summary>
        /// 判断文件是否被打开
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool IsOpenedFile(String file)
        {
            // Any exception while opening counts as "opened", not only a sharing conflict;
            // OpenWrite creates a missing file, which then reports false.
            bool opened = false;
            try
            {
                FileStream myFileStream = System.IO.File.OpenWrite(file);
                myFileStream.Close();
            }
            catch (Exception)
            {
                opened = true;
            }
            return opened;
        }

        private void action_Done(object sender, ActionFinishedEventArgs args)
        {
            IAction action = sender as IAction;
            // Removes the "Info" row that action_Doing added for this step. A step skipped by
            // chaining gets Doing but no Done, so its Info row stays in the list.
            this.ListViewInfo.Items.RemoveAt(this.ListViewInfo.Items.Count - 1);
            // ActionService passes an empty message when the step succeeded.
            if (args.Message == string.Empty)
            {
                this.ListViewInfo.Items.Add(action.Title, "Success");
            }
            else
            {
                this.ListViewInfo.Items.Add(action.Title, "Faile");
                StatusBarService.SetMessage(args.Message, MessageType.Error);
                // A single failed step is enough to disable Finish.
                EnableFinish = false;
            }
            this.ListViewInfo.Update();
        }

        private void action_Doing(object sender, EventArgs e)
        {
            IAction action = sender as IAction;
            ListViewInfo.Items.Add(action.Title, "Info");
            ListViewInfo.Update();
        }

        public override bool ReceiveDialogMessage(DialogMessage message)
        {
            return true;
        }


        /// <summary>
        /// 查看操作日志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Must open the same path that SetupLog writes to.
            System.Diagnostics.Process.Start("notepad.exe", Path.Combine(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), "CheckOutPeriod.txt"));
        }

        private System.Windows.Forms.LinkLabel linkLabelLog;
        private System.Windows.Forms.ListView ListViewInfo;
        private System.Windows.Forms.ColumnHeader columnHeaderDetail;
        /// <summary>
        /// Run settings taken from the wizard's CustomizationObject and passed to every step.
        /// </summary>
        private Properties properties;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.linkLabelLog = new System.Windows.Forms.LinkLabel();
            this.ListViewInfo = new System.Windows.Forms.ListView();
            this.columnHeaderDetail = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // linkLabelLog
            // 
            this.linkLabelLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelLog.AutoSize = true;
            this.linkLabelLog.Location = new System.Drawing.Point(370, 262);
            this.linkLabelLog.Name = "linkLabelLog";
            this.linkLabelLog.Size = new System.Drawing.Size(77, 12);
            this.linkLabelLog.TabIndex = 2;
            this.linkLabelLog.TabStop = true;
            this.linkLabelLog.Text = "查看操作日志";
            this.linkLabelLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLog_LinkClicked);
            // 
            // ListViewInfo
            // 
            this.ListViewInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDetail});
            this.ListViewInfo.GridLines = true;
            this.ListViewInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListViewInfo.Location = new System.Drawing.Point(12, 11);
            this.ListViewInfo.Name = "ListViewInfo";
            this.ListViewInfo.Size = new System.Drawing.Size(449, 241);
            this.ListViewInfo.TabIndex = 0;
            this.ListViewInfo.UseCompatibleStateImageBehavior = false;
            this.ListViewInfo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderDetail
            // 
            this.columnHeaderDetail.Width = 436;
            // 
            // ListInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ListViewInfo);
            this.Controls.Add(this.linkLabelLog);
            this.Name = "ListInfoPanel";
            this.Size = new System.Drawing.Size(471, 286);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
