/*
 * Keeps the accounting-period table and the start-period settings. LoadPanelContents reads the
 * start and current year and period through Get. RefreshListView then reloads every period row
 * from the ds_period recordset into dataTableYears, lists one entry per year and selects one;
 * selecting a year shows a filtered copy of that table in the grid. The add button opens
 * SetPeriodForm, and the delete button removes all periods of the last year inside a transaction;
 * both end by refreshing the list. StorePanelContents writes the start year and start period back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;
using System.Transactions;
using Framework.ActiveRecord.Common;

namespace IxmeTor.SystemConfig
{
    public class PeriodOptionPanel : AbstractConfigPanel
    {
        private System.Windows.Forms.Button buttonSetPeriod;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownStartYear;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelCurrentPeriod;
        private System.Windows.Forms.NumericUpDown numericUpDownStartPeriod;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListView listViewYear;
        private System.Windows.Forms.DataGridView dataGridViewPeriod;
        private System.Windows.Forms.Button buttonDeletePeriod;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnPeriod;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnStartOn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnEndOn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnId;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnYear;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNote;

        #region 界面自动生成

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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("年度", System.Windows.Forms.HorizontalAlignment.Left);
            this.buttonSetPeriod = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listViewYear = new System.Windows.Forms.ListView();
            this.dataGridViewPeriod = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumnPeriod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnStartOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnEndOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnYear = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNote = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownStartYear = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.labelCurrentPeriod = new System.Windows.Forms.Label();
            this.numericUpDownStartPeriod = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonDeletePeriod = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartPeriod)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSetPeriod
            // 
            this.buttonSetPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetPeriod.Location = new System.Drawing.Point(456, 30);
            this.buttonSetPeriod.Name = "buttonSetPeriod";
            this.buttonSetPeriod.Size = new System.Drawing.Size(110, 24);
            this.buttonSetPeriod.TabIndex = 21;
            this.buttonSetPeriod.Text = "新增期间";
            this.buttonSetPeriod.UseVisualStyleBackColor = true;
            this.buttonSetPeriod.Click += new System.EventHandler(this.buttonSetPeriod_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(2, 59);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewYear);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridViewPeriod);
            this.splitContainer1.Size = new System.Drawing.Size(565, 394);
            this.splitContainer1.SplitterDistance = 145;
            this.splitContainer1.TabIndex = 2;
            // 
            // listViewYear
            // 
            this.listViewYear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewYear.HideSelection = false;
            listViewGroup1.Header = "年度";
            listViewGroup1.Name = "listViewGroup";
            listViewItem1.Group = listViewGroup1;
            this.listViewYear.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.listViewYear.Location = new System.Drawing.Point(0, 0);
            this.listViewYear.MultiSelect = false;
            this.listViewYear.Name = "listViewYear";
            this.listViewYear.Size = new System.Drawing.Size(145, 394);
            this.listViewYear.TabIndex = 0;
            this.listViewYear.UseCompatibleStateImageBehavior = false;
            this.listViewYear.View = System.Windows.Forms.View.List;
            this.listViewYear.SelectedIndexChanged += new System.EventHandler(this.listViewYear_SelectedIndexChanged);
            // 
            // dataGridViewPeriod
            // 
            this.dataGridViewPeriod.AllowUserToAddRows = false;
            this.dataGridViewPeriod.AllowUserToDeleteRows = false;
            this.dataGridViewPeriod.AllowUserToResizeRows = false;
            this.dataGridViewPeriod.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewPeriod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewPeriod.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPeriod.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumnPeriod,
            this.dataGridViewTextBoxColumnStartOn,
            this.dataGridViewTextBoxColumnEndOn,
            this.dataGridViewTextBoxColumnId,
            this.dataGridViewTextBoxColumnYear,
            this.dataGridViewTextBoxColumnNote});
            this.dataGridViewPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewPeriod.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewPeriod.MultiSelect = false;
            this.dataGridViewPeriod.Name = "dataGridViewPeriod";
            this.dataGridViewPeriod.ReadOnly = true;
            this.dataGridViewPeriod.RowHeadersVisible = false;
            this.dataGridViewPeriod.RowHeadersWidth = 10;
            this.dataGridViewPeriod.RowTemplate.Height = 20;
            this.dataGridViewPeriod.RowTemplate.ReadOnly = true;
            this.dataGridViewPeriod.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPeriod.Size = new System.Drawing.Size(416, 394);
            this.dataGridViewPeriod.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumnPeriod
            // 
            this.dataGridViewTextBoxColumnPeriod.DataPropertyName = "period";
            this.dataGridViewTextBoxColumnPeriod.HeaderText = "期间";
            this.dataGridViewTextBoxColumnPeriod.Name = "dataGridViewTextBoxColumnPeriod";
            this.dataGridViewTextBoxColumnPeriod.ReadOnly = true;
            this.dataGridViewTextBoxColumnPeriod.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumnPeriod.Width = 50;
            // 
            // dataGridViewTextBoxColumnStartOn
            // 
            this.dataGridViewTextBoxColumnStartOn.DataPropertyName = "start_on";
            this.dataGridViewTextBoxColumnStartOn.HeaderText = "起始日期";
            this.dataGridViewTextBoxColumnStartOn.Name = "dataGridViewTextBoxColumnStartOn";
            this.dataGridViewTextBoxColumnStartOn.ReadOnly = true;
            this.dataGridViewTextBoxColumnStartOn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumnStartOn.Width = 120;
            // 
            // dataGridViewTextBoxColumnEndOn
            // 
            this.dataGridViewTextBoxColumnEndOn.DataPropertyName = "end_on";
            this.dataGridViewTextBoxColumnEndOn.HeaderText = "截止日期";
            this.dataGridViewTextBoxColumnEndOn.Name = "dataGridViewTextBoxColumnEndOn";
            this.dataGridViewTextBoxColumnEndOn.ReadOnly = true;
            this.dataGridViewTextBoxColumnEndOn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumnEndOn.Width = 120;
            // 
            // dataGridViewTextBoxColumnId
            // 
            this.dataGridViewTextBoxColumnId.DataPropertyName = "id";
            this.dataGridViewTextBoxColumnId.HeaderText = "id";
            this.dataGridViewTextBoxColumnId.Name = "dataGridViewTextBoxColumnId";
            this.dataGridViewTextBoxColumnId.ReadOnly = true;
            this.dataGridViewTextBoxColumnId.Visible = false;
            // 
            // dataGridViewTextBoxColumnYear
            // 
            this.dataGridViewTextBoxColumnYear.DataPropertyName = "year";
            this.dataGridViewTextBoxColumnYear.HeaderText = "year";
            this.dataGridViewTextBoxColumnYear.Name = "dataGridViewTextBoxColumnYear";
            this.dataGridViewTextBoxColumnYear.ReadOnly = true;
            this.dataGridViewTextBoxColumnYear.Visible = false;
            // 
            // dataGridViewTextBoxColumnNote
            // 
            this.dataGridViewTextBoxColumnNote.DataPropertyName = "note";
            this.dataGridViewTextBoxColumnNote.HeaderText = "note";
            this.dataGridViewTextBoxColumnNote.Name = "dataGridViewTextBoxColumnNote";
            this.dataGridViewTextBoxColumnNote.ReadOnly = true;
            this.dataGridViewTextBoxColumnNote.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 36;
            this.label4.Text = "启用期间：";
            // 
            // numericUpDownStartYear
            // 
            this.numericUpDownStartYear.BackColor = System.Drawing.Color.White;
            this.numericUpDownStartYear.Enabled = false;
            this.numericUpDownStartYear.Location = new System.Drawing.Point(70, 32);
            this.numericUpDownStartYear.Name = "numericUpDownStartYear";
            this.numericUpDownStartYear.Size = new System.Drawing.Size(62, 21);
            this.numericUpDownStartYear.TabIndex = 34;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 33;
            this.label2.Text = "当前期间：";
            // 
            // labelCurrentPeriod
            // 
            this.labelCurrentPeriod.AutoSize = true;
            this.labelCurrentPeriod.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelCurrentPeriod.Location = new System.Drawing.Point(68, 15);
            this.labelCurrentPeriod.Name = "labelCurrentPeriod";
            this.labelCurrentPeriod.Size = new System.Drawing.Size(54, 12);
            this.labelCurrentPeriod.TabIndex = 38;
            this.labelCurrentPeriod.Text = "0000-00";
            // 
            // numericUpDownStartPeriod
            // 
            this.numericUpDownStartPeriod.BackColor = System.Drawing.Color.White;
            this.numericUpDownStartPeriod.Location = new System.Drawing.Point(151, 32);
            this.numericUpDownStartPeriod.Name = "numericUpDownStartPeriod";
            this.numericUpDownStartPeriod.Size = new System.Drawing.Size(62, 21);
            this.numericUpDownStartPeriod.TabIndex = 39;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(133, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 40;
            this.label3.Text = "年";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(214, 36);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 41;
            this.label5.Text = "期";
            // 
            // buttonDeletePeriod
            // 
            this.buttonDeletePeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDeletePeriod.Location = new System.Drawing.Point(338, 30);
            this.buttonDeletePeriod.Name = "buttonDeletePeriod";
            this.buttonDeletePeriod.Size = new System.Drawing.Size(110, 24);
            this.buttonDeletePeriod.TabIndex = 42;
            this.buttonDeletePeriod.Text = "删除期间";
            this.buttonDeletePeriod.UseVisualStyleBackColor = true;
            this.buttonDeletePeriod.Click += new System.EventHandler(this.buttonDeletePeriod_Click);
            // 
            // PeriodOptionPanel
            // 
            this.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDeletePeriod);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numericUpDownStartPeriod);
            this.Controls.Add(this.labelCurrentPeriod);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numericUpDownStartYear);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonSetPeriod);
            this.Name = "PeriodOptionPanel";
            this.Size = new System.Drawing.Size(570, 454);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartPeriod)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public PeriodOptionPanel()
        {
            InitializeComponent();
        }

        ActiveRecordset _activeRecord = new ActiveRecordset("ds_period");        
        /// <summary>
        /// Holds the last loaded period rows. Each refresh replaces it, and the selection and
        /// delete handlers read it.
        /// </summary>
        DataTable dataTableYears = new DataTable();
        /// <summary>
        /// Holds the period settings read in LoadPanelContents; CurrentYear also decides whether
        /// deletion is allowed.
        /// </summary>
        Config config = new Config();
        System.ComponentModel.IContainer components = null;

        public override void LoadPanelContents()
        {
            config.StartYear = Get<int>("Period.StartYear",0);
            config.StartPeriod = Get<int>("Period.StartPeriod", 0);
            config.CurrentYear = Get<int>("Period.CurrentYear", 0);
            config.CurrentPeriod= Get<int>("Period.CurrentPeriod", 0);

            // The label shows year, dash and period with no padding, so year Y and period 3 read
            // "Y-3". Only when both are zero does it show the placeholder.
            labelCurrentPeriod.Text = (config.CurrentYear == 0 && config.CurrentPeriod == 0) ? "0000-00" : config.CurrentYear + "-" + config.CurrentPeriod;
            // The start period can be edited only while no current period is set, for example
            // while either value is 0.
            numericUpDownStartPeriod.Enabled = config.CurrentYear <= 0 || config.CurrentPeriod <= 0;

            RefreshListView();
        }

        private void RefreshListView()
        {
            RefreshListView(0);
        }

        private void RefreshListView(int selectYear)
        {
            // Every refresh reloads all period rows from the recordset.
            dataTableYears = _activeRecord.Find().Tables[0];

            listViewYear.Items.Clear();
            if (dataTableYears != null)
            {
                int year = 0;
                // This stays 0 when selectYear is 0 or is not found, so the first listed year gets
                // selected.
                int selectIndex = 0;
                foreach (DataRow row in dataTableYears.Rows)
                {
                    // A new list entry starts whenever the year differs from the previous row, so
                    // the rows must arrive grouped by year; rows with years 7, 7, 8 give two
                    // entries.
                    if (year != (int)row["year"])
                    {
                        year = (int)row["year"];
                        ListViewItem item = new ListViewItem(year.ToString());
                        item.Tag = year;
                        listViewYear.Items.Add(item);
                        if (selectYear == year)
                        {
                            selectIndex = listViewYear.Items.Count - 1;
                        }
                    }
                }

                if (listViewYear.Items.Count > 0)
                {
                    // The start year box cannot go below the first listed year.
                    numericUpDownStartYear.Minimum = decimal.Parse(listViewYear.Items[0].Tag.ToString());
                    numericUpDownStartPeriod.Value = config.StartPeriod > 0 ? config.StartPeriod : 0;

                    try
                    {
                        // Selecting an item raises listViewYear_SelectedIndexChanged, which fills
                        // the grid.
                        listViewYear.Items[selectIndex].Focused = true;
                        listViewYear.Items[selectIndex].Selected = true;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // With no years left, nothing can be deleted and the grid shows the empty
                    // table.
                    buttonDeletePeriod.Enabled = false;
                    dataGridViewPeriod.DataSource = dataTableYears;
                    numericUpDownStartYear.Minimum = 0;
                    numericUpDownStartYear.Value = 0;
                    numericUpDownStartPeriod.Value = 0;
                }
            }
        }

        public int SelectedYear
        {
            get
            {
                if (listViewYear.SelectedItems.Count > 0)
                {
                    // Tag holds the year as a boxed int, set in RefreshListView.
                    return (int)listViewYear.SelectedItems[0].Tag;
                }
                else
                    return 0;
            }
        }

        private void listViewYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewYear.SelectedItems.Count == 0) return;

            // The loop works on a copy, so the deletions below only hide rows from the grid and
            // never reach dataTableYears or the recordset. Deleted rows are left out of the grid's
            // default view.
            DataTable dt = dataTableYears.Copy();
            //默认只显示当前年度的会计期间
            foreach (DataRow dr in dt.Rows)
            {
                if ((int)dr["year"] != SelectedYear)
                {
                    dr.Delete();
                }
            }
            dataGridViewPeriod.DataSource = dt;

            // Deletion is allowed only for the last listed year, and only when that year lies
            // after the current year.
            buttonDeletePeriod.Enabled = SelectedYear > config.CurrentYear &&
                listViewYear.SelectedItems[0].Index == listViewYear.Items.Count - 1;
        }

        private void buttonDeletePeriod_Click(object sender, EventArgs e)
        {
            TransactionOptions transactionOptions = new TransactionOptions();
            transactionOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            // The deletes and the config resets below commit together. Complete is also reached
            // when the question is declined, in which case nothing has changed.
            using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                if (MessageService.AskQuestion(string.Format("是否删除当前选中会计年度{0}的期间记录？", int.Parse(listViewYear.Items[listViewYear.Items.Count-1].Tag.ToString()))))
                {

                    // Removes every period row of the last listed year; the enabling rule in the
                    // selection handler makes that year the selected one.
                    foreach (DataRow dr in dataTableYears.Rows)
                    {
                        if ((int)dr["year"] == int.Parse(listViewYear.Items[listViewYear.Items.Count-1].Tag.ToString()))
                        {
                            _activeRecord.Delete(dr);
                        }
                    }
                    _activeRecord.Save();
                    RefreshListView();

                    #region 清除年度和期间设置
                    // Once no year is left, the start year and start period settings go back to 0.
                    // Each of these needs an existing config row, because Rows[0] is read
                    // directly.
                    if (listViewYear.Items.Count == 0)
                    {
                        ActiveRecordset activeRecord = new ActiveRecordset("config");
                        DataTable dtConfig = activeRecord.Find(string.Format("name='{0}'", "Period.StartYear")).Tables[0];
                        dtConfig.Rows[0]["val"] = 0;
                        activeRecord.Save();
                        
                        DataTable dtConfig1 = activeRecord.Find(string.Format("name='{0}'", "Period.StartPeriod")).Tables[0];
                        dtConfig1.Rows[0]["val"] = 0;
                        activeRecord.Save();
                    }
                    #endregion
                }
                transactionScope.Complete();
            }
        }

        private void buttonSetPeriod_Click(object sender, EventArgs e)
        {
            // Passes the year after the last listed one, or 0 when the list is empty; if 8 is
            // listed last, 9 is passed.
            int minYear = listViewYear.Items.Count == 0 ? 0 : int.Parse(listViewYear.Items[listViewYear.Items.Count - 1].Tag.ToString()) + 1;
            SetPeriodForm setPeriodForm = new SetPeriodForm(minYear);
            if (setPeriodForm.ShowDialog() == DialogResult.OK)
            {
                // Refreshes the list and reselects the year the dialog reports.
                RefreshListView(setPeriodForm.Year);              

            }
        }

        public override bool StorePanelContents()
        {
            // The decimal Value is cast to int.
            Set("Period.StartYear", (int)numericUpDownStartYear.Value);
            // As the box shows it: Mono's box leaves a first one-key edit out of Value, as its EndInit
            // leaves ChangingText on.
            int startPeriod;
            Set("Period.StartPeriod", int.TryParse(numericUpDownStartPeriod.Text, out startPeriod) ? startPeriod : (int)numericUpDownStartPeriod.Value);
            return true;
        }


    }
}
