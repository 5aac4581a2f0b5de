/*
 * Lets the user pick one or more categories of a chosen kind of basic data in a dialog. The
 * constructor maps the BaseDataType to a class ID and display name, runs a stored procedure for
 * that ID and builds the tree recursively from rows linked by FParentID, under a root node whose
 * Tag is 0. Double-clicking a node or pressing the select button copies it into the list view,
 * keyed by its FID so that duplicates are refused. The clear button removes the highlighted list
 * items. OK joins the list's keys and texts into comma-separated strings, exposes them through
 * CatalogIDList and CatalogNames, and sets DialogResult.OK; until then those properties hold an
 * empty builder and an empty string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
	public class SelectBasicDataCatalogForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView tvCatalog;
		private System.Windows.Forms.ListView lvSeletedCatalog;
		private System.Windows.Forms.Button btnSelete;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Stays empty until OK succeeds, when it is replaced by the builder of comma-separated
		/// category IDs.
		/// </summary>
		private StringBuilder _lstCatalogIDs = new StringBuilder();
		private string _strCatalogNames = string.Empty;
		private string _strBasicDataName;
		private int _iBasicDataClassID;

		/// <summary>
		/// Maps an image's hash code to that image's position in imageList1, so repeated requests
		/// for the same image object reuse one list entry.
		/// </summary>
		private System.Collections.Hashtable imageIndex = new System.Collections.Hashtable();

		public SelectBasicDataCatalogForm(BaseDataType baseDataType)
		{
			InitializeComponent();
			//设置窗体标题栏图片
			this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
			// Must run before the title and the SQL are built, since both read the fields it sets;
			// a type with no case leaves the name null and the class ID 0.
			GetBasicDataNameAndClassID(baseDataType);
			this.Text = "请选择" + _strBasicDataName + "类别";
			try
			{
				using (new WaitCursor())
				{
					string strSQL = "EXEC p_BaseDataOnlyCategoryTree " + _iBasicDataClassID;
					DataSet ds = ActiveRecordset.ExecuteDataSet(strSQL);
					DataTable objCatalogTable = ds.Tables[ 0 ];
					DataView objResourceView = new DataView(objCatalogTable);
					tvCatalog.Nodes.Clear();
					tvCatalog.SelectedImageIndex = this.GetImageIndexFromImageList( ResourceService.GetBitmap( "Icons.16x16.Open" ) );
					tvCatalog.ImageIndex = this.GetImageIndexFromImageList( ResourceService.GetBitmap( "Icons.16x16.Closed" ) );

					// The root stands for the whole kind, e.g. "所有物料" for Item.
					string currentNodeMenu = "所有" + _strBasicDataName;
					TreeNode allNode = new TreeNode();
					allNode.Text = currentNodeMenu;
					allNode.Name = "";
					// The int 0 becomes "0" when compared by the select handlers, which is how the
					// root is told apart from real categories; AddTree also starts from parent 0,
					// so top-level rows carry FParentID 0.
					allNode.Tag = 0;

					tvCatalog.Nodes.Add( allNode );

					this.AddTree( objResourceView, 0 , allNode );
					tvCatalog.Nodes[ 0 ].Expand();
				}
			}
			catch( Exception ex )
			{
				// A failure is only logged, and the dialog still opens with whatever part of the
				// tree was built.
				LoggingService.Error( ex );
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tvCatalog = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lvSeletedCatalog = new System.Windows.Forms.ListView();
			this.btnSelete = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// tvCatalog
			// 
			this.tvCatalog.ImageIndex = 0;
			this.tvCatalog.ImageList = this.imageList1;
			this.tvCatalog.Location = new System.Drawing.Point(13, 14);
			this.tvCatalog.Name = "tvCatalog";
			this.tvCatalog.SelectedImageIndex = 0;
			this.tvCatalog.Size = new System.Drawing.Size(226, 366);
			this.tvCatalog.TabIndex = 0;
			this.tvCatalog.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvCatalog_NodeMouseDoubleClick);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lvSeletedCatalog
			// 
			this.lvSeletedCatalog.Location = new System.Drawing.Point(360, 14);
			this.lvSeletedCatalog.Name = "lvSeletedCatalog";
			this.lvSeletedCatalog.Size = new System.Drawing.Size(226, 366);
			this.lvSeletedCatalog.TabIndex = 1;
			this.lvSeletedCatalog.UseCompatibleStateImageBehavior = false;
			this.lvSeletedCatalog.View = System.Windows.Forms.View.List;
			// 
			// btnSelete
			// 
			this.btnSelete.Location = new System.Drawing.Point(251, 20);
			this.btnSelete.Name = "btnSelete";
			this.btnSelete.Size = new System.Drawing.Size(96, 30);
			this.btnSelete.TabIndex = 2;
			this.btnSelete.Text = "选 择(&S)";
			this.btnSelete.UseVisualStyleBackColor = true;
			this.btnSelete.Click += new System.EventHandler(this.btnSelete_Click);
			// 
			// btnClear
			// 
			this.btnClear.Location = new System.Drawing.Point(251, 56);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(96, 30);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "清 除(&D)";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(371, 388);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 30);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "确 定(&O)";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(483, 388);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 30);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "取 消(&C)";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// imageList2
			// 
			this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SelectBasicDataCatalogForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(599, 430);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnSelete);
			this.Controls.Add(this.lvSeletedCatalog);
			this.Controls.Add(this.tvCatalog);
			this.MaximizeBox = false;
			this.Name = "SelectBasicDataCatalogForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "选择物料类别";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 根据基础资料类型标志得到基础资料类别名称和基础资料类别的FClassTypeID
		/// 用于浏览界面打开基础资料类别时使用
		/// </summary>
		private void GetBasicDataNameAndClassID( BaseDataType baseDataType )
		{
			// Example: Item sets class ID 4 and name "物料", giving the title "请选择物料类别" and the
			// statement "EXEC p_BaseDataOnlyCategoryTree 4".
			switch( baseDataType )
			{
				case BaseDataType.BankAccount:
					_iBasicDataClassID = 2024;
					_strBasicDataName = "银行账号";
					break;
				case BaseDataType.Currency:
					_iBasicDataClassID = 2025;
					_strBasicDataName = "币别";
					break;
				case BaseDataType.Department:
					_iBasicDataClassID = 2;
					_strBasicDataName = "部门";
					break;
				case BaseDataType.Employee:
					_iBasicDataClassID = 3;
					_strBasicDataName = "职员";
					break;
				case BaseDataType.Item:
					_iBasicDataClassID = 4;
					_strBasicDataName = "物料";
					break;
				case BaseDataType.MeasureUnit:
					_iBasicDataClassID = 7;
					_strBasicDataName = "计量单位";
					break;
				case BaseDataType.Organization:
					_iBasicDataClassID = 1;
					_strBasicDataName = "客户";
					break;
				case BaseDataType.SonCompany:
					_iBasicDataClassID = 10;
					_strBasicDataName = "分支机构";
					break;
				case BaseDataType.Stock:
					_iBasicDataClassID = 5;
					_strBasicDataName = "仓库";
					break;
				case BaseDataType.StockPlace:
					_iBasicDataClassID = 11;
					_strBasicDataName = "仓位";
					break;
				case BaseDataType.Supplier:
					_iBasicDataClassID = 8;
					_strBasicDataName = "供应商";
					break;
			}
		}
		#region 加载树型菜单
		/// <summary>
		/// 根据图片得到图片在ImageList集合中的位置
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public int GetImageIndexFromImageList( Image image )
		{
			// Without an image list, every caller gets index 0.
			if( imageList1 == null )
				return 0;

			int imageHashCode = image.GetHashCode();

			// The first new image gets index 0 and the next gets index 1, because each index is
			// the count after the add, minus one.
			if( imageIndex[ imageHashCode ] == null )
			{
				imageList1.Images.Add( image );
				imageIndex[ imageHashCode ] = imageList1.Images.Count - 1;
			}

			return ( int )( imageIndex[ imageHashCode ] );
		}

		/// <summary>
		/// 加载树型菜单
		/// </summary>
		/// <param name="dvTree"></param>
		/// <param name="ParentID"></param>
		/// <param name="pNode"></param>
		public void AddTree( DataView dvTree, int ParentID, TreeNode pNode )
		{
			//查询根节点下的所有子节点
			DataRow[] arrDRCatalog = dvTree.Table.Select( "FParentID = " + ParentID );

			// Builds depth-first: each child row becomes a node, and its FID is then used as the
			// parent for the next level down.
			foreach( DataRow drCatalog in arrDRCatalog )
			{
				TreeNode catalogNode = new TreeNode();
				catalogNode.Text = drCatalog[ "FNumber" ].ToString() + "(" + drCatalog[ "FName" ].ToString() + ")";
				catalogNode.Name = drCatalog[ "FNumber" ].ToString();
				// FID is stored as a string, and it later becomes the list view item key and the
				// ID written to CatalogIDList.
				catalogNode.Tag = drCatalog[ "FID" ].ToString();
				catalogNode.ToolTipText = drCatalog[ "FName" ].ToString();

				// Rows with FDetail 1 get the leaf icon and all other rows get the closed-folder
				// icon, while a selected node shows the tree-wide open icon.
				if( Convert.ToInt32( drCatalog[ "FDetail" ] ) == 1 )    //如果为叶子节点所在末端的菜单则变成另一个显示小标志目录
				{
					//显示小标志目录
					catalogNode.ImageIndex = this.GetImageIndexFromImageList( ResourceService.GetBitmap( "Icons.16x16.Leaf" ) );
				}
				else
				{
					//显示大标志目录
					catalogNode.ImageIndex = this.GetImageIndexFromImageList( ResourceService.GetBitmap( "Icons.16x16.Closed" ) );
				}

				pNode.Nodes.Add( catalogNode );

				//递归查询
				this.AddTree( dvTree, Int32.Parse( drCatalog[ "FID" ].ToString() ), catalogNode );
			}
		}
		#endregion


		private void tvCatalog_NodeMouseDoubleClick( object sender, TreeNodeMouseClickEventArgs e )
		{
			if(e.Node.Tag == null)
			{
				return;
			}

			string strCatalogText = e.Node.Text;
			string strCatalogID = e.Node.Tag.ToString();
			string strCatalogName = e.Node.Name;

			// A double-click on the root is ignored silently, whereas the select button shows a
			// message for it.
			if( !tvCatalog.Nodes[ 0 ].Tag.ToString().Equals( e.Node.Tag.ToString() ) )
			{
				// The key is the category ID, so the same category cannot be added twice even
				// though its text is shown only for display.
				if( !lvSeletedCatalog.Items.ContainsKey( strCatalogID ) )
				{
					int imageIndex = this.GetImageIndexFromImageList( ResourceService.GetBitmap( "Icons.16x16.Closed" ) );
					lvSeletedCatalog.Items.Add( strCatalogID, strCatalogText, imageIndex );

				}
				else
				{
					MessageBox.Show( "该类别已经添加，不能重复添加！" );
				}
			}
		}

		private void btnSelete_Click( object sender, System.EventArgs e )
		{
			string strCatalogText = tvCatalog.SelectedNode.Text;
			string strCatalogID = tvCatalog.SelectedNode.Tag.ToString();
			if( !tvCatalog.Nodes[ 0 ].Tag.ToString( ).Equals( strCatalogID ) )
			{
				if( !lvSeletedCatalog.Items.ContainsKey( strCatalogID ) )
				{
					int imageIndex = this.GetImageIndexFromImageList( ResourceService.GetBitmap( "Icons.16x16.Closed" ) );
					lvSeletedCatalog.Items.Add( strCatalogID, strCatalogText, imageIndex );
				}
				else
				{
					MessageBox.Show( "该类别已经添加，不能重复添加！" );
				}
			}
			else
			{
				MessageBox.Show( "请选择某个具体的类别！" );
			}
		}

		private void btnClear_Click( object sender, System.EventArgs e )
		{
			// Only the highlighted items are removed; the rest of the selection stays.
			foreach( ListViewItem item in  lvSeletedCatalog.SelectedItems)
			{
				item.Remove();
			}
		}

		private void btnCancel_Click( object sender, System.EventArgs e )
		{
			// The button's DialogResult is also Cancel, so a modal caller sees Cancel.
			this.Close();
		}

		private void btnOK_Click( object sender, System.EventArgs e )
		{
			StringBuilder CatalogIDList = new StringBuilder();
			StringBuilder CatalogNames = new StringBuilder();
			if( lvSeletedCatalog.Items.Count > 0 )
			{
				foreach( ListViewItem item in lvSeletedCatalog.Items )
				{
					// The first item is appended without a comma. Example: keys "12","15" with
					// texts "01(A)","02(B)" give "12,15" and "01(A),02(B)".
					if (string.IsNullOrEmpty(CatalogNames.ToString()))
					{
						CatalogNames.Append(item.Text);
						CatalogIDList.Append(item.Name);
					}
					else
					{
						CatalogNames.Append("," + item.Text);
						CatalogIDList.Append("," + item.Name);
					}
				}

				_lstCatalogIDs = CatalogIDList;
				_strCatalogNames = CatalogNames.ToString();
				// Setting DialogResult on a dialog shown modally closes it.
				this.DialogResult = DialogResult.OK;


			}
			else
			{
				// With an empty list, earlier results stay as they were and the dialog stays open.
				MessageBox.Show( "请先选择类别！" );
			}
		}

		/// <summary>
		/// 用户选择的类别的ID列表
		/// 用于逗号分隔，列表格式
		/// </summary>
		public StringBuilder CatalogIDList
		{
			get
			{
				// Returns the builder object itself, not a copy of its text.
				return this._lstCatalogIDs;
			}
		}

		/// <summary>
		/// 用于显示类别的名称列表，逗号分隔，列表格式
		/// </summary>
		public string CatalogNames
		{
			get
			{
				return this._strCatalogNames;
			}
		}
	}
}
