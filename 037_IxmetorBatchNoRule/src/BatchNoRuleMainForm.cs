/*
 * Window that lists itemGroup rows matching detail = 0 AND itemClass_id = 4 as a tree under a
 * fixed root, and shows the chosen group's batchNoRule rows in a read-only grid. The constructor
 * builds the tree recursively from parentID. A left click on a node loads its rules, joined to
 * batchNoProp for property names. The manage button opens BatchNoRuleDetailForm for the selected
 * non-root node and reloads the grid when that dialog returns OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;
using Framework.ActiveRecord;

namespace Ixmetor.BatchNoRule
{
	public class BatchNoRuleMainForm : Form
	{
        #region 私有成员属性

        private ToolStrip toolStrip1;
        private ToolStripButton tsBtnManage;
        private ToolStripButton tsBtnExit;
        private Panel panel1;
        private SplitContainer splitContainer1;
        private TreeView tvCatalog;
        private DataGridView dgvRuleDetail;
        /// <summary>
        /// Maps an image's hash code to its index in imageList, so the same Image is added only
        /// once.
        /// </summary>
        private Hashtable imageIndex = new Hashtable();     // 用于存放图片索引
        private ImageList imageList;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 构造函数

        /// <summary>
        /// Errors while loading are logged, not shown, leaving whatever part of the tree was
        /// already built.
        /// </summary>
        public BatchNoRuleMainForm()
		{
            InitializeComponent();
            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");

            tsBtnManage.Image = (Image)ResourceService.GetBitmap("Icons.16x16.BatchModify");
            tsBtnExit.Image = (Image)ResourceService.GetBitmap("Icons.16x16.Exit");

            try
            {
                using (WaitCursor wc = new WaitCursor())
                {
                    // 获取属性为物料的分类
                    ActiveRecordset arsSelect = new ActiveRecordset("itemGroup");
                    // Loads every matching group; AddTree then nests them by parentID.
                    arsSelect.Find("detail = 0 AND itemClass_id = 4");
                    DataTable dtTemp = arsSelect.DataSet.Tables[0];
                    DataView dvItemGroup = new DataView(dtTemp);
                    this.tvCatalog.Nodes.Clear();
                    // Icons: open for the selected node and closed for the others, each added to
                    // imageList once.
                    this.tvCatalog.SelectedImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Open")); ;
                    this.tvCatalog.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icons.16x16.Closed"));
                    this.tvCatalog.ShowNodeToolTips = true;
                    string sFullName = "所有物料";
                    TreeNode tn = new TreeNode();
                    tn.Text = sFullName;
                    // The manage button compares the selected node's Name with the root's Name, so
                    // this empty Name is what blocks editing from the root.
                    tn.Name = "";
                    tn.Tag = 0;     //指 去物料的根id 默认为0
                    this.tvCatalog.Nodes.Add(tn);
                    // Groups with parentID 0 become children of the root.
                    AddTree(dvItemGroup, 0, tn);
                    this.tvCatalog.Nodes[0].Expand();
                    // Windows' tree control selects its first node as it takes the focus; Mono's does not.
                    this.tvCatalog.SelectedNode = this.tvCatalog.Nodes[0];
                }
            }
            catch (Exception exp)
            {
                LoggingService.Error(exp);
            }
		}

        #endregion

        #region 私有成员方法

        /// <summary>
        /// Depth first: selects the table rows whose parentID equals ParentID, adds each as a child
        /// of pNode, then recurses with that row's id. For example, a row with id 5 and parentID 0
        /// goes under the root, and rows with parentID 5 go under it. Name holds the number, Tag
        /// the id as text, and ToolTipText the fullName, which the manage button passes to the
        /// dialog as the group name.
        /// </summary>
        public void AddTree(DataView dvTree, int ParentID, TreeNode pNode)
        {
            DataRow[] rows = dvTree.Table.Select("parentID = " + ParentID);

            foreach (DataRow dr in rows)
            {
                TreeNode tn = new TreeNode();
                tn.Text = dr["number"].ToString() + "(" + dr["name"].ToString() + ")";
                tn.Name = dr["number"].ToString();
                tn.Tag = dr["id"].ToString();
                tn.ToolTipText = dr["fullName"].ToString();
                pNode.Nodes.Add(tn);
                AddTree(dvTree, int.Parse(dr["id"].ToString()), tn);

            }
        }
        /// <summary>
        ///  返回ImageList中的图片索引
        /// </summary>
        /// <param name="image">图片</param>
        /// <returns>图片索引</returns>
        public int GetImageIndexFromImageList(Image image)
        {
            if (this.imageList == null) return 0;

            int imageHashCode = image.GetHashCode();

            if (this.imageIndex[imageHashCode] == null)
            {
                this.imageList.Images.Add(image);
                this.imageIndex[imageHashCode] = this.imageList.Images.Count - 1;
            }
            return (int)this.imageIndex[imageHashCode];
        }

        /// <summary>
        /// Only the left button loads rules. The root's Tag 0 loads the rules of group 0; a parse
        /// failure is logged.
        /// </summary>
        private void tvCatalog_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    int iItemGroupID = int.Parse(e.Node.Tag.ToString());
                    BindDataToRuleDetailGrid(iItemGroupID);
                }
            }
            catch (Exception exp)
            {
                LoggingService.Error(exp);
            }
        }

        /// <summary>
        /// The LEFT JOIN keeps rules whose property id has no batchNoProp row, showing an empty
        /// name. The CASE shows 0 and 1 as 否 and 是, and the aliases become the column headers.
        /// </summary>
        private void BindDataToRuleDetailGrid(int iItemGroupID)
        {
            string strSql = "";
            strSql += " SELECT levelNo as 级次, t1.propName AS 批号属性, t.format as 格式,length as 长度, ";
            strSql += " (CASE serialNoBasis WHEN 0 THEN '否' WHEN 1 THEN '是' END) AS 流水号依据 ";
            strSql += " FROM batchNoRule t ";
            strSql += " LEFT JOIN batchNoProp t1 ON(t.batchNoProp_id = t1.id) ";
            strSql += " WHERE t.itemGroup_id = " + iItemGroupID;
            DataSet ds = ActiveRecordset.ExecuteDataSet(strSql);
            if (ds != null)
            {
                dgvRuleDetail.DataSource = ds.Tables[0];
            }
        }

        /// <summary>
        /// The root is recognised by its empty Name; any other node opens the dialog with its id
        /// and full name. The grid is reloaded only if the dialog returns OK, and any exception is
        /// shown as an error.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
               if(tvCatalog.SelectedNode.Name != tvCatalog.Nodes[0].Name)
               {
                  int iItemGroupID = int.Parse(tvCatalog.SelectedNode.Tag.ToString());
                  string strItemGroupName=tvCatalog.SelectedNode.ToolTipText;
                  BatchNoRuleDetailForm frm = new BatchNoRuleDetailForm(iItemGroupID, strItemGroupName);
                  frm.ShowDialog();
                  if (frm.DialogResult == DialogResult.OK)
                  {
                      // 重新绑定数据
                      BindDataToRuleDetailGrid(iItemGroupID);
                  }
               }else
               {
                    MessageService.ShowMessage("请先选择一个明细的物料类别！");
               }
            }
            catch (Exception exp)
            {
                MessageService.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region 重写的Form方法

        /// <summary>
        /// Disposing components also disposes imageList, which was created in that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form 设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchNoRuleMainForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsBtnManage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnExit = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tvCatalog = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.dgvRuleDetail = new System.Windows.Forms.DataGridView();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRuleDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnManage,
            this.tsBtnExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(777, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsBtnManage
            // 
            this.tsBtnManage.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnManage.Image")));
            this.tsBtnManage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnManage.Name = "tsBtnManage";
            this.tsBtnManage.Size = new System.Drawing.Size(49, 22);
            this.tsBtnManage.Text = "管理";
            this.tsBtnManage.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // tsBtnExit
            // 
            this.tsBtnExit.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnExit.Image")));
            this.tsBtnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExit.Name = "tsBtnExit";
            this.tsBtnExit.Size = new System.Drawing.Size(49, 22);
            this.tsBtnExit.Text = "退出";
            this.tsBtnExit.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(777, 474);
            this.panel1.TabIndex = 1;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvCatalog);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgvRuleDetail);
            this.splitContainer1.Size = new System.Drawing.Size(777, 474);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer1.TabIndex = 0;
            // 
            // tvCatalog
            // 
            this.tvCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvCatalog.ImageIndex = 0;
            this.tvCatalog.ImageList = this.imageList;
            this.tvCatalog.Location = new System.Drawing.Point(0, 0);
            this.tvCatalog.Name = "tvCatalog";
            this.tvCatalog.SelectedImageIndex = 0;
            this.tvCatalog.Size = new System.Drawing.Size(220, 474);
            this.tvCatalog.TabIndex = 0;
            this.tvCatalog.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvCatalog_NodeMouseClick);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // dgvRuleDetail
            // 
            this.dgvRuleDetail.AllowUserToAddRows = false;
            this.dgvRuleDetail.AllowUserToDeleteRows = false;
            this.dgvRuleDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRuleDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvRuleDetail.Location = new System.Drawing.Point(0, 0);
            this.dgvRuleDetail.MultiSelect = false;
            this.dgvRuleDetail.Name = "dgvRuleDetail";
            this.dgvRuleDetail.ReadOnly = true;
            this.dgvRuleDetail.RowTemplate.Height = 23;
            this.dgvRuleDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRuleDetail.Size = new System.Drawing.Size(553, 474);
            this.dgvRuleDetail.TabIndex = 0;
            // 
            // BatchNoRuleMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(777, 499);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.MaximizeBox = false;
            this.Name = "BatchNoRuleMainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "物料批号规则管理";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRuleDetail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
