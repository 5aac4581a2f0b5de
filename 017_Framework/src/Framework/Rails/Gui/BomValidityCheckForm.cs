/*
 * Lets the user pick either a BOM nesting check or a BOM integrity check, runs the matching stored
 * procedure, and shows the returned DataSet in a result dialog. While the call runs, a processing
 * popup is shown; it closes before the result dialog opens. For the nesting check, the two
 * returned tables are linked by root item ID so that the result grid can show master rows with
 * their detail rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework.Kernel;
using Framework.Script;
using Framework.ActiveRecord;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// BOM合法性检查Form，用于用户交互界面的录入与处理.
    /// </summary>
    public class BomValidityCheckForm : Form
    {
        #region 属性

        private GroupBox groupBox1;
        private RadioButton rdBtnIntegrityCheck;
        /// <summary>
        /// Checked by default in InitializeComponent, so btnOK_Click takes the nesting branch
        /// unless the integrity option has been chosen.
        /// </summary>
        private RadioButton rdBtnNestedCheck;
        private Button btnExit;
        private Button btnOK;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 构造函数

        public BomValidityCheckForm()
        {
            this.InitializeComponent();

            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }

        #endregion

        #region 方法

        /// <summary>
        /// Both radio buttons sit in the same group box, so only one is checked at a time, and the
        /// else branch stands for the integrity check.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DataSet ds = null;
            ProcessingForm frmProcessing = new ProcessingForm();

            if(this.rdBtnNestedCheck.Checked)
            {
                frmProcessing.SetProcessTipInfo("正在进行BOM嵌套检查，请稍候...");
                // Show is modeless and the query below runs synchronously on this thread, so the
                // popup stays up only for the length of the call and is hidden and closed before
                // the result dialog is shown.
                frmProcessing.Show();
                ds = this.GetBomNestedDataSet();
                frmProcessing.Visible = false;
                frmProcessing.Close();

                // Each row of the first table is one nesting path, so 3 rows give a message that
                // reports 3 paths, and 0 rows give the "none found" message.
                int iResultRowCount = ds.Tables[0].Rows.Count;
                string strOutputMsg = string.Empty;

                if (iResultRowCount > 0)
                    strOutputMsg = "嵌套检查共找到 " + iResultRowCount + "条嵌套路径！";
                else
                    strOutputMsg = "嵌套检查未发现存在嵌套的BOM单。";

                NestedCheckForm frmCheckResult = new NestedCheckForm();

                // The second path must match the relation name added in GetBomNestedDataSet, or
                // the detail binding has nothing to follow.
                frmCheckResult.SetGridDataBinding(ds, "Table", "Table.BomMasterDetails");
                frmCheckResult.SetCheckResultInfoLabel(iResultRowCount, strOutputMsg);
                frmCheckResult.ShowDialog();
            }
            else
            {
                frmProcessing.SetProcessTipInfo("正在进行BOM完整性检查，请稍候...");
                frmProcessing.Show();
                ds = this.GetBomIntegrityDataSet();
                frmProcessing.Visible = false;
                frmProcessing.Close();

                IntegrityCheckForm frmCheckResult = new IntegrityCheckForm();

                frmCheckResult.SetGridDataBinding(ds, "Table");
                frmCheckResult.ShowDialog();
            }
        }

        /// <summary>
        /// Expects the procedure to return two tables, both with an FRootItemID column, and makes
        /// table 0 the parent and table 1 the child. With this overload, Relations.Add also creates
        /// constraints, so it throws if a parent FRootItemID repeats or a child value has no parent
        /// row.
        /// </summary>
        private DataSet GetBomNestedDataSet()
        {
            DataSet ds = null;
            string strSql = " exec BomNestingCheckProc -1 ";

            ds = ActiveRecordset.ExecuteDataSet(strSql);
            ds.Relations.Add("BomMasterDetails", ds.Tables[0].Columns["FRootItemID"], ds.Tables[1].Columns["FRootItemID"]);

            return ds;
        }

        /// <summary>
        /// Returns the procedure's result unchanged, and the result dialog binds it by the table
        /// name "Table".
        /// </summary>
        private DataSet GetBomIntegrityDataSet()
        {
            DataSet ds = null;
            string strSql = " exec BomIntegrityCheckProc -1 ";

            ds = ActiveRecordset.ExecuteDataSet(strSql);

            return ds;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on an explicit dispose, then lets the base
            // Form release the window.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdBtnIntegrityCheck = new System.Windows.Forms.RadioButton();
            this.rdBtnNestedCheck = new System.Windows.Forms.RadioButton();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdBtnIntegrityCheck);
            this.groupBox1.Controls.Add(this.rdBtnNestedCheck);
            this.groupBox1.Location = new System.Drawing.Point(8, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(312, 72);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "合法性检查选项";
            // 
            // rdBtnIntegrityCheck
            // 
            this.rdBtnIntegrityCheck.AutoSize = true;
            this.rdBtnIntegrityCheck.Location = new System.Drawing.Point(165, 32);
            this.rdBtnIntegrityCheck.Name = "rdBtnIntegrityCheck";
            this.rdBtnIntegrityCheck.Size = new System.Drawing.Size(113, 16);
            this.rdBtnIntegrityCheck.TabIndex = 1;
            this.rdBtnIntegrityCheck.Text = "BOM单完整性检查";
            this.rdBtnIntegrityCheck.UseVisualStyleBackColor = true;
            // 
            // rdBtnNestedCheck
            // 
            this.rdBtnNestedCheck.AutoSize = true;
            this.rdBtnNestedCheck.Checked = true;
            this.rdBtnNestedCheck.Location = new System.Drawing.Point(39, 32);
            this.rdBtnNestedCheck.Name = "rdBtnNestedCheck";
            this.rdBtnNestedCheck.Size = new System.Drawing.Size(101, 16);
            this.rdBtnNestedCheck.TabIndex = 0;
            this.rdBtnNestedCheck.TabStop = true;
            this.rdBtnNestedCheck.Text = "BOM单嵌套检查";
            this.rdBtnNestedCheck.UseVisualStyleBackColor = true;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(240, 91);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(80, 28);
            this.btnExit.TabIndex = 15;
            this.btnExit.Text = "退出(&E)";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(154, 91);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 28);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // BomValidityCheckForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 133);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BomValidityCheckForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BOM合法性检查";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
