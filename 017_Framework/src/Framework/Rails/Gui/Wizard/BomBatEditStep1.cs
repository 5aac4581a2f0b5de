/*
 * Shows the first page of a wizard that replaces one child item with another across many bills of
 * materials, and offers two public methods that list and rewrite the affected BOMs. The user picks
 * parent items (one, a range by number, or all), the item to be replaced and its substitute with
 * quantities, and use and check status filters. Each search button stores a choice as a number for
 * SQL and a name for display, and the text boxes swap between the two on focus.
 * GetCanReplaceParentItemData turns these choices into one SQL batch that lists candidate BOMs
 * with warning notes. ExecuteReplaceItemAction rewrites the child rows of the BOM ids it receives,
 * and the designer code names BomBatEditStep2 as the next step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Framework.Rails.Gui.Controls;
using TSWizards;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui.Wizard
{
    /// <summary>
    /// 功能描述：BOM批量修改
    /// </summary>
    public class BomBatEditStep1 : BaseStep
    {
        #region << 变 量 区 >>
        
        /// <summary>
        /// The parent group picks whose BOMs are searched, the sub-item group holds the replaced
        /// and substitute items with their quantities and read-only unit names, and the status
        /// group holds the bill filters.
        /// </summary>
        private System.Windows.Forms.GroupBox gpBoxParentItem;
        private System.Windows.Forms.TextBox txtFirstItem;
        private System.Windows.Forms.TextBox txtOneItem;
        private System.Windows.Forms.RadioButton rdBtnAllItem;
        private System.Windows.Forms.RadioButton rdBtnRangeItem;
        private System.Windows.Forms.RadioButton rdBtnOneItem;
        private System.Windows.Forms.TextBox txtLastItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnFirstItem;
        private System.Windows.Forms.Button btnOneItem;
        private System.Windows.Forms.GroupBox gpBoxSubItem;
        private System.Windows.Forms.TextBox txtIsReplacedItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnIsRepItem;
        private System.Windows.Forms.TextBox txtIsRepUnit;
        private System.Windows.Forms.Label label4;
        private Framework.Rails.Gui.Controls.XSpinEdit spIsRepQty;
        private System.Windows.Forms.TextBox txtRepUnit;
        private System.Windows.Forms.Label label5;
        private Framework.Rails.Gui.Controls.XSpinEdit spRepQty;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnRepItem;
        private System.Windows.Forms.TextBox txtReplacedItem;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox gpBoxBillStatus;
        private System.Windows.Forms.ComboBox cmbCheckStatus;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbUseStatus;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnLastItem;
        /// <summary>
        /// Each selection is kept as a number and name pair: the number goes into SQL filters and
        /// the name is shown while the box lacks focus. They stay null until the matching search
        /// button sets them.
        /// </summary>
        private string _strOneItemNumber;
        private string _strOneItemName;
        private string _strFirstItemNumber;
        private string _strFirstItemName;
        private string _strLastItemNumber;
        private string _strLastItemName;
        private string _strIsRepItemNumber;
        private string _strIsRepItemName;
        private string _strRepItemNumber;
        private string _strRepItemName;
        //被替换物料用量
        private decimal _dIsRepItemQty = 1;
        //替换物料用量
        private decimal _dRepItemQty = 1;
        //使用状态
        private int _iUseStatus;
        //审核状态
        private int _iCheckStatus;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the two spin editors, which were constructed with it in
            // InitializeComponent, so disposing it releases them along with the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gpBoxParentItem = new System.Windows.Forms.GroupBox();
            this.btnLastItem = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnFirstItem = new System.Windows.Forms.Button();
            this.btnOneItem = new System.Windows.Forms.Button();
            this.txtLastItem = new System.Windows.Forms.TextBox();
            this.txtFirstItem = new System.Windows.Forms.TextBox();
            this.txtOneItem = new System.Windows.Forms.TextBox();
            this.rdBtnAllItem = new System.Windows.Forms.RadioButton();
            this.rdBtnRangeItem = new System.Windows.Forms.RadioButton();
            this.rdBtnOneItem = new System.Windows.Forms.RadioButton();
            this.gpBoxSubItem = new System.Windows.Forms.GroupBox();
            this.txtRepUnit = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.spRepQty = new Framework.Rails.Gui.Controls.XSpinEdit(this.components);
            this.label6 = new System.Windows.Forms.Label();
            this.btnRepItem = new System.Windows.Forms.Button();
            this.txtReplacedItem = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtIsRepUnit = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.spIsRepQty = new Framework.Rails.Gui.Controls.XSpinEdit(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.btnIsRepItem = new System.Windows.Forms.Button();
            this.txtIsReplacedItem = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gpBoxBillStatus = new System.Windows.Forms.GroupBox();
            this.cmbCheckStatus = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbUseStatus = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.gpBoxParentItem.SuspendLayout();
            this.gpBoxSubItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spRepQty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spIsRepQty.Properties)).BeginInit();
            this.gpBoxBillStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(524, 72);
            this.Description.Text = "将不同物料的具有相同物料代码的下级物料进行批量替换。";
            // 
            // gpBoxParentItem
            // 
            this.gpBoxParentItem.Controls.Add(this.btnLastItem);
            this.gpBoxParentItem.Controls.Add(this.label1);
            this.gpBoxParentItem.Controls.Add(this.btnFirstItem);
            this.gpBoxParentItem.Controls.Add(this.btnOneItem);
            this.gpBoxParentItem.Controls.Add(this.txtLastItem);
            this.gpBoxParentItem.Controls.Add(this.txtFirstItem);
            this.gpBoxParentItem.Controls.Add(this.txtOneItem);
            this.gpBoxParentItem.Controls.Add(this.rdBtnAllItem);
            this.gpBoxParentItem.Controls.Add(this.rdBtnRangeItem);
            this.gpBoxParentItem.Controls.Add(this.rdBtnOneItem);
            this.gpBoxParentItem.Location = new System.Drawing.Point(14, 11);
            this.gpBoxParentItem.Name = "gpBoxParentItem";
            this.gpBoxParentItem.Size = new System.Drawing.Size(511, 100);
            this.gpBoxParentItem.TabIndex = 1;
            this.gpBoxParentItem.TabStop = false;
            this.gpBoxParentItem.Text = "父项物料";
            // 
            // btnLastItem
            // 
            this.btnLastItem.Enabled = false;
            this.btnLastItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnLastItem.Location = new System.Drawing.Point(474, 49);
            this.btnLastItem.Name = "btnLastItem";
            this.btnLastItem.Size = new System.Drawing.Size(24, 24);
            this.btnLastItem.TabIndex = 9;
            this.btnLastItem.UseVisualStyleBackColor = true;
            this.btnLastItem.Click += new System.EventHandler(this.btnLastItem_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(288, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "到:";
            // 
            // btnFirstItem
            // 
            this.btnFirstItem.Enabled = false;
            this.btnFirstItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnFirstItem.Location = new System.Drawing.Point(251, 49);
            this.btnFirstItem.Name = "btnFirstItem";
            this.btnFirstItem.Size = new System.Drawing.Size(24, 24);
            this.btnFirstItem.TabIndex = 7;
            this.btnFirstItem.UseVisualStyleBackColor = true;
            this.btnFirstItem.Click += new System.EventHandler(this.btnFirstItem_Click);
            // 
            // btnOneItem
            // 
            this.btnOneItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnOneItem.Location = new System.Drawing.Point(251, 23);
            this.btnOneItem.Name = "btnOneItem";
            this.btnOneItem.Size = new System.Drawing.Size(24, 24);
            this.btnOneItem.TabIndex = 6;
            this.btnOneItem.UseVisualStyleBackColor = true;
            this.btnOneItem.Click += new System.EventHandler(this.btnOneItem_Click);
            // 
            // txtLastItem
            // 
            this.txtLastItem.Enabled = false;
            this.txtLastItem.Location = new System.Drawing.Point(320, 50);
            this.txtLastItem.Name = "txtLastItem";
            this.txtLastItem.Size = new System.Drawing.Size(153, 21);
            this.txtLastItem.TabIndex = 5;
            this.txtLastItem.Leave += new System.EventHandler(this.txtLastItem_Leave);
            this.txtLastItem.Enter += new System.EventHandler(this.txtLastItem_Enter);
            // 
            // txtFirstItem
            // 
            this.txtFirstItem.Enabled = false;
            this.txtFirstItem.Location = new System.Drawing.Point(97, 51);
            this.txtFirstItem.Name = "txtFirstItem";
            this.txtFirstItem.Size = new System.Drawing.Size(153, 21);
            this.txtFirstItem.TabIndex = 4;
            this.txtFirstItem.Leave += new System.EventHandler(this.txtFirstItem_Leave);
            this.txtFirstItem.Enter += new System.EventHandler(this.txtFirstItem_Enter);
            // 
            // txtOneItem
            // 
            this.txtOneItem.Location = new System.Drawing.Point(97, 24);
            this.txtOneItem.Name = "txtOneItem";
            this.txtOneItem.Size = new System.Drawing.Size(153, 21);
            this.txtOneItem.TabIndex = 3;
            this.txtOneItem.Leave += new System.EventHandler(this.txtOneItem_Leave);
            this.txtOneItem.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOneItem_KeyPress);
            this.txtOneItem.Enter += new System.EventHandler(this.txtOneItem_Enter);
            // 
            // rdBtnAllItem
            // 
            this.rdBtnAllItem.AutoSize = true;
            this.rdBtnAllItem.Location = new System.Drawing.Point(20, 75);
            this.rdBtnAllItem.Name = "rdBtnAllItem";
            this.rdBtnAllItem.Size = new System.Drawing.Size(71, 16);
            this.rdBtnAllItem.TabIndex = 2;
            this.rdBtnAllItem.Text = "所有物料";
            this.rdBtnAllItem.UseVisualStyleBackColor = true;
            // 
            // rdBtnRangeItem
            // 
            this.rdBtnRangeItem.AutoSize = true;
            this.rdBtnRangeItem.Location = new System.Drawing.Point(20, 51);
            this.rdBtnRangeItem.Name = "rdBtnRangeItem";
            this.rdBtnRangeItem.Size = new System.Drawing.Size(77, 16);
            this.rdBtnRangeItem.TabIndex = 1;
            this.rdBtnRangeItem.Text = "物料范围:";
            this.rdBtnRangeItem.UseVisualStyleBackColor = true;
            this.rdBtnRangeItem.CheckedChanged += new System.EventHandler(this.rdBtnRangeItem_CheckedChanged);
            // 
            // rdBtnOneItem
            // 
            this.rdBtnOneItem.AutoSize = true;
            this.rdBtnOneItem.Checked = true;
            this.rdBtnOneItem.Location = new System.Drawing.Point(20, 24);
            this.rdBtnOneItem.Name = "rdBtnOneItem";
            this.rdBtnOneItem.Size = new System.Drawing.Size(77, 16);
            this.rdBtnOneItem.TabIndex = 0;
            this.rdBtnOneItem.TabStop = true;
            this.rdBtnOneItem.Text = "单个物料:";
            this.rdBtnOneItem.UseVisualStyleBackColor = true;
            this.rdBtnOneItem.CheckedChanged += new System.EventHandler(this.rdBtnOneItem_CheckedChanged);
            // 
            // gpBoxSubItem
            // 
            this.gpBoxSubItem.Controls.Add(this.txtRepUnit);
            this.gpBoxSubItem.Controls.Add(this.label5);
            this.gpBoxSubItem.Controls.Add(this.spRepQty);
            this.gpBoxSubItem.Controls.Add(this.label6);
            this.gpBoxSubItem.Controls.Add(this.btnRepItem);
            this.gpBoxSubItem.Controls.Add(this.txtReplacedItem);
            this.gpBoxSubItem.Controls.Add(this.label7);
            this.gpBoxSubItem.Controls.Add(this.txtIsRepUnit);
            this.gpBoxSubItem.Controls.Add(this.label4);
            this.gpBoxSubItem.Controls.Add(this.spIsRepQty);
            this.gpBoxSubItem.Controls.Add(this.label3);
            this.gpBoxSubItem.Controls.Add(this.btnIsRepItem);
            this.gpBoxSubItem.Controls.Add(this.txtIsReplacedItem);
            this.gpBoxSubItem.Controls.Add(this.label2);
            this.gpBoxSubItem.Location = new System.Drawing.Point(14, 121);
            this.gpBoxSubItem.Name = "gpBoxSubItem";
            this.gpBoxSubItem.Size = new System.Drawing.Size(510, 92);
            this.gpBoxSubItem.TabIndex = 2;
            this.gpBoxSubItem.TabStop = false;
            this.gpBoxSubItem.Text = "子项物料";
            // 
            // txtRepUnit
            // 
            this.txtRepUnit.BackColor = System.Drawing.Color.Ivory;
            this.txtRepUnit.Enabled = false;
            this.txtRepUnit.Location = new System.Drawing.Point(453, 52);
            this.txtRepUnit.Name = "txtRepUnit";
            this.txtRepUnit.Size = new System.Drawing.Size(51, 21);
            this.txtRepUnit.TabIndex = 18;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(411, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 17;
            this.label5.Text = "单位:";
            // 
            // spRepQty
            // 
            this.spRepQty.AutoSelectAll = false;
            this.spRepQty.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spRepQty.Enabled = false;
            this.spRepQty.Location = new System.Drawing.Point(325, 51);
            this.spRepQty.Name = "spRepQty";
            this.spRepQty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spRepQty.Properties.EditFormat.FormatString = "n4";
            this.spRepQty.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spRepQty.Properties.Mask.EditMask = "n4";
            this.spRepQty.Size = new System.Drawing.Size(79, 21);
            this.spRepQty.TabIndex = 16;
            this.spRepQty.EditValueChanged += new System.EventHandler(this.spRepQty_EditValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(287, 54);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 12);
            this.label6.TabIndex = 15;
            this.label6.Text = "用量:";
            // 
            // btnRepItem
            // 
            this.btnRepItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnRepItem.Location = new System.Drawing.Point(251, 49);
            this.btnRepItem.Name = "btnRepItem";
            this.btnRepItem.Size = new System.Drawing.Size(24, 24);
            this.btnRepItem.TabIndex = 14;
            this.btnRepItem.UseVisualStyleBackColor = true;
            this.btnRepItem.Click += new System.EventHandler(this.btnRepItem_Click);
            // 
            // txtReplacedItem
            // 
            this.txtReplacedItem.Location = new System.Drawing.Point(97, 51);
            this.txtReplacedItem.Name = "txtReplacedItem";
            this.txtReplacedItem.Size = new System.Drawing.Size(153, 21);
            this.txtReplacedItem.TabIndex = 13;
            this.txtReplacedItem.Leave += new System.EventHandler(this.txtReplacedItem_Leave);
            this.txtReplacedItem.Enter += new System.EventHandler(this.txtReplacedItem_Enter);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 54);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 12);
            this.label7.TabIndex = 12;
            this.label7.Text = "替换物料:";
            // 
            // txtIsRepUnit
            // 
            this.txtIsRepUnit.BackColor = System.Drawing.Color.Ivory;
            this.txtIsRepUnit.Enabled = false;
            this.txtIsRepUnit.Location = new System.Drawing.Point(453, 24);
            this.txtIsRepUnit.Name = "txtIsRepUnit";
            this.txtIsRepUnit.Size = new System.Drawing.Size(51, 21);
            this.txtIsRepUnit.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(412, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 10;
            this.label4.Text = "单位:";
            // 
            // spIsRepQty
            // 
            this.spIsRepQty.AutoSelectAll = false;
            this.spIsRepQty.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spIsRepQty.Enabled = false;
            this.spIsRepQty.Location = new System.Drawing.Point(325, 24);
            this.spIsRepQty.Name = "spIsRepQty";
            this.spIsRepQty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spIsRepQty.Properties.EditFormat.FormatString = "n4";
            this.spIsRepQty.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spIsRepQty.Properties.Mask.EditMask = "n4";
            this.spIsRepQty.Size = new System.Drawing.Size(80, 21);
            this.spIsRepQty.TabIndex = 9;
            this.spIsRepQty.EditValueChanged += new System.EventHandler(this.spIsRepQty_EditValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(288, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "用量:";
            // 
            // btnIsRepItem
            // 
            this.btnIsRepItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnIsRepItem.Location = new System.Drawing.Point(251, 19);
            this.btnIsRepItem.Name = "btnIsRepItem";
            this.btnIsRepItem.Size = new System.Drawing.Size(24, 24);
            this.btnIsRepItem.TabIndex = 7;
            this.btnIsRepItem.UseVisualStyleBackColor = true;
            this.btnIsRepItem.Click += new System.EventHandler(this.btnIsRepItem_Click);
            // 
            // txtIsReplacedItem
            // 
            this.txtIsReplacedItem.Location = new System.Drawing.Point(97, 20);
            this.txtIsReplacedItem.Name = "txtIsReplacedItem";
            this.txtIsReplacedItem.Size = new System.Drawing.Size(153, 21);
            this.txtIsReplacedItem.TabIndex = 1;
            this.txtIsReplacedItem.Leave += new System.EventHandler(this.txtIsReplacedItem_Leave);
            this.txtIsReplacedItem.Enter += new System.EventHandler(this.txtIsReplacedItem_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "被替换物料:";
            // 
            // gpBoxBillStatus
            // 
            this.gpBoxBillStatus.Controls.Add(this.cmbCheckStatus);
            this.gpBoxBillStatus.Controls.Add(this.label9);
            this.gpBoxBillStatus.Controls.Add(this.cmbUseStatus);
            this.gpBoxBillStatus.Controls.Add(this.label8);
            this.gpBoxBillStatus.Location = new System.Drawing.Point(14, 219);
            this.gpBoxBillStatus.Name = "gpBoxBillStatus";
            this.gpBoxBillStatus.Size = new System.Drawing.Size(509, 68);
            this.gpBoxBillStatus.TabIndex = 3;
            this.gpBoxBillStatus.TabStop = false;
            this.gpBoxBillStatus.Text = "替换选项";
            // 
            // cmbCheckStatus
            // 
            this.cmbCheckStatus.FormattingEnabled = true;
            this.cmbCheckStatus.Items.AddRange(new object[] {
            "全部",
            "审核",
            "未审核"});
            this.cmbCheckStatus.Location = new System.Drawing.Point(325, 24);
            this.cmbCheckStatus.Name = "cmbCheckStatus";
            this.cmbCheckStatus.Size = new System.Drawing.Size(153, 20);
            this.cmbCheckStatus.TabIndex = 3;
            this.cmbCheckStatus.Text = "全部";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(263, 27);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 12);
            this.label9.TabIndex = 2;
            this.label9.Text = "审核状态:";
            // 
            // cmbUseStatus
            // 
            this.cmbUseStatus.FormattingEnabled = true;
            this.cmbUseStatus.Items.AddRange(new object[] {
            "全部",
            "使用",
            "未使用"});
            this.cmbUseStatus.Location = new System.Drawing.Point(97, 24);
            this.cmbUseStatus.Name = "cmbUseStatus";
            this.cmbUseStatus.Size = new System.Drawing.Size(153, 20);
            this.cmbUseStatus.TabIndex = 1;
            this.cmbUseStatus.Text = "全部";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(18, 27);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "使用状态:";
            // 
            // BomBatEditStep1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpBoxBillStatus);
            this.Controls.Add(this.gpBoxSubItem);
            this.Controls.Add(this.gpBoxParentItem);
            this.Name = "BomBatEditStep1";
            this.NextStep = "BomBatEditStep2";
            this.Size = new System.Drawing.Size(540, 310);
            this.StepDescription = "将不同物料的具有相同物料代码的下级物料进行批量替换。";
            this.StepTitle = "BOM成批修改";
            this.ShowStep += new TSWizards.ShowStepEventHandler(this.BomBatEditStep1_ShowStep);
            this.Controls.SetChildIndex(this.gpBoxParentItem, 0);
            this.Controls.SetChildIndex(this.gpBoxSubItem, 0);
            this.Controls.SetChildIndex(this.gpBoxBillStatus, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.gpBoxParentItem.ResumeLayout(false);
            this.gpBoxParentItem.PerformLayout();
            this.gpBoxSubItem.ResumeLayout(false);
            this.gpBoxSubItem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spRepQty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spIsRepQty.Properties)).EndInit();
            this.gpBoxBillStatus.ResumeLayout(false);
            this.gpBoxBillStatus.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Container passed to both XSpinEdit constructors and released in Dispose.
        /// </summary>
        private // Required designer variable.
System.ComponentModel.IContainer components = null;
        #endregion

        #region << 构 造 函 数 >>

        /// <summary>
        /// The single-item option starts checked, so the designer leaves the range boxes and their
        /// buttons disabled.
        /// </summary>
        public BomBatEditStep1()
        {
            InitializeComponent();
        }

        #endregion

        #region << 界 面 事 件 >>

        /// <summary>
        /// This handler runs both when the range option is checked and when it is unchecked, so the
        /// range boxes and buttons are enabled only while it is selected.
        /// </summary>
        private void rdBtnRangeItem_CheckedChanged(object sender, System.EventArgs e)
        {
            //物料范围为可选
            txtFirstItem.Enabled = rdBtnRangeItem.Checked;
            txtLastItem.Enabled = rdBtnRangeItem.Checked;
            btnFirstItem.Enabled = rdBtnRangeItem.Checked;
            btnLastItem.Enabled = rdBtnRangeItem.Checked;
        }
        /// <summary>
        /// Reads ReturnName and ReturnNumber right after constructing SelectBaseData and keeps them
        /// for the single-item filter.
        /// </summary>
        private void btnOneItem_Click(object sender, System.EventArgs e)
        {
            SelectBaseData selectForm = new SelectBaseData(BaseDataType.Item);
            txtOneItem.Text = selectForm.ReturnName;
            _strOneItemName = selectForm.ReturnName;
            _strOneItemNumber = selectForm.ReturnNumber;
        }
        /// <summary>
        /// Stores the lower bound of the range; the number is compared as a string in
        /// GetCanReplaceParentItemData.
        /// </summary>
        private void btnFirstItem_Click(object sender, System.EventArgs e)
        {
            SelectBaseData selectForm = new SelectBaseData(BaseDataType.Item);
            txtFirstItem.Text = selectForm.ReturnName;
            _strFirstItemNumber = selectForm.ReturnNumber;
            _strFirstItemName = selectForm.ReturnName;
        }
        /// <summary>
        /// Stores the upper bound of the range, used with &lt;= in the range filter.
        /// </summary>
        private void btnLastItem_Click(object sender, System.EventArgs e)
        {
            SelectBaseData selectForm = new SelectBaseData(BaseDataType.Item);
            txtLastItem.Text = selectForm.ReturnName;
            _strLastItemName = selectForm.ReturnName;
            _strLastItemNumber = selectForm.ReturnNumber;
        }
        /// <summary>
        /// Besides storing the replaced item, this handler enables its quantity editor and fills
        /// the read-only unit box.
        /// </summary>
        private void btnIsRepItem_Click(object sender, System.EventArgs e)
        {
            SelectBaseData selectForm = new SelectBaseData(BaseDataType.Item);
            txtIsReplacedItem.Text = selectForm.ReturnName;
            _strIsRepItemNumber = selectForm.ReturnNumber;
            _strIsRepItemName = selectForm.ReturnName;
            spIsRepQty.Enabled = true;

            DataSet dsReturn = null;
            // Skips the unit lookup when no number came back; the unit box then keeps its previous
            // text.
            if (!string.IsNullOrEmpty(selectForm.ReturnNumber))
            {
                // The left join with isnull gives an empty unit name for an item that has no unit
                // row; the number is passed through SqlQuote before it is concatenated.
                string strSQL = @" select isnull(t1.[name],'') as FUnitName FROM item t left join measureUnit t1 ON(t.unit_id = t1.id) WHERE t.number = '" + SqlQuote(selectForm.ReturnNumber) + "' ";
                dsReturn = ActiveRecordset.ExecuteDataSet(strSQL);
                if (dsReturn != null)
                {
                    // Takes the unit name from the first row of the first table.
                    txtIsRepUnit.Text = dsReturn.Tables[0].Rows[0]["FUnitName"].ToString();
                }
            }
        }
        /// <summary>
        /// Mirrors the replaced-item handler for the substitute, whose number later drives
        /// ExecuteReplaceItemAction.
        /// </summary>
        private void btnRepItem_Click(object sender, System.EventArgs e)
        {
            SelectBaseData selectForm = new SelectBaseData(BaseDataType.Item);
            txtReplacedItem.Text = selectForm.ReturnName;
            _strRepItemNumber = selectForm.ReturnNumber;
            _strRepItemName = selectForm.ReturnName;
            spRepQty.Enabled = true;
            
            DataSet dsReturn = null;
            if (!string.IsNullOrEmpty(selectForm.ReturnNumber))
            {
                string strSQL = @" select isnull(t1.[name],'') as FUnitName FROM item t left join measureUnit t1 ON(t.unit_id = t1.id) WHERE t.number = '" + SqlQuote(selectForm.ReturnNumber) + "' ";
                dsReturn = ActiveRecordset.ExecuteDataSet(strSQL);
                if (dsReturn != null)
                {
                    txtRepUnit.Text = dsReturn.Tables[0].Rows[0]["FUnitName"].ToString();
                }
            }
        }
        /// <summary>
        /// Mirrors the range handler for the single-item box and its button.
        /// </summary>
        private void rdBtnOneItem_CheckedChanged(object sender, System.EventArgs e)
        {
            //单个物料为可选
            txtOneItem.Enabled = rdBtnOneItem.Checked;
            btnOneItem.Enabled = rdBtnOneItem.Checked;
        }
        /// <summary>
        /// Keeps _dIsRepItemQty in step with the editor; both start at 1.
        /// </summary>
        private void spIsRepQty_EditValueChanged(object sender, System.EventArgs e)
        {
            _dIsRepItemQty = spIsRepQty.Value;
        }
        /// <summary>
        /// _dRepItemQty is the value ExecuteReplaceItemAction writes into qty, so this handler is
        /// the only path from the editor to the update.
        /// </summary>
        private void spRepQty_EditValueChanged(object sender, System.EventArgs e)
        {
            _dRepItemQty = spRepQty.Value;
        }
        #endregion 

        #region << 公 共 方 法 >>

        /// <summary>
        /// 功能描述：获得能按公式替换的父项物料的数据源
        /// </summary>
        public DataSet GetCanReplaceParentItemData()
        {
            // Three filter fragments, each starting with AND, are appended to the WHERE clause of
            // the insert below.
            string strParentItemLimit = string.Empty;
            string strUseStatusLimit = string.Empty;
            string strCheckStatusLimit = string.Empty;
            // The three options share one group box, so at most one branch sets the parent filter;
            // if none is checked the fragment stays empty and no parent filter applies.
            if (rdBtnOneItem.Checked)
            {
                strParentItemLimit = " AND b.number = '" + SqlQuote(_strOneItemNumber) + "' ";
            }
            if (rdBtnRangeItem.Checked)
            {
                // Numbers are compared as strings under the database collation: with bounds 'A10'
                // and 'A20', 'A100' falls inside while 'A3' does not.
                strParentItemLimit = " and b.number >= '" + SqlQuote(_strFirstItemNumber) + "' and b.number <= '"+SqlQuote(_strLastItemNumber)+"' ";
            }
            if (rdBtnAllItem.Checked)
            {
                strParentItemLimit = " and 1=1 ";
            }
            // '全部' adds no condition, '使用' keeps useStatus 1, and any other text keeps useStatus
            // 0; checkStatus below follows the same scheme.
            if (cmbUseStatus.Text == "全部")
            {
                strUseStatusLimit = " AND 1=1 ";
            }
            else if (cmbUseStatus.Text == "使用")
            {
                strUseStatusLimit = " AND a.useStatus = 1 ";
            }
            else
            {
                strUseStatusLimit = " AND a.useStatus = 0 ";
            }
            if (cmbCheckStatus.Text == "全部")
            {
                strCheckStatusLimit = " AND 1=1 ";
            }
            else if (cmbCheckStatus.Text == "审核")
            {
                strCheckStatusLimit = " AND a.checkStatus = 1 ";
            }
            else
            {
                strCheckStatusLimit = " AND a.checkStatus = 0 ";
            }

            string strSql = string.Empty;
            strSql = "";
            strSql += " set nocount on " + Environment.NewLine; 
            strSql += " DECLARE @IsRepItemID int " + Environment.NewLine;
            strSql += " DECLARE @RepItemID	 int " + Environment.NewLine;
            strSql += " DECLARE @ZHid		 int " + Environment.NewLine;
            // Resolves both picked numbers to ids; if either matches no item its variable stays
            // NULL, the comparisons with it are never true, and the batch returns no rows.
            strSql += " SELECT @IsRepItemID = id FROM item WHERE number = '" + SqlQuote(_strIsRepItemNumber) + "' " + Environment.NewLine;
            strSql += " SELECT @RepItemID = id FROM item WHERE number = '" + SqlQuote(_strRepItemNumber) + "' " + Environment.NewLine;
            // @ZHid holds the id of the named category in that message type; parents of that
            // category are excluded below.
            strSql += " SELECT @ZHid = id FROM subMessage WHERE subMesType_id = 210 AND [name] = '组装件' " + Environment.NewLine;//母件类别
            // Drops any leftover temp table first, so CREATE TABLE does not fail if an earlier
            // batch on the same connection stopped before its final DROP.
            strSql += " if OBJECT_ID('tempdb..#CanBatchReplaceParentItem') IS NOT NULL  " + Environment.NewLine;
            strSql += " DROP TABLE #CanBatchReplaceParentItem  " + Environment.NewLine;//物料替换临时表
            strSql += " CREATE TABLE #CanBatchReplaceParentItem " + Environment.NewLine;
            strSql += " (  " + Environment.NewLine;
            strSql += " FID				int identity, " + Environment.NewLine;//自增序列
            strSql += " FBomID			int,				 " + Environment.NewLine;//BOM单ID
            strSql += " FBomNumber		varchar(255), " + Environment.NewLine;//BOM单编码
            strSql += " FItemID			int, " + Environment.NewLine;//父物料ID
            strSql += " FItemNumber		varchar(255), " + Environment.NewLine;//父物料编码
            strSql += " FItemName		varchar(255), " + Environment.NewLine;//父物料名称
            strSql += " FNote			varchar(255) " + Environment.NewLine;
            strSql += " ) " + Environment.NewLine;
            strSql += " INSERT INTO #CanBatchReplaceParentItem(FBomID,FBomNumber,FItemID,FItemNumber,FItemName) " + Environment.NewLine;
            // Picks each BOM whose children include the replaced item; distinct keeps a BOM that
            // lists it twice to one row.
            strSql += " select distinct a.id, a.number,a.item_id, b.number ,b.[name]   " + Environment.NewLine;
            strSql += " from icbom a,item b ,icbomchild d    " + Environment.NewLine;
            strSql += " where a.item_id=b.id and a.id=d.parent_id  " + Environment.NewLine;
            strSql += strParentItemLimit + Environment.NewLine;
            strSql += " and d.item_id= @IsRepItemID " + Environment.NewLine;
            // Leaves out a BOM in which the substitute already appears under the same oper_id as
            // the replaced item.
            strSql += " and a.id not in " + Environment.NewLine;
            strSql += " ( " + Environment.NewLine;
            strSql += " select a.parent_id from icbomchild a,icbomchild b  " + Environment.NewLine;
            strSql += " where a.parent_id=b.parent_id and a.item_id=@RepItemID  " + Environment.NewLine;
            strSql += " and b.item_id=@IsRepItemID and a.oper_id=b.oper_id  " + Environment.NewLine;
            strSql += " ) " + Environment.NewLine;
            // The parent may be neither of the two picked items.
            strSql += " and b.id<>@IsRepItemID " + Environment.NewLine;
            strSql += " and b.id<>@RepItemID " + Environment.NewLine;
            strSql += " and b.erpCls_id<>@ZHid  " + Environment.NewLine;
            strSql += strUseStatusLimit + strCheckStatusLimit + Environment.NewLine;
            strSql += " DECLARE @MaxRowNo int " + Environment.NewLine;
            strSql += " DECLARE @FID int " + Environment.NewLine;
            strSql += " DECLARE @FItemID int " + Environment.NewLine;
            strSql += " DECLARE @CountRows1 int " + Environment.NewLine;
            strSql += " DECLARE @CountRows2 int " + Environment.NewLine;
            // FID is an identity starting at 1 in a freshly created table, so stepping @FID from 1
            // to the row count visits every row once.
            strSql += " SELECT @MaxRowNo = COUNT(*) FROM #CanBatchReplaceParentItem " + Environment.NewLine;
            strSql += " SET @FID = 1 " + Environment.NewLine;
            strSql += " IF @MaxRowNo > 0 " + Environment.NewLine;
            strSql += " BEGIN " + Environment.NewLine;
            strSql += " WHILE @FID <= @MaxRowNo " + Environment.NewLine;
            strSql += " BEGIN " + Environment.NewLine;
            strSql += " SELECT @FItemID = FItemID FROM #CanBatchReplaceParentItem WHERE FID = @FID " + Environment.NewLine;
            // @CountRows1 counts non-cancelled icmo rows for the parent with FStatus other than 4
            // that already have PPBOM rows; @CountRows2 counts non-cancelled ones with no PPBOM
            // rows, whatever their status.
            strSql += " select @CountRows1 = count(*) from icmo  v1 where  FStatus<>4 AND cancellation = 0  " + Environment.NewLine;
            strSql += " and (select count(*) from PPBOM where v1.id=PPBOM.ICMO_id)>0    " + Environment.NewLine;
            strSql += " and item_id=@FItemID " + Environment.NewLine;
            strSql += " select @CountRows2 = count(*) from icmo  v1 where item_id=@FItemID AND cancellation = 0  " + Environment.NewLine;
            strSql += " and (select count(*) from PPBOM where v1.id=PPBOM.ICMO_id)=0 " + Environment.NewLine;
            // The two counts choose one of three notes. When both are zero FNote stays NULL, and
            // the final ISNULL returns an empty string. The update matches on FItemID, so every
            // BOM of the same parent gets the same note.
            strSql += " IF @CountRows1 > 0 AND @CountRows2 > 0 " + Environment.NewLine;
            strSql += " BEGIN " + Environment.NewLine;
            strSql += "     UPDATE #CanBatchReplaceParentItem SET FNote = '产品存在正在加工的生产任务单，替换操作对已存在的投料单无影响,并且存在未确定投料单的生产任务单。' WHERE FItemID = @FItemID " + Environment.NewLine;
            strSql += " END " + Environment.NewLine;
            strSql += " ELSE IF @CountRows1 > 0 AND @CountRows2 = 0 " + Environment.NewLine;
            strSql += " BEGIN " + Environment.NewLine;
            strSql += "     UPDATE #CanBatchReplaceParentItem SET FNote = '产品存在正在加工的生产任务单，替换操作对已存在的投料单无影响。' WHERE FItemID = @FItemID " + Environment.NewLine;
            strSql += " END " + Environment.NewLine;
            strSql += " ELSE IF @CountRows1 = 0 AND @CountRows2 > 0 " + Environment.NewLine;
            strSql += " BEGIN " + Environment.NewLine;
            strSql += "     UPDATE #CanBatchReplaceParentItem SET FNote = '产品存在还没有“确定”生成投料单的生产任务单。' WHERE FItemID = @FItemID " + Environment.NewLine;
            strSql += " END " + Environment.NewLine;
            strSql += " SET @FID = @FID+1 " + Environment.NewLine;
            strSql += " END " + Environment.NewLine;
            strSql += " END " + Environment.NewLine;
            // The selection column is fixed to true, so every candidate starts selected; the temp
            // table is dropped only after this result set is produced.
            strSql += " SELECT CAST(1 AS bit) AS '选择',FBomID,FBomNumber AS BOM单编号,FItemID,FItemNumber as 父项物料代码,FItemName as 父项物料名称,ISNULL(FNote,'') AS 备注 FROM #CanBatchReplaceParentItem " + Environment.NewLine;
            strSql += " DROP TABLE  #CanBatchReplaceParentItem " + Environment.NewLine;

            // The whole script is one batch on one call, so the temp table exists for all of its
            // statements.
            return ActiveRecordset.ExecuteDataSet(strSql);
        }
        /// <summary>
        /// 功能描述：执行物料替换的相关操作
        /// </summary>
        /// <param name="strBomIDs">BOM单IDs</param>
        /// <returns></returns>
        public bool ExecuteReplaceItemAction(string strBomIDs)
        {
            try
            {
                // The user id comes from the ${UserId} template; a non-numeric value throws and is
                // reported through the catch like a database error.
                int uid = int.Parse(StringParser.Parse("${UserId}"));
                // Only digits, commas and spaces of the caller's list reach the IN clause; '12,
                // x15' becomes '12, 15'.
                string strSafeBomIDs = SqlIdList(strBomIDs);
                string strSql = "  ";
                strSql += " set nocount on " + Environment.NewLine; 
                strSql += " DECLARE @DefStockID int " + Environment.NewLine;		//默认仓库
                strSql += " DECLARE @DefSPID	int " + Environment.NewLine;		//默认仓位
                strSql += " DECLARE @UnitID		int " + Environment.NewLine;		//基本单位
                strSql += " DECLARE @AuxUnitID	int " + Environment.NewLine;		//辅助单位
                strSql += " DECLARE @AuxCoefficient   decimal(28,4) " + Environment.NewLine;	//辅助单位换算系数
                
                strSql += " DECLARE @IsRepItemID int " + Environment.NewLine;
                strSql += " DECLARE @RepItemID	 int " + Environment.NewLine;
                strSql += " SELECT @IsRepItemID = id FROM item WHERE number = '" + SqlQuote(_strIsRepItemNumber) + "' " + Environment.NewLine;
                strSql += " SELECT @RepItemID = id FROM item WHERE number = '" + SqlQuote(_strRepItemNumber) + "' " + Environment.NewLine;
                // Unit, production unit, coefficient, default stock and stock place are all taken
                // from the substitute item, not from the row being replaced.
                strSql += " select @DefStockID = i.defaultLoc_id,@DefSPID = i.SP_id,@UnitID = i.unit_id,  " + Environment.NewLine;
                strSql += " @AuxUnitID = productUnit_id,@AuxCoefficient = isnull(t1.coefficient,0) " + Environment.NewLine;
                strSql += " from item i   " + Environment.NewLine;
                strSql += " left join measureUnit t1 on(t1.id = i.productUnit_id) " + Environment.NewLine;
                strSql += " where i.id=@RepItemID " + Environment.NewLine;
                // The BOM headers are stamped before the child rows change, because this update
                // finds them through children that still hold the replaced item; run after the
                // next update, it would match nothing.
                strSql += " update b set b.update_id= " + uid + "," + Environment.NewLine;
                // Style 121 cut to varchar(10) keeps only the date part of the current time.
                strSql += " b.update_on=Convert(varchar(10),GetDate(),121)   " + Environment.NewLine;
                strSql += " from icbomchild a  " + Environment.NewLine;
                strSql += " inner join icbom b on a.parent_id=b.id  " + Environment.NewLine;
                strSql += " left join item i on a.item_id = i.id   " + Environment.NewLine;
                strSql += " where a.item_id=@IsRepItemID " + Environment.NewLine;
                strSql += " and b.id IN(" + strSafeBomIDs + ") " + Environment.NewLine;
                // Rewrites every child row of the listed BOMs that holds the replaced item,
                // whatever its oper_id.
                strSql += " update a set a.item_id=@RepItemID, " + Environment.NewLine;
                // The aux quantity is the base quantity divided by the substitute's
                // production-unit coefficient. For example, qty 2 with coefficient 0.5 gives
                // auxQty 4. The coefficient falls back to 0 when the item has no production unit, and auxQty is then 0.
                strSql += " a.auxQty = ISNULL(" + _dRepItemQty + "/ NULLIF(@AuxCoefficient,0),0), " + Environment.NewLine;
                strSql += " a.qty = " + _dRepItemQty + ", " + Environment.NewLine;
                strSql += " a.unit_id = @UnitID,a.auxUnit_id = @AuxUnitID,a.auxCoefficient = @AuxCoefficient,a.stock_id=@DefStockID,a.stockPlace_id=@DefSPID  " + Environment.NewLine;
                strSql += " from icbomchild a  " + Environment.NewLine;
                strSql += " inner join icbom b on a.parent_id=b.id  " + Environment.NewLine;
                strSql += " left join item i on a.item_id = i.id   " + Environment.NewLine;
                strSql += " where a.item_id=@IsRepItemID  " + Environment.NewLine;
                strSql += " and b.id IN(" + strSafeBomIDs + ") " + Environment.NewLine;
                // Both updates go out in one ExecuteNonQuery call, and true is returned only when
                // it finishes without throwing.
                ActiveRecordset.ExecuteNonQuery(strSql);
                return true;
            }
            catch (Exception ex)
            {
                // Errors are shown on the status bar, not rethrown, so a caller learns of a
                // failure only from the false result.
                StatusBarService.SetMessage(ex.Message, MessageType.Slider);
                return false;
            }
        }
        #endregion 

        #region << 私 有 方 法 >>
        /// <summary>
        /// Entering a box shows the stored number and leaving it shows the stored name; text typed
        /// in between is overwritten on leave, because only the search buttons change the stored
        /// values.
        /// </summary>
        private void txtOneItem_Enter(object sender, EventArgs e)
        {
            txtOneItem.Text = _strOneItemNumber;
        }

        private void txtOneItem_Leave(object sender, EventArgs e)
        {
            txtOneItem.Text = _strOneItemName;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal; null passes
        /// through and concatenates as an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Null stays null; any other input is filtered character by character rather than parsed
        /// as numbers.
        /// </summary>
        private static string SqlIdList(string ids)
        {
            if (ids == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char ch in ids)
            {
                if (char.IsDigit(ch) || ch == ',' || ch == ' ')
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        #endregion

        private void txtOneItem_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        /// <summary>
        /// Range-start box, with the same number and name swap as the single-item box.
        /// </summary>
        private void txtFirstItem_Enter(object sender, EventArgs e)
        {
            txtFirstItem.Text = _strFirstItemNumber;
        }

        /// <summary>
        /// Range-end box, with the same swap.
        /// </summary>
        private void txtLastItem_Enter(object sender, EventArgs e)
        {
            txtLastItem.Text = _strLastItemNumber;
        }

        private void txtLastItem_Leave(object sender, EventArgs e)
        {
            txtLastItem.Text = _strLastItemName;
        }

        private void txtFirstItem_Leave(object sender, EventArgs e)
        {
            txtFirstItem.Text = _strFirstItemName;
        }

        /// <summary>
        /// Replaced-item box: shows the number while focused.
        /// </summary>
        private void txtIsReplacedItem_Enter(object sender, EventArgs e)
        {
            txtIsReplacedItem.Text = _strIsRepItemNumber;
        }

        private void txtIsReplacedItem_Leave(object sender, EventArgs e)
        {
            txtIsReplacedItem.Text = _strIsRepItemName;
        }

        /// <summary>
        /// Substitute box: shows the number while focused and the name after leaving.
        /// </summary>
        private void txtReplacedItem_Enter(object sender, EventArgs e)
        {
            txtReplacedItem.Text = _strRepItemNumber;
        }

        private void txtReplacedItem_Leave(object sender, EventArgs e)
        {
            txtReplacedItem.Text = _strRepItemName;
        }

        /// <summary>
        /// Wired to ShowStep by the designer; the step does no extra work when it is shown.
        /// </summary>
        private void BomBatEditStep1_ShowStep(object sender, ShowStepEventArgs e)
        {
        }
    }
}
