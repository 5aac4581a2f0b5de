/*
 * Final wizard page that carries out the close or unclose. On activation it resets the list icons,
 * routes Trace output to ClosePeriodLog.txt under the common application data folder, and hands
 * the shared Properties to an ActionService. It calls Do or Undo depending on the "type" flag that
 * SelectPanel stored. ActionService's Doing and Done events drive the list: each starting action
 * adds an Info row, and its finish replaces that row with a Success or Faile row. The link opens
 * the same log file in Notepad.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Framework.Kernel;
using Framework.Base.Gui;
using System.Diagnostics;
using System.IO;
using IxmeTor.ClosePeriod.Actions;

namespace IxmeTor.ClosePeriod.Commands
{
	/// <summary>
	/// 描述：显示系统生成信息界面
	/// 
	/// 主要功能：
	/// 1、设置控件和数据显示
	/// 2、执行初始化操作
	/// </summary>
	public class InfoListPanel : AbstractWizardPanel
	{
		private LinkLabel linkLabelLog;
		private ListView ListViewInfo;
		private ColumnHeader columnHeaderDetail;
      
		private Properties properties;
      
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
    
			base.Dispose(disposing);
		}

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
			// InfoListPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ListViewInfo);
			this.Controls.Add(this.linkLabelLog);
			this.Name = "InfoListPanel";
			this.Size = new System.Drawing.Size(471, 286);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components = null;
		public InfoListPanel() : base()
		{
			InitializeComponent();			
			CustomizationObjectChanged += new EventHandler(SetValues);
			
			IsLastPanel = true;

			//以下几行代码让 ListView 列等随着系统语言的设置而显示相应的语言
			//Column Header
			this.columnHeaderDetail.Text = ResourceService.GetString("IxmeTor.ClosePeriod.ListViewHeader.text");
		}

		private void SetValues(object sender, EventArgs e) {
			properties = (Framework.Kernel.Properties)this.CustomizationObject;
		}
      
		public override void OnActive()
		{
			SetListView();
			SetupLog();
			ActionService actionService = new ActionService();
			actionService.Doing += new System.EventHandler(action_Doing);
			actionService.Done += new ActionService.ActionFinishedEventHandler(action_Done);
         
			try
			{
				// A missing "type" flag defaults to true, so the close runs.
				bool isClose = properties.Get<bool>("type",true);
				if (isClose) {
   					Trace.WriteLine("Start Close  Period");
					actionService.Do(properties);
					Trace.WriteLine("Close  Period Completed");
				} else {
   					Trace.WriteLine("Start Unclose  Period");
   					actionService.Undo(properties);
	            	Trace.WriteLine("Unclose Period Completed");
				}
				// Previous is disabled only after Do or Undo returns without throwing; an
				// exception is shown on the status bar and leaves Previous as it was.
				this.EnablePrevious = false;
			}
			catch (Exception ex)
			{
				StatusBarService.SetMessage("结束初始化过程中发生错误！" + ex.Message, MessageType.Error);
			}
                  	
          	// Flush writes buffered trace lines to the log file before the listeners are closed.
          	Trace.Flush();
          	Trace.Close();
		}

		private void SetListView()
		{
			ListViewInfo.Items.Clear();
			ImageList imageList = new ImageList();
			imageList.Images.Clear();
			imageList.Images.Add("Success", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Success"));
			imageList.Images.Add("Faile", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Faile"));
			imageList.Images.Add("Info", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Info"));
			ListViewInfo.SmallImageList = imageList;
		}
      
		private void SetupLog()
		{
			try
			{
				string fileName = Path.Combine(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), "ClosePeriodLog.txt");
				
				// An existing log is deleted only when IsOpenedFile finds it can be opened for
				// writing, so a locked file is left in place.
				if(File.Exists(fileName)){
		            if (!IsOpenedFile(fileName)) {
						File.Delete(fileName);
					}	
				}

				TextWriterTraceListener traceListener = new TextWriterTraceListener(fileName);
				Trace.Listeners.Add(traceListener);
			}
			catch (Exception ex)
			{
				MessageBox.Show("程序遇到如下错误："+ex.Message);
			}
		}
		
		/// <summary>
		/// Returns true whenever File.OpenWrite throws, for any reason, and treats that as the file
		/// being held open; otherwise the probe stream is closed at once.
		/// </summary>
		public bool IsOpenedFile(string file)
		{
		  bool isOpened = false;
		  try
		  {
		    FileStream fs = File.OpenWrite(file);
		    fs.Close();
		  }
		  catch (Exception)
		  {
		    isOpened = true;
		    
		  }
		  return isOpened;
		}

		private void action_Done(object sender, ActionFinishedEventArgs args)
		{
			IAction action = sender as IAction;
			// The last row is expected to be the Info row that action_Doing added, so each Done
			// must follow its own Doing.
			ListViewInfo.Items.RemoveAt(ListViewInfo.Items.Count-1);
			// An empty Message means success; any other text marks the row Faile and is also shown
			// on the status bar.
			if (args.Message == string.Empty)
			{
				ListViewInfo.Items.Add(action.Title, "Success");
			}
			else
			{
				ListViewInfo.Items.Add(action.Title, "Faile");
				StatusBarService.SetMessage(args.Message, MessageType.Error);
			}
			ListViewInfo.Update();
		}
		
		void action_Doing(object sender, EventArgs e)
		{
			IAction action = sender as IAction;
			ListViewInfo.Items.Add(action.Title, "Info");
			ListViewInfo.Update();
		}
		
		public override bool ReceiveDialogMessage(Framework.Kernel.DialogMessage message)
		{
			return true;
		}
		
		void linkLabelLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)			
		{
			System.Diagnostics.Process.Start("notepad.exe", Path.Combine(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), "ClosePeriodLog.txt"));
		}
	}
}
