/*
 * Dialog that browses a SQL Server machine's folders through the database connection. Drive roots
 * come from xp_fixeddrives and subfolders from xp_dirtree one level at a time. Loading is lazy:
 * when a node expands, each of its children gets its own subfolders fetched. As a result, every
 * visible node already holds one level below it and shows an expander. The constructor queries the
 * server at once, so connection or query failures surface from it; the chosen path is read through
 * FullPath.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace IxmeTor.ConfigWizard
{
	/// <summary>
	/// 远程数据库服务器的服务器目录
	/// </summary>
	public class RemoteDBDir:Form
	{
		private System.Windows.Forms.Label lb_SelectDir;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.TreeView remoteDirTreeView;
		private string connectString;
		private DbConnection sqlConn;
		// The SQL Server provider the program's config registers as "SqlServer".
		private static readonly DbProviderFactory Provider = DbProviderFactories.GetFactory("SqlServer");

		/// <summary>
		/// Created on first use from connectString and then reused for every query.
		/// </summary>
		public DbConnection SqlConn
		{
			get 
			{
				if(sqlConn == null)
				{
					sqlConn = Provider.CreateConnection();
					sqlConn.ConnectionString = this.connectString;
				}
				return sqlConn; 
			}
		}
		
		#region "构造函数"
		/// <summary>
		/// connectString must be stored before InitialTreeView, since SqlConn reads it on first
		/// access.
		/// </summary>
		public RemoteDBDir(String connectString)
		{	
			InitializeComponent();
			this.connectString = connectString;
			InitialTreeView();
		}

        private void InitializeComponent()
        {
			this.remoteDirTreeView = new TreeView();
			this.lb_SelectDir = new System.Windows.Forms.Label();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// remoteDirTreeView
			// 
			this.remoteDirTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.remoteDirTreeView.Location = new System.Drawing.Point(12, 28);
			this.remoteDirTreeView.Name = "remoteDirTreeView";
			this.remoteDirTreeView.Size = new System.Drawing.Size(468, 257);
			this.remoteDirTreeView.TabIndex = 0;
			this.remoteDirTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.remoteDirTreeView_AfterExpand);
			// 
			// lb_SelectDir
			// 
			this.lb_SelectDir.AutoSize = true;
			this.lb_SelectDir.Location = new System.Drawing.Point(13, 8);
			this.lb_SelectDir.Name = "lb_SelectDir";
			this.lb_SelectDir.Size = new System.Drawing.Size(77, 12);
			this.lb_SelectDir.TabIndex = 1;
			this.lb_SelectDir.Text = "请选择路径：";
			// 
			// OK
			// 
			this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.OK.Location = new System.Drawing.Point(326, 291);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(73, 23);
			this.OK.TabIndex = 2;
			this.OK.Text = "确定";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Cancel.DialogResult = ((System.Windows.Forms.DialogResult)(System.Windows.Forms.DialogResult.Cancel));
			this.Cancel.Location = new System.Drawing.Point(407, 291);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(73, 23);
			this.Cancel.TabIndex = 3;
			this.Cancel.Text = "取消";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// RemoteDBDir
			// 
			this.AcceptButton = this.OK;
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(492, 324);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.lb_SelectDir);
			this.Controls.Add(this.remoteDirTreeView);
			this.Name = "RemoteDBDir";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 逻辑部分
		/// </summary>
		private void InitialTreeView()
		{
			// The timeout is in seconds.
			DbCommand selectCmd = SqlConn.CreateCommand();
			selectCmd.CommandText = "xp_fixeddrives";
			selectCmd.CommandTimeout = 300;
			selectCmd.CommandType = CommandType.StoredProcedure;

			DbDataAdapter sqlAdapter = Provider.CreateDataAdapter();
			sqlAdapter.SelectCommand = selectCmd;

			SqlConn.Open();
			DataSet ds = new DataSet();
			sqlAdapter.Fill(ds);
			SqlConn.Close();

			String fullPath;
			TreeNode node;
			foreach (DataRow r in ds.Tables[0].Rows)
			{
				// A drive letter row such as "C" becomes node text "C:". Loading its first level
				// at once lets the root show an expander.
				fullPath = String.Format("{0}:",r[0]);
				node = new TreeNode(fullPath);
				remoteDirTreeView.Nodes.Add(node);
				SetTreeview(node);
			}
		}

		/// <summary>
		/// Does nothing for a node that already has children, so repeated expands do not duplicate
		/// entries. The path sent is TreeNode.FullPath, e.g. "C:\Windows" for child "Windows" under
		/// "C:". The adapter's Fill opens the closed connection itself.
		/// </summary>
		private void SetTreeview(TreeNode currentNode)
		{
			#region "获取下一级目录"
			if(currentNode != null)
			{
				if (currentNode.Nodes.Count == 0)
				{
					DbCommand selectCmd = Provider.CreateCommand();
					selectCmd.CommandTimeout = 300;
					selectCmd.Connection = SqlConn;

					DbDataAdapter sqlAdapter = Provider.CreateDataAdapter();
					sqlAdapter.SelectCommand = selectCmd;

					selectCmd.CommandText = "exec master..xp_dirtree @path,1,1";
					DbParameter path = selectCmd.CreateParameter();
					path.ParameterName = "@path";
					path.Value = currentNode.FullPath;
					selectCmd.Parameters.Add(path);
					DataSet ds = new DataSet();
					sqlAdapter.Fill(ds);
					SqlConn.Close();

					// Rows whose file column is 0 are kept; column 0 supplies each child's name.
					DataRow[] r = ds.Tables[0].Select("[file] = 0");
					if(r!= null)
					{
						if(r.Length > 0)
						{
							for(int i = 0; i < r.Length; i++)
							{
								String nodeName = r[i][0].ToString();
								currentNode.Nodes.Add(nodeName);
							}
						}
					}
				}
			}
			#endregion
		}

		private void remoteDirTreeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Mono reports every expand (a click on the plus, Right arrow, +) as TreeViewAction.Unknown.
			if(e.Action == TreeViewAction.Expand || e.Action == TreeViewAction.Unknown)
			{
				// Each child of the expanded node gets its own subfolders, keeping the tree one
				// level ahead of what is shown.
				if(e.Node != null)
				{
					foreach(TreeNode node in e.Node.Nodes)
					{
						SetTreeview(node);
					}
				}
			}
		}

		/// <summary>
		/// The selected node's server-side path; once the dialog is closed (Mono drops the tree's selection
		/// then), the one chosen with OK; empty when nothing was.
		/// </summary>
		public string FullPath
		{
			get
			{
				if (remoteDirTreeView.SelectedNode != null)
					return remoteDirTreeView.SelectedNode.FullPath;
				else
					return chosenPath;
			}
		}
		/// <summary>
		/// Holds the path saved by OK_Click, for reads made after the dialog closes.
		/// </summary>
		private string chosenPath = string.Empty;

		private void OK_Click(object sender, EventArgs e)
		{
			// The path is saved before DialogResult is set, because setting it closes the dialog.
			chosenPath = FullPath;
			this.DialogResult = DialogResult.OK;
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
