/*
 * The second step of a wizard for deleting child items from many BOMs at once. When shown, it
 * binds its grid to the parent items that step 1 found eligible and hides the BOM id column.
 * GetGridBomIds collects the FBomID of every row whose "选择" cell reads "True" into a
 * comma-separated string. The step names BomBatDelStep1 and BomBatDelStep3 as its neighbours.
 */
using System;
using System.Text;
using TSWizards;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using Framework.ClientComponents;
using Framework.ActiveRecord;
using Framework.Kernel;
using Framework.Base;

namespace Framework.Rails.Gui.Wizard
{
    /// <summary>
    /// 选择要删除子项的父项
    /// </summary>
    public class BomBatDelStep2 :BaseStep
    {
        private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGridMain;
        private Label label1;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BomBatDelStep2));
            this.c1FlexGridMain = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).BeginInit();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(524, 72);
            this.Description.Text = "注意：父项物料的类型不能是：特征类，规划类，组装件物料。";
            // 
            // c1FlexGridMain
            // 
            this.c1FlexGridMain.ColumnInfo = "5,1,0,0,0,90,Columns:0{Width:42;}\t1{Width:49;}\t2{Width:103;Visible:False;}\t3{Width:131;}\t4{Width:214;}\t";
            this.c1FlexGridMain.Location = new System.Drawing.Point(15, 27);
            this.c1FlexGridMain.Name = "c1FlexGridMain";
            this.c1FlexGridMain.Rows.DefaultSize = 18;
            this.c1FlexGridMain.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.c1FlexGridMain.Size = new System.Drawing.Size(511, 272);
            this.c1FlexGridMain.StyleInfo = resources.GetString("c1FlexGridMain.StyleInfo");
            this.c1FlexGridMain.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "符合条件的父项物料如下:";
            // 
            // BomBatDelStep2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.c1FlexGridMain);
            this.Name = "BomBatDelStep2";
            this.NextStep = "BomBatDelStep3";
            this.PreviousStep = "BomBatDelStep1";
            this.Size = new System.Drawing.Size(540, 310);
            this.StepDescription = "将不同物料具有相同子项物料的下级物料进行批量删除。";
            this.StepTitle = "BOM批量删除子项物料";
            this.ShowStep += new TSWizards.ShowStepEventHandler(this.BomBatDelStep2_ShowStep);
            this.Controls.SetChildIndex(this.Description, 0);
            this.Controls.SetChildIndex(this.c1FlexGridMain, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #region 构造函数
        public BomBatDelStep2()
        {
            InitializeComponent();
            
        }
        #endregion

        #region "私有方法"
        /// <summary>
        /// 获取符合要删除条件的父项，传入到BOM树界面，循环删除
        /// </summary>
        /// <returns></returns>
        public string GetGridBomIds()
        {
            string sReturn = string.Empty;
            // Rows.Count includes the header row, so subtracting 1 gives the number of data rows;
            // for example, 4 rows means data rows 1 to 3.
            int iRowCount = c1FlexGridMain.Rows.Count;
            iRowCount = iRowCount-1;

            if (iRowCount == 0)
            {
                return string.Empty;
            }
            else if (iRowCount == 1
                && c1FlexGridMain.GetData(1, "选择") != null
                && string.Equals("True", c1FlexGridMain.GetData(1, "选择").ToString()))
            {
                // This single-row branch produces the same string the loop below would produce for
                // one checked row.
                sReturn = c1FlexGridMain.Rows[1]["FBomID"].ToString() + ",";
                
            }
            else
            {
                // Before the loop sReturn is empty, so the i == 1 assignment and the append give
                // the same result.
                for (int i = 1; i <= iRowCount; i++)
                {
                    if (c1FlexGridMain.GetData(i, "选择") != null 
                        && string.Equals("True", c1FlexGridMain.GetData(i, "选择").ToString()))
                    {
                        if (i == 1)
                            sReturn = c1FlexGridMain.Rows[i]["FBomID"].ToString() + ",";
                        else
                            sReturn = sReturn + c1FlexGridMain.Rows[i]["FBomID"].ToString() + ",";
                    }
                }
            }

            // The trailing comma is dropped; for example, checked rows with ids 12 and 40 give
            // "12,40," and then "12,40". The result is empty when no row is checked.
            if (sReturn.Length > 0)
                return sReturn.Substring(0, sReturn.Length - 1);
            else
                return string.Empty;
        }
        #endregion


        #region "事件"
        private void BomBatDelStep2_ShowStep(object sender, ShowStepEventArgs e)
        {
            // The first step is looked up by name; if it is not a BomBatDelStep1, the grid keeps
            // whatever it showed before.
            BomBatDelStep1 step1 = Wizard.GetStep("BomBatDelStep1") as BomBatDelStep1;
            if (step1 != null)
            {
                // This runs each time the step is shown, so the grid is rebound to the data step 1
                // returns at that moment.
                c1FlexGridMain.DataSource = step1.GetCanDelParentItemData().Tables[0];
                // Column 2 is hidden after binding, because binding sets the grid's columns from
                // the table.
                c1FlexGridMain.Cols[2].Visible = false; //隐藏BomID
            }
        }
        #endregion
    }

}
