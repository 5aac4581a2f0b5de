namespace Framework.Filter.Generic
{
    partial class DefaultFilterPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.gridWhere = new DevExpress.XtraGrid.GridControl();
            this.gridViewWhere = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEditColumn = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridColumnOperate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEditOperate = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridColumnValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnReleation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemRadioGroupReleation = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.tabPageOrderBy = new System.Windows.Forms.TabPage();
            this.gridOrder = new DevExpress.XtraGrid.GridControl();
            this.gridViewOrder = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDec = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemRadioGroupDec = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.tabControl.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridWhere)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewWhere)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEditColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEditOperate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroupReleation)).BeginInit();
            this.tabPageOrderBy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroupDec)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageFilter);
            this.tabControl.Controls.Add(this.tabPageOrderBy);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(489, 311);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageFilter
            // 
            this.tabPageFilter.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.tabPageFilter.Controls.Add(this.gridWhere);
            this.tabPageFilter.Location = new System.Drawing.Point(4, 21);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFilter.Size = new System.Drawing.Size(481, 286);
            this.tabPageFilter.TabIndex = 0;
            this.tabPageFilter.Text = "过滤";
            // 
            // gridWhere
            // 
            this.gridWhere.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridWhere.EmbeddedNavigator.Name = "";
            this.gridWhere.Location = new System.Drawing.Point(3, 3);
            this.gridWhere.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.gridWhere.MainView = this.gridViewWhere;
            this.gridWhere.Name = "gridWhere";
            this.gridWhere.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemRadioGroupReleation,
            this.repositoryItemLookUpEditColumn,
            this.repositoryItemLookUpEditOperate});
            this.gridWhere.Size = new System.Drawing.Size(475, 280);
            this.gridWhere.TabIndex = 0;
            this.gridWhere.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewWhere});
            // 
            // gridViewWhere
            // 
            this.gridViewWhere.Appearance.ColumnFilterButton.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.ColumnFilterButton.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.ColumnFilterButton.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.ColumnFilterButton.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.ColumnFilterButton.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.ColumnFilterButton.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.ColumnFilterButtonActive.BackColor = System.Drawing.Color.FromArgb(221, 231, 234);
            this.gridViewWhere.Appearance.ColumnFilterButtonActive.BorderColor = System.Drawing.Color.FromArgb(221, 231, 234);
            this.gridViewWhere.Appearance.ColumnFilterButtonActive.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.ColumnFilterButtonActive.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.ColumnFilterButtonActive.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.ColumnFilterButtonActive.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.Empty.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.Empty.BackColor2 = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.Empty.BorderColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.Empty.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.Empty.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.EvenRow.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.EvenRow.BorderColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.EvenRow.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.EvenRow.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.FilterCloseButton.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.FilterCloseButton.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.FilterCloseButton.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.FilterCloseButton.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.FilterCloseButton.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.FilterCloseButton.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.FilterPanel.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewWhere.Appearance.FilterPanel.BackColor2 = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.FilterPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.FilterPanel.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.FilterPanel.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.FixedLine.BackColor = System.Drawing.Color.FromArgb(122, 114, 113);
            this.gridViewWhere.Appearance.FixedLine.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(214, 224, 245);
            this.gridViewWhere.Appearance.FocusedRow.BorderColor = System.Drawing.Color.FromArgb(214, 224, 245);
            this.gridViewWhere.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.FocusedRow.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewWhere.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewWhere.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.FooterPanel.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.FooterPanel.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.FooterPanel.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.GroupButton.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.GroupButton.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.GroupFooter.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.GroupFooter.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.GroupFooter.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.GroupPanel.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.GroupPanel.BackColor2 = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.GroupPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.GroupPanel.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.GroupPanel.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.GroupRow.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.GroupRow.BorderColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.GroupRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.GroupRow.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.GroupRow.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.GroupRow.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.HeaderPanel.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewWhere.Appearance.HeaderPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.HeaderPanel.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.HeaderPanel.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.HeaderPanel.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.gridViewWhere.Appearance.HideSelectionRow.BorderColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.gridViewWhere.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.HideSelectionRow.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewWhere.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.OddRow.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.OddRow.BorderColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.OddRow.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.OddRow.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.Preview.BackColor = System.Drawing.Color.FromArgb(251, 252, 247);
            this.gridViewWhere.Appearance.Preview.Font = new System.Drawing.Font("Verdana", 7.5F);
            this.gridViewWhere.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(148, 148, 148);
            this.gridViewWhere.Appearance.Preview.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.Preview.Options.UseFont = true;
            this.gridViewWhere.Appearance.Preview.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.Row.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.Row.BorderColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.Row.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.Row.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.Row.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.RowSeparator.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.RowSeparator.BackColor2 = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.RowSeparator.BorderColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.RowSeparator.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.RowSeparator.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(182, 189, 210);
            this.gridViewWhere.Appearance.SelectedRow.BorderColor = System.Drawing.Color.FromArgb(182, 189, 210);
            this.gridViewWhere.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewWhere.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.SelectedRow.Options.UseBorderColor = true;
            this.gridViewWhere.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridViewWhere.Appearance.TopNewRow.BackColor = System.Drawing.Color.White;
            this.gridViewWhere.Appearance.TopNewRow.Options.UseBackColor = true;
            this.gridViewWhere.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewWhere.Appearance.VertLine.Options.UseBackColor = true;
            this.gridViewWhere.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewWhere.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnColumn,
            this.gridColumnOperate,
            this.gridColumnValue,
            this.gridColumnReleation});
            this.gridViewWhere.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
            this.gridViewWhere.GridControl = this.gridWhere;
            this.gridViewWhere.Name = "gridViewWhere";
            this.gridViewWhere.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewWhere.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewWhere.OptionsView.ShowGroupPanel = false;
            this.gridViewWhere.PaintStyleName = "Web";
            this.gridViewWhere.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView_CustomRowCellEdit);
            this.gridViewWhere.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.gridViewWhere_ShowGridMenu);
            // 
            // gridColumnColumn
            // 
            this.gridColumnColumn.Caption = "字段";
            this.gridColumnColumn.ColumnEdit = this.repositoryItemLookUpEditColumn;
            this.gridColumnColumn.Name = "gridColumnColumn";
            this.gridColumnColumn.Visible = true;
            this.gridColumnColumn.VisibleIndex = 0;
            this.gridColumnColumn.Width = 134;
            // 
            // repositoryItemLookUpEditColumn
            // 
            this.repositoryItemLookUpEditColumn.AutoHeight = false;
            this.repositoryItemLookUpEditColumn.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEditColumn.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Caption", "Caption", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Number", "Number", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None)});
            this.repositoryItemLookUpEditColumn.DisplayMember = "Caption";
            this.repositoryItemLookUpEditColumn.Name = "repositoryItemLookUpEditColumn";
            this.repositoryItemLookUpEditColumn.NullText = "";
            this.repositoryItemLookUpEditColumn.PopupWidth = 100;
            this.repositoryItemLookUpEditColumn.ShowFooter = false;
            this.repositoryItemLookUpEditColumn.ShowHeader = false;
            this.repositoryItemLookUpEditColumn.Tag = "";
            this.repositoryItemLookUpEditColumn.ValueMember = "Number";
            // 
            // gridColumnOperate
            // 
            this.gridColumnOperate.Caption = "条件";
            this.gridColumnOperate.ColumnEdit = this.repositoryItemLookUpEditOperate;
            this.gridColumnOperate.Name = "gridColumnOperate";
            this.gridColumnOperate.Visible = true;
            this.gridColumnOperate.VisibleIndex = 1;
            this.gridColumnOperate.Width = 64;
            // 
            // repositoryItemLookUpEditOperate
            // 
            this.repositoryItemLookUpEditOperate.AutoHeight = false;
            this.repositoryItemLookUpEditOperate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEditOperate.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Caption", "Caption", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Number", "Number", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None)});
            this.repositoryItemLookUpEditOperate.DisplayMember = "Caption";
            this.repositoryItemLookUpEditOperate.Name = "repositoryItemLookUpEditOperate";
            this.repositoryItemLookUpEditOperate.NullText = "";
            this.repositoryItemLookUpEditOperate.PopupWidth = 100;
            this.repositoryItemLookUpEditOperate.ShowFooter = false;
            this.repositoryItemLookUpEditOperate.ShowHeader = false;
            this.repositoryItemLookUpEditOperate.Tag = "";
            this.repositoryItemLookUpEditOperate.ValueMember = "Number";
            // 
            // gridColumnValue
            // 
            this.gridColumnValue.Caption = "值";
            this.gridColumnValue.Name = "gridColumnValue";
            this.gridColumnValue.Visible = true;
            this.gridColumnValue.VisibleIndex = 2;
            this.gridColumnValue.Width = 161;
            // 
            // gridColumnReleation
            // 
            this.gridColumnReleation.Caption = "关系";
            this.gridColumnReleation.ColumnEdit = this.repositoryItemRadioGroupReleation;
            this.gridColumnReleation.Name = "gridColumnReleation";
            this.gridColumnReleation.Visible = true;
            this.gridColumnReleation.VisibleIndex = 3;
            this.gridColumnReleation.Width = 103;
            // 
            // repositoryItemRadioGroupReleation
            // 
            this.repositoryItemRadioGroupReleation.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("OR", "或者"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("AND", "并且")});
            this.repositoryItemRadioGroupReleation.Name = "repositoryItemRadioGroupReleation";
            // 
            // tabPageOrderBy
            // 
            this.tabPageOrderBy.Controls.Add(this.gridOrder);
            this.tabPageOrderBy.Location = new System.Drawing.Point(4, 21);
            this.tabPageOrderBy.Name = "tabPageOrderBy";
            this.tabPageOrderBy.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOrderBy.Size = new System.Drawing.Size(481, 413);
            this.tabPageOrderBy.TabIndex = 1;
            this.tabPageOrderBy.Text = "排序";
            this.tabPageOrderBy.UseVisualStyleBackColor = true;
            // 
            // gridOrder
            // 
            this.gridOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridOrder.EmbeddedNavigator.Name = "";
            this.gridOrder.Location = new System.Drawing.Point(3, 3);
            this.gridOrder.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.gridOrder.MainView = this.gridViewOrder;
            this.gridOrder.Name = "gridOrder";
            this.gridOrder.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemRadioGroupDec});
            this.gridOrder.Size = new System.Drawing.Size(475, 407);
            this.gridOrder.TabIndex = 6;
            this.gridOrder.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewOrder});
            // 
            // gridViewOrder
            // 
            this.gridViewOrder.Appearance.ColumnFilterButton.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.ColumnFilterButton.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.ColumnFilterButton.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.ColumnFilterButton.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.ColumnFilterButton.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.ColumnFilterButton.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.ColumnFilterButtonActive.BackColor = System.Drawing.Color.FromArgb(221, 231, 234);
            this.gridViewOrder.Appearance.ColumnFilterButtonActive.BorderColor = System.Drawing.Color.FromArgb(221, 231, 234);
            this.gridViewOrder.Appearance.ColumnFilterButtonActive.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.ColumnFilterButtonActive.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.ColumnFilterButtonActive.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.ColumnFilterButtonActive.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.Empty.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.Empty.BackColor2 = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.Empty.BorderColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.Empty.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.Empty.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.EvenRow.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.EvenRow.BorderColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.EvenRow.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.EvenRow.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.FilterCloseButton.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.FilterCloseButton.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.FilterCloseButton.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.FilterCloseButton.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.FilterCloseButton.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.FilterCloseButton.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.FilterPanel.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewOrder.Appearance.FilterPanel.BackColor2 = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.FilterPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.FilterPanel.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.FilterPanel.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.FixedLine.BackColor = System.Drawing.Color.FromArgb(122, 114, 113);
            this.gridViewOrder.Appearance.FixedLine.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(214, 224, 245);
            this.gridViewOrder.Appearance.FocusedRow.BorderColor = System.Drawing.Color.FromArgb(214, 224, 245);
            this.gridViewOrder.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.FocusedRow.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewOrder.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewOrder.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.FooterPanel.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.FooterPanel.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.FooterPanel.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.GroupButton.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.GroupButton.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.GroupFooter.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.GroupFooter.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.GroupFooter.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.GroupPanel.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.GroupPanel.BackColor2 = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.GroupPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.GroupPanel.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.GroupPanel.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.GroupRow.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.GroupRow.BorderColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.GroupRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.GroupRow.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.GroupRow.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.GroupRow.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.HeaderPanel.BorderColor = System.Drawing.Color.FromArgb(232, 238, 247);
            this.gridViewOrder.Appearance.HeaderPanel.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.HeaderPanel.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.HeaderPanel.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.HeaderPanel.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.gridViewOrder.Appearance.HideSelectionRow.BorderColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.gridViewOrder.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.HideSelectionRow.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewOrder.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.OddRow.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.OddRow.BorderColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.OddRow.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.OddRow.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.Preview.BackColor = System.Drawing.Color.FromArgb(251, 252, 247);
            this.gridViewOrder.Appearance.Preview.Font = new System.Drawing.Font("Verdana", 7.5F);
            this.gridViewOrder.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(148, 148, 148);
            this.gridViewOrder.Appearance.Preview.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.Preview.Options.UseFont = true;
            this.gridViewOrder.Appearance.Preview.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.Row.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.Row.BorderColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.Row.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.Row.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.Row.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.RowSeparator.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.RowSeparator.BackColor2 = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.RowSeparator.BorderColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.RowSeparator.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.RowSeparator.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(182, 189, 210);
            this.gridViewOrder.Appearance.SelectedRow.BorderColor = System.Drawing.Color.FromArgb(182, 189, 210);
            this.gridViewOrder.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridViewOrder.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.SelectedRow.Options.UseBorderColor = true;
            this.gridViewOrder.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridViewOrder.Appearance.TopNewRow.BackColor = System.Drawing.Color.White;
            this.gridViewOrder.Appearance.TopNewRow.Options.UseBackColor = true;
            this.gridViewOrder.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.gridViewOrder.Appearance.VertLine.Options.UseBackColor = true;
            this.gridViewOrder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewOrder.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnField,
            this.gridColumnDec});
            this.gridViewOrder.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition2});
            this.gridViewOrder.GridControl = this.gridOrder;
            this.gridViewOrder.Name = "gridViewOrder";
            this.gridViewOrder.OptionsView.ColumnAutoWidth = false;
            this.gridViewOrder.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewOrder.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewOrder.OptionsView.ShowGroupPanel = false;
            this.gridViewOrder.PaintStyleName = "Web";
            this.gridViewOrder.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridViewOrder_InvalidRowException);
            this.gridViewOrder.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.gridViewWhere_ShowGridMenu);
            // 
            // gridColumnField
            // 
            this.gridColumnField.Caption = "字段";
            this.gridColumnField.Name = "gridColumnField";
            this.gridColumnField.Visible = true;
            this.gridColumnField.VisibleIndex = 0;
            this.gridColumnField.Width = 173;
            // 
            // gridColumnDec
            // 
            this.gridColumnDec.Caption = "排序";
            this.gridColumnDec.ColumnEdit = this.repositoryItemRadioGroupDec;
            this.gridColumnDec.Name = "gridColumnDec";
            this.gridColumnDec.Visible = true;
            this.gridColumnDec.VisibleIndex = 1;
            this.gridColumnDec.Width = 109;
            // 
            // repositoryItemRadioGroupDec
            // 
            this.repositoryItemRadioGroupDec.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("ASC", "升序"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("DESC", "降序")});
            this.repositoryItemRadioGroupDec.Name = "repositoryItemRadioGroupDec";
            // 
            // DefaultFilterPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "DefaultFilterPanel";
            this.Size = new System.Drawing.Size(489, 311);
            this.tabControl.ResumeLayout(false);
            this.tabPageFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridWhere)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewWhere)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEditColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEditOperate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroupReleation)).EndInit();
            this.tabPageOrderBy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridOrder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOrder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroupDec)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageFilter;
        private DevExpress.XtraGrid.GridControl gridWhere;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewWhere;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColumn;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOperate;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnValue;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnReleation;
        private System.Windows.Forms.TabPage tabPageOrderBy;
        private DevExpress.XtraGrid.GridControl gridOrder;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewOrder;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnField;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDec;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroupDec;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroupReleation;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEditColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEditOperate;
    }
}
