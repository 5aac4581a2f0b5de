// Stand-in for the outside DevExpress libraries (not the libraries themselves), written from this project's callers.
// The tree list: a TreeView over the rows of its DataSource, nested by KeyFieldName/ParentFieldName.
// A node reads and writes its row's cells; its state image comes from GetStateImage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns {
	public class TreeListColumn {
		public string Caption { get; set; }
		public string FieldName { get; set; }
		public string Name { get; set; }
		public int VisibleIndex { get; set; } = -1;
		public int Width { get; set; } = 75;
	}
}
namespace DevExpress.XtraTreeList.Nodes {
	public class TreeListNode {
		internal readonly TreeList Owner;
		internal readonly DataRow Row;
		internal readonly TreeNode View = new();
		internal TreeListNode(TreeList owner, DataRow row) { Owner = owner; Row = row; View.Tag = this; }
		public TreeListNode ParentNode { get; internal set; }
		public List<TreeListNode> Nodes { get; } = new();
		public object Tag { get; set; }
		static string Field(object column) => column is TreeListColumn c ? c.FieldName : column?.ToString();
		public object GetValue(object column) => Row[Field(column)];
		public void SetValue(object column, object value) { Row[Field(column)] = value ?? DBNull.Value; Owner.Show(this); }
	}
}
namespace DevExpress.XtraTreeList {
	public enum HitInfoType { None, StateImage }
	public class TreeListHitInfo {
		internal TreeListHitInfo(HitInfoType type, TreeListNode node) { HitInfoType = type; Node = node; }
		public HitInfoType HitInfoType { get; }
		public TreeListNode Node { get; }
	}
	public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
	public class GetStateImageEventArgs : EventArgs {
		internal GetStateImageEventArgs(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; }
		public int NodeImageIndex { get; set; } = -1;
	}
	/// <summary>
	/// Editable, the menu options and the line and indicator options are only stored here, since
	/// this TreeView-based stub has no cell editor, column menu, grid lines or indicator, which
	/// DevExpress's TreeList shows or hides by these settings.
	/// </summary>
	public class TreeListOptionsBehavior { public bool Editable { get; set; } = true; }
	public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; }
	public class TreeListOptionsView { public bool ShowHorzLines { get; set; } = true; public bool ShowIndicator { get; set; } = true; public bool ShowVertLines { get; set; } = true; }

	public class TreeList : TreeView, ISupportInitialize {
		object dataSource;
		public List<TreeListColumn> Columns { get; } = new();
		public string KeyFieldName { get; set; } = "";
		public string ParentFieldName { get; set; } = "";
		public TreeListOptionsBehavior OptionsBehavior { get; } = new();
		public TreeListOptionsMenu OptionsMenu { get; } = new();
		public TreeListOptionsView OptionsView { get; } = new();
		public event GetStateImageEventHandler GetStateImage;
		public void BeginInit() { }
		public void EndInit() { }
		public TreeListNode FocusedNode => SelectedNode?.Tag as TreeListNode;

		// Rows whose parent key names no row are roots.
		public object DataSource {
			get => dataSource;
			// Nodes are built only here, from the key, parent and column settings made beforehand,
			// and later row changes show only through SetValue; DevExpress's TreeList follows
			// changes to the bound list.
			set {
				dataSource = value;
				var rows = ((ListBindingHelper.GetList(value) as IList)?.Cast<object>() ?? new object[0]).Select(r => r as DataRow ?? (r as DataRowView)?.Row).Where(r => r != null).ToList();
				var nodes = rows.Select(r => new TreeListNode(this, r)).ToList();
				var byKey = new Dictionary<object, TreeListNode>();
				foreach (var n in nodes) if (Cell(n, KeyFieldName) is object k) byKey[k] = n;
				BeginUpdate();
				Nodes.Clear();
				foreach (var n in nodes) {
					TreeListNode parent = null;
					if (Cell(n, ParentFieldName) is object p) byKey.TryGetValue(p, out parent);
					if (parent != null && parent != n) { n.ParentNode = parent; parent.Nodes.Add(n); parent.View.Nodes.Add(n.View); } else Nodes.Add(n.View);
					Show(n);
				}
				EndUpdate();
			}
		}
		static object Cell(TreeListNode n, string field) => n.Row.Table.Columns.Contains(field) ? n.Row[field] : null;
		// A node's text is its visible cells in column order.
		internal void Show(TreeListNode node) {
			node.View.Text = string.Join("    ", Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).Select(c => Convert.ToString(Cell(node, c.FieldName))));
			var e = new GetStateImageEventArgs(node);
			GetStateImage?.Invoke(this, e);
			node.View.StateImageIndex = e.NodeImageIndex;
		}
		/// <summary>
		/// Only the state image is told apart here and everything else is None, while DevExpress's
		/// hit info also names cells, columns and expand buttons.
		/// </summary>
		public TreeListHitInfo CalcHitInfo(Point pt) {
			var hit = HitTest(pt);
			var node = hit.Node?.Tag as TreeListNode;
			bool state = hit.Location == TreeViewHitTestLocations.StateImage || (node != null && StateImageList != null && pt.X < hit.Node.Bounds.Left && pt.X >= hit.Node.Bounds.Left - StateImageList.ImageSize.Width - (ImageList?.ImageSize.Width ?? 0));
			return new TreeListHitInfo(state ? HitInfoType.StateImage : HitInfoType.None, node);
		}
	}
}
