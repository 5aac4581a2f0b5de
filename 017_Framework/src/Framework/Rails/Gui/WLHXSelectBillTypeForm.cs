/*
 * Shows a modal choice of source bill type: two bold check boxes stand for a top grid and a down
 * grid, each with up to four radio options, and OK records which grid and which option were
 * chosen. The CheckedChanged handlers keep the two check boxes as an exclusive pair. Every radio
 * handler goes through SetTopGridBillChecked or SetDownGridBillChecked, so picking an option also
 * switches the box. All eight radios sit in groupBox1, so WinForms lets only one of them be
 * checked at a time, which GetSeletedBillName relies on. Callers read GridType, SelBillTypeName
 * and SelBillName after DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Framework.Print;
using Framework.Kernel;
namespace Framework.Rails.Gui
{
    public class WLHXSelectBillTypeForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.RadioButton rdoTop2;
        private System.Windows.Forms.RadioButton rdoTop1;
        private System.Windows.Forms.CheckBox chkTopGridBill;
        private System.Windows.Forms.RadioButton rdoDown2;
        private System.Windows.Forms.RadioButton rdoDown1;
        private System.Windows.Forms.CheckBox chkDownGridBill;
        // 被转方表体单据类型
        private EntryGridType _entryGridType;
        // 转换表头单据类型名称
        private string _selBillTypeName;
        // 转换表体单据名称
        private string _selBillName;
        /// <summary>
        /// rdoTop3 and rdoTop4 start hidden and are shown only when InitFormControlText receives a
        /// top name with four bill kinds; the four down radios stay visible whatever name is
        /// passed.
        /// </summary>
        private RadioButton rdoTop4;
        private RadioButton rdoTop3;
        private RadioButton rdoDown4;
        private RadioButton rdoDown3;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only on explicit disposal; on the finalizer path
            // disposing is false and only the base form cleans up.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdoDown4 = new System.Windows.Forms.RadioButton();
            this.rdoDown3 = new System.Windows.Forms.RadioButton();
            this.rdoDown2 = new System.Windows.Forms.RadioButton();
            this.rdoDown1 = new System.Windows.Forms.RadioButton();
            this.chkDownGridBill = new System.Windows.Forms.CheckBox();
            this.rdoTop4 = new System.Windows.Forms.RadioButton();
            this.rdoTop3 = new System.Windows.Forms.RadioButton();
            this.rdoTop2 = new System.Windows.Forms.RadioButton();
            this.rdoTop1 = new System.Windows.Forms.RadioButton();
            this.chkTopGridBill = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdoDown4);
            this.groupBox1.Controls.Add(this.rdoDown3);
            this.groupBox1.Controls.Add(this.rdoDown2);
            this.groupBox1.Controls.Add(this.rdoDown1);
            this.groupBox1.Controls.Add(this.chkDownGridBill);
            this.groupBox1.Controls.Add(this.rdoTop4);
            this.groupBox1.Controls.Add(this.rdoTop3);
            this.groupBox1.Controls.Add(this.rdoTop2);
            this.groupBox1.Controls.Add(this.rdoTop1);
            this.groupBox1.Controls.Add(this.chkTopGridBill);
            this.groupBox1.Location = new System.Drawing.Point(3, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(364, 143);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // rdoDown4
            // 
            this.rdoDown4.AutoSize = true;
            this.rdoDown4.Location = new System.Drawing.Point(213, 111);
            this.rdoDown4.Name = "rdoDown4";
            this.rdoDown4.Size = new System.Drawing.Size(59, 16);
            this.rdoDown4.TabIndex = 9;
            this.rdoDown4.Text = "单据四";
            this.rdoDown4.UseVisualStyleBackColor = true;
            this.rdoDown4.CheckedChanged += new System.EventHandler(this.rdoDown4_CheckedChanged);
            // 
            // rdoDown3
            // 
            this.rdoDown3.AutoSize = true;
            this.rdoDown3.Location = new System.Drawing.Point(213, 89);
            this.rdoDown3.Name = "rdoDown3";
            this.rdoDown3.Size = new System.Drawing.Size(59, 16);
            this.rdoDown3.TabIndex = 8;
            this.rdoDown3.Text = "单据三";
            this.rdoDown3.UseVisualStyleBackColor = true;
            this.rdoDown3.CheckedChanged += new System.EventHandler(this.rdoDown3_CheckedChanged);
            // 
            // rdoDown2
            // 
            this.rdoDown2.AutoSize = true;
            this.rdoDown2.Location = new System.Drawing.Point(213, 64);
            this.rdoDown2.Name = "rdoDown2";
            this.rdoDown2.Size = new System.Drawing.Size(59, 16);
            this.rdoDown2.TabIndex = 7;
            this.rdoDown2.Text = "单据二";
            this.rdoDown2.UseVisualStyleBackColor = true;
            this.rdoDown2.CheckedChanged += new System.EventHandler(this.rdoDown2_CheckedChanged);
            // 
            // rdoDown1
            // 
            this.rdoDown1.AutoSize = true;
            this.rdoDown1.Location = new System.Drawing.Point(213, 42);
            this.rdoDown1.Name = "rdoDown1";
            this.rdoDown1.Size = new System.Drawing.Size(59, 16);
            this.rdoDown1.TabIndex = 6;
            this.rdoDown1.Text = "单据一";
            this.rdoDown1.UseVisualStyleBackColor = true;
            this.rdoDown1.CheckedChanged += new System.EventHandler(this.rdoDown1_CheckedChanged);
            // 
            // chkDownGridBill
            // 
            this.chkDownGridBill.AutoSize = true;
            this.chkDownGridBill.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.chkDownGridBill.ForeColor = System.Drawing.Color.Black;
            this.chkDownGridBill.Location = new System.Drawing.Point(190, 20);
            this.chkDownGridBill.Name = "chkDownGridBill";
            this.chkDownGridBill.Size = new System.Drawing.Size(89, 16);
            this.chkDownGridBill.TabIndex = 5;
            this.chkDownGridBill.Text = "下表体单据";
            this.chkDownGridBill.UseVisualStyleBackColor = true;
            this.chkDownGridBill.CheckedChanged += new System.EventHandler(this.chkDownGridBill_CheckedChanged);
            // 
            // rdoTop4
            // 
            this.rdoTop4.AutoSize = true;
            this.rdoTop4.Location = new System.Drawing.Point(54, 111);
            this.rdoTop4.Name = "rdoTop4";
            this.rdoTop4.Size = new System.Drawing.Size(59, 16);
            this.rdoTop4.TabIndex = 4;
            this.rdoTop4.Text = "单据四";
            this.rdoTop4.UseVisualStyleBackColor = true;
            this.rdoTop4.Visible = false;
            this.rdoTop4.CheckedChanged += new System.EventHandler(this.rdoTop4_CheckedChanged);
            // 
            // rdoTop3
            // 
            this.rdoTop3.AutoSize = true;
            this.rdoTop3.Location = new System.Drawing.Point(54, 89);
            this.rdoTop3.Name = "rdoTop3";
            this.rdoTop3.Size = new System.Drawing.Size(59, 16);
            this.rdoTop3.TabIndex = 3;
            this.rdoTop3.Text = "单据三";
            this.rdoTop3.UseVisualStyleBackColor = true;
            this.rdoTop3.Visible = false;
            this.rdoTop3.CheckedChanged += new System.EventHandler(this.rdoTop3_CheckedChanged);
            // 
            // rdoTop2
            // 
            this.rdoTop2.AutoSize = true;
            this.rdoTop2.Location = new System.Drawing.Point(54, 67);
            this.rdoTop2.Name = "rdoTop2";
            this.rdoTop2.Size = new System.Drawing.Size(59, 16);
            this.rdoTop2.TabIndex = 2;
            this.rdoTop2.Text = "单据二";
            this.rdoTop2.UseVisualStyleBackColor = true;
            this.rdoTop2.CheckedChanged += new System.EventHandler(this.rdoTop2_CheckedChanged);
            // 
            // rdoTop1
            // 
            this.rdoTop1.AutoSize = true;
            this.rdoTop1.Checked = true;
            this.rdoTop1.Location = new System.Drawing.Point(54, 45);
            this.rdoTop1.Name = "rdoTop1";
            this.rdoTop1.Size = new System.Drawing.Size(59, 16);
            this.rdoTop1.TabIndex = 1;
            this.rdoTop1.TabStop = true;
            this.rdoTop1.Text = "单据一";
            this.rdoTop1.UseVisualStyleBackColor = true;
            this.rdoTop1.CheckedChanged += new System.EventHandler(this.rdoTop1_CheckedChanged);
            // 
            // chkTopGridBill
            // 
            this.chkTopGridBill.AutoSize = true;
            this.chkTopGridBill.Checked = true;
            this.chkTopGridBill.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTopGridBill.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.chkTopGridBill.ForeColor = System.Drawing.Color.Black;
            this.chkTopGridBill.Location = new System.Drawing.Point(31, 20);
            this.chkTopGridBill.Name = "chkTopGridBill";
            this.chkTopGridBill.Size = new System.Drawing.Size(89, 16);
            this.chkTopGridBill.TabIndex = 0;
            this.chkTopGridBill.Text = "上表体单据";
            this.chkTopGridBill.UseVisualStyleBackColor = true;
            this.chkTopGridBill.CheckedChanged += new System.EventHandler(this.chkTopGridBill_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(221, 150);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 25);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Location = new System.Drawing.Point(297, 150);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(70, 25);
            this.btnExit.TabIndex = 14;
            this.btnExit.Text = "取消(&E)";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // WLHXSelectBillTypeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(371, 191);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "WLHXSelectBillTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "请选择源单类型";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Holds the grid chosen at the last OK click; before that it is the enum's default value,
        /// and Cancel leaves it unchanged.
        /// </summary>
        public EntryGridType GridType
        {
            get { return _entryGridType; }
        }
        /// <summary>
        /// Text of the checked grid box at OK time, so it is whatever InitFormControlText set or
        /// the designer label; null until OK is clicked.
        /// </summary>
        public string SelBillTypeName
        {
            get { return _selBillTypeName; }
        }
        /// <summary>
        /// Text of the single checked radio at OK time, or an empty string if none was checked;
        /// null until OK is clicked.
        /// </summary>
        public string SelBillName
        {
            get { return _selBillName; }
        }

        // 必需的设计器变量。
        private System.ComponentModel.IContainer components = null;

        public WLHXSelectBillTypeForm()
        {
            // Must run first, because every handler and InitFormControlText work on the controls
            // it creates.
            InitializeComponent();

            Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }
        public WLHXSelectBillTypeForm(string strTopGridBillName, string strDownGridBillName)
            : this()
        {
            // Chains to the parameterless constructor first, so the controls exist before their
            // texts are replaced.
            this.InitFormControlText(strTopGridBillName, strDownGridBillName);
        }
        /// <summary>
        /// 初始化窗口单据名称
        /// </summary>
        /// <param name="strTopGridBillName"></param>
        /// <param name="strDownGridBillName"></param>
        private void InitFormControlText(string strTopGridBillName, string strDownGridBillName)
        {
            chkTopGridBill.Text = strTopGridBillName;
            chkDownGridBill.Text = strDownGridBillName;
            // Known top names relabel the radios; for example "应收单据" gives four labels and reveals
            // rdoTop3 and rdoTop4, while the two prepayment names keep only two options shown. Any
            // other name leaves the designer labels and only two radios visible.
            switch (strTopGridBillName)
            {
                case "预收单据":
                    this.rdoTop1.Text = "期初预收";
                    this.rdoTop2.Text = "预收款单";
                    break;
                case "应收单据":
                    this.rdoTop1.Text = "期初应收";
                    this.rdoTop2.Text = "销售发票(普通)";
                    this.rdoTop3.Text = "销售发票(专用)";
                    this.rdoTop4.Text = "其他应收";
                    this.rdoTop3.Visible = true;
                    this.rdoTop4.Visible = true;
                    break;
                case "预付单据":
                    this.rdoTop1.Text = "期初预付";
                    this.rdoTop2.Text = "预付款单";
                    break;
                case "应付单据":
                    this.rdoTop1.Text = "期初应付";
                    this.rdoTop2.Text = "采购发票(普通)";
                    this.rdoTop3.Text = "采购发票(专用)";
                    this.rdoTop4.Text = "其他应付";
                    this.rdoTop3.Visible = true;
                    this.rdoTop4.Visible = true;
                    break;
            }
            // Down labels change only for the two names listed; any other name keeps the generic
            // labels, and all four down radios remain shown either way.
            switch (strDownGridBillName)
            {
                case "应收单据":
                    this.rdoDown1.Text = "期初应收";
                    this.rdoDown2.Text = "销售发票(普通)";
                    this.rdoDown3.Text = "销售发票(专用)";
                    this.rdoDown4.Text = "其他应收";
                    break;
                case "应付单据":
                    this.rdoDown1.Text = "期初应付";
                    this.rdoDown2.Text = "采购发票(普通)";
                    this.rdoDown3.Text = "采购发票(专用)";
                    this.rdoDown4.Text = "其他应付";
                    break;
            }


        }
        #region 窗口事件处理
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Once the handlers have run, exactly one box is checked, so the else branch means the
            // down grid was chosen.
            if (chkTopGridBill.Checked)
            {
                _entryGridType = EntryGridType.TopGrid;
                _selBillTypeName = chkTopGridBill.Text;
            }
            else
            {
                _entryGridType = EntryGridType.DownGrid;
                _selBillTypeName = chkDownGridBill.Text;
            }
            _selBillName = GetSeletedBillName();
            Close();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancel leaves the three result fields as they were, so callers must check DialogResult
        /// before reading them.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            Close();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Checking this box fires chkTopGridBill_CheckedChanged, which also unchecks the other box
        /// and selects rdoTop1 unless another top option is already checked.
        /// </summary>
        private void SetTopGridBillChecked()
        {
            if (!chkTopGridBill.Checked)
            {
                chkTopGridBill.Checked = true;
                chkDownGridBill.Checked = false;
            }
        }
        /// <summary>
        /// Mirror of SetTopGridBillChecked for the down grid; the guard avoids re-entering the
        /// check-box handlers when the box is already on.
        /// </summary>
        private void SetDownGridBillChecked()
        {
            if (!chkDownGridBill.Checked)
            {
                this.chkDownGridBill.Checked = true;
                this.chkTopGridBill.Checked = false;
            }
        }

        /// <summary>
        /// 返回选择的单据名称
        /// </summary>
        /// <returns></returns>
        private string GetSeletedBillName()
        {
            string strBillName = string.Empty;
            // All eight radios share groupBox1, so checking one unchecks the rest and at most one
            // matches; the hidden rdoTop3 and rdoTop4 are visited too, but the user cannot click
            // them.
            foreach (Control item in groupBox1.Controls)
            {
                if (item is RadioButton)
                {
                    if ((item as RadioButton).Checked)
                    {
                        strBillName = (item as RadioButton).Text;
                    }
                }
            }
            // Returns an empty string when no radio is checked.
            return strBillName;
        }
        #endregion

        /// <summary>
        /// Each radio handler acts only on becoming checked; the unchecked event fired on the radio
        /// it replaced does nothing. For example, clicking rdoDown2 while rdoTop1 is on unchecks
        /// rdoTop1 silently, then checks chkDownGridBill, whose handler clears chkTopGridBill.
        /// </summary>
        private void rdoTop1_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoTop1.Checked)
            {
                SetTopGridBillChecked();
            }

        }

        private void rdoTop2_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoTop2.Checked)
            {
                SetTopGridBillChecked();
            }
        }

        private void rdoTop3_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoTop3.Checked)
            {
                SetTopGridBillChecked();
            }
        }

        private void rdoTop4_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoTop4.Checked)
            {
                SetTopGridBillChecked();
            }
        }

        private void rdoDown1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoDown1.Checked)
            {
                SetDownGridBillChecked();
            }
        }

        private void rdoDown2_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoDown2.Checked)
            {
                SetDownGridBillChecked();
            }
        }

        private void rdoDown3_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoDown3.Checked)
            {
                SetDownGridBillChecked();
            }
        }

        private void rdoDown4_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoDown4.Checked)
            {
                SetDownGridBillChecked();
            }
        }

        private void chkTopGridBill_CheckedChanged(object sender, EventArgs e)
        {
            if (chkTopGridBill.Checked)
            {
                // Entering a grid selects its first option unless another option of that grid
                // is already checked, e.g. checking the top box picks rdoTop1.
                if (!rdoTop2.Checked && !rdoTop3.Checked && !rdoTop4.Checked)
                    rdoTop1.Checked = true;
                // Clearing the other box fires chkDownGridBill_CheckedChanged; its else branch
                // finds chkTopGridBill already checked, so the cascade stops there.
                this.chkDownGridBill.Checked = false;
            }
            else
            {
                // Unchecking the top box by hand switches to the down grid: rdoDown1 is picked
                // unless rdoDown2 to rdoDown4 holds the choice, and checking rdoDown1 already
                // turns chkDownGridBill on through SetDownGridBillChecked.
                if (!rdoDown2.Checked && !rdoDown3.Checked && !rdoDown4.Checked)
                    rdoDown1.Checked = true;
                this.chkDownGridBill.Checked = true;
            }

        }

        private void chkDownGridBill_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkDownGridBill.Checked)
            {
                // Same rule as the top handler, with rdoDown1 as the fallback choice; setting it
                // unchecks any top radio through the shared group box.
                if (!rdoDown2.Checked && !rdoDown3.Checked && !rdoDown4.Checked)
                    rdoDown1.Checked = true;
                this.chkTopGridBill.Checked = false;
            }
            else
            {
                // Unchecking the down box by hand returns the dialog to the top grid, with rdoTop1
                // as the fallback choice.
                if (!rdoTop2.Checked && !rdoTop3.Checked && !rdoTop4.Checked)
                    rdoTop1.Checked = true;
                this.chkTopGridBill.Checked = true;
            }
        }
    }
}
