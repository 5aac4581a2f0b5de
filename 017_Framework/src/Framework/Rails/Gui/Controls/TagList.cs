using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Framework.Kernel;

namespace Framework.Rails.Gui.Controls
{
	/// <summary>
	/// 标记列表
	/// </summary>
	public class TagList : AppletListBase
	{
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label labelTag;
		private DataTable tags;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			pictureBox = new System.Windows.Forms.PictureBox();
			labelTag = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			pictureBox.BackColor = System.Drawing.Color.Transparent;
			pictureBox.ErrorImage = null;
			pictureBox.Image = global::Framework.Rails.Properties.Resources.Note;
			pictureBox.Location = new System.Drawing.Point(3, 3);
			pictureBox.Name = "pictureBox";
			pictureBox.Size = new System.Drawing.Size(32, 32);
			pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			pictureBox.TabIndex = 0;
			pictureBox.TabStop = false;
			pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
			// 
			// labelTag
			// 
			labelTag.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			labelTag.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			labelTag.ForeColor = System.Drawing.Color.Green;
			labelTag.Location = new System.Drawing.Point(41, 6);
			labelTag.Name = "labelTag";
			labelTag.Size = new System.Drawing.Size(443, 29);
			labelTag.TabIndex = 1;
			labelTag.Text = "label1";
			// 
			// TagList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(labelTag);
			this.Controls.Add(pictureBox);
			this.Name = "TagList";
			this.Size = new System.Drawing.Size(487, 38);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private DataTable targets = null;

		#region 构造
		public TagList()
		{
			InitializeComponent();
		}
		#endregion

		#region 设置与TargetsCheckList数据绑定
		/// <summary>
		/// 功能：是指user control与DataTable绑定
		/// </summary>
		public override void SetControlBinding()
		{	
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Joins the name column of every bound row (deleted ones left out) with commas, for
			// example "red,blue". With no rows the label is empty. The bound rows are the tags.
			this.tags = this.DataTable;
			foreach(DataRow row in this.DataTable.Select())
			{
				sb.Append(string.Format("{0}{1}",((string.IsNullOrEmpty(sb.ToString())) ? "" : ","),row["name"].ToString()));
			}
			
			this.labelTag.Text = sb.ToString();
		}
		#endregion

		public DataTable Targets
		{
			get
			{
				return this.targets;
			}
		}
		public DataTable Tags
		{
			get
			{
				return this.tags;
			}
		}


        /// <summary>
        /// 删除指定的标签
        /// </summary>
        /// <param name="tagId"></param>
        public void DeleteTag(int tagId)
		{
			string message = "${res:Taget.Question.DeleteTaget}";
			// This local shadows the targets field and is always null here, so the used-tag
			// message is never chosen.
			DataTable targets = null;
			if (targets != null && targets.Rows.Count > 0)
			{
				message = "${res:Taget.Question.DeleteUsedTaget}" ;
			}        
			if (MessageService.AskQuestion(message))
			{
				// Confirming deletes the tag tagId from the tags, and then rebuilds the label.
				foreach (DataRow row in this.tags.Select("id = " + tagId)) row.Delete();

				// 指定与目标的关系
				this.SetControlBinding();
			}
        }

		/// <summary>
		/// 当用户标记标签为已粘贴时的调用方法
		/// </summary>
		/// <param name="tagId"></param>
		/// <param name="remove"></param>
		public static void PastedTag(int tagId, bool remove)
		{
			LoggingService.WriteMessage("TagList class PastedTag method's tagId parameter unused..." + tagId, LogLevel.Debug);
		}

		#region Events

		/// <summary>
		/// 右键菜单响应方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void pictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			MenuService.ShowContextMenu(this, 
				"/Framework/Views/Taget/ContextMenu", 
				(Control)sender, e.X, e.Y);
        }
        #endregion
	}

	/// <summary>
	/// 标记控件的初始化菜单
	/// </summary>
	public class DeleteTagsMenuBuilder : Framework.Kernel.ISubmenuBuilder
	{
		TagList tagList;
		public ToolStripItem[] BuildSubmenu(Codon codon, object owner)
		{
			// Builds one delete item per tag, with the tag's id stored in Tag. With no TagList
			// owner or no tags, a single disabled "no tag" item is shown.
			tagList = owner as TagList;

			if (tagList != null)
			{
				// Deleted tags are left out (their rows stay until the record is saved).
				DataRow[] tags = tagList.Tags == null ? new DataRow[0] : tagList.Tags.Select();
				if (tags.Length > 0)
				{
                    MenuCommand[] menu = new MenuCommand[tags.Length];
	            
					DataRow dr;
					for (int i = 0; i < tags.Length; i++)
					{
						dr = tags[i];
						menu[i] = new MenuCommand(StringParser.Parse("${res:Taget.ComtextMenu.DeleteTag}"
							, new string[1,2] { {"Tag", dr["name"].ToString()}}), new EventHandler(this.DeleteTag));
						menu[i].Tag = dr["id"];
					}
				    return menu;
				}
			}
			MenuCommand noTag = new MenuCommand("${res:Taget.ComtextMenu.NoTag}");
			noTag.Enabled = false;

			return new MenuCommand[]{noTag};
		}

		private void DeleteTag(object sender, EventArgs e)
		{
            MenuCommand menuCommand = (MenuCommand)sender;
            // The cast to int requires the id column to hold Int32 values. Otherwise this throws
            // InvalidCastException.
            this.tagList.DeleteTag((int)menuCommand.Tag);
		}
	}
}
