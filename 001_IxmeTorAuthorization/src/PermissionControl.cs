/*
 * Shows a tree of permission rows as three-state checkboxes and converts those states to and from
 * a packed bit array. Setting Data unpacks the bytes into _data and calls RefreshData. RefreshData
 * fills the cached table's check column from the bits, marks partly granted parents Indeterminate
 * and binds the table to treeList. Pressing Space on the focused node, or left-clicking a state
 * image, calls SetCheckedNode, which flips that node and pushes the new state down to every
 * descendant and up through each ancestor. Reading Data packs the check column back into bytes,
 * one bit per row at index id - 1.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Framework.Kernel;
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace IxmeTor.Authorization
{
    internal partial class PermissionControl : UserControl
    {
        /// <summary>
        /// Bit capacity of the permission set: row ids 1 to 16000 map to bits 0 to 15999, and a
        /// larger id makes BitArray.Set throw.
        /// </summary>
        private const int POINT_LENGTH = 16000;

        private DataTable _dataTable;

        /// <summary>
        /// The default matches the "check" column bound in the designer; Data and RefreshData use
        /// that column directly, not this name.
        /// </summary>
        private string _stateFieldName = "check";

        private BitArray _data;

        public PermissionControl()
        {
            InitializeComponent();
        }

        #region 属性

        /// <summary>
        /// 选中状态列的名称，如果设置该值为空或null，则不用单元格值作为节点的选中状态，而是用Node.Tag属性。
        /// </summary>
        public string StateFieldName
        {
            get { return _stateFieldName; }
            set { _stateFieldName = value; }
        }

        /// <summary>
        /// 得到权限数据
        /// </summary>
        public byte[] Data
        {
            get
            {
                // _data is rebuilt on every read, so bits whose id has no row stay false, and an
                // Indeterminate row counts as granted.
                _data = new BitArray(POINT_LENGTH, false);
                foreach (DataRow row in _dataTable.Rows)
                {
                    CheckState check = (CheckState)System.Enum.Parse(typeof(CheckState), row["check"].ToString(), true);
                    _data.Set((int)row["id"] - 1, check == CheckState.Unchecked ? false : true);
                }
                // 16000 / 8 + 1 gives 2001 bytes; the 16000 bits fill 2000 of them, so the last
                // byte stays zero.
                byte[] data = new byte[POINT_LENGTH / 8 + 1];
                _data.CopyTo(data, 0);
                return data;
            }
            set
            {
                // A null value leaves _data null, so RefreshData starts from all bits cleared.
                if(value != null)
                    _data = new BitArray(value);
                else
                    _data = null;
                this.RefreshData();
            }
        }
        #endregion 

        #region 方法

        /// <summary>
        /// The table is loaded once and reused.
        /// </summary>
        public void RefreshData()
        {
            using(new Framework.Base.Gui.WaitCursor())
            {
                if(_dataTable == null)
                    _dataTable = AuthorizationHelper.DataTable;
                if(_data == null)
                    _data = new BitArray(POINT_LENGTH, false);
                foreach(DataRow row in _dataTable.Rows)
                {
                    bool check = AuthorizationService.Check(_data, (int)row["id"]);
                    row["check"] = check ? CheckState.Checked : CheckState.Unchecked;
                }
                // Children come after their parents: a granted parent with a child not wholly
                // granted shows Indeterminate, as SetCheckedParentNodes left it.
                for(int i = _dataTable.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow row = _dataTable.Rows[i];
                    // Because the loop walks backward, a row already turned Indeterminate counts
                    // as not Checked for rows the loop reaches after it.
                    if(row["check"].ToString() == CheckState.Checked.ToString() && _dataTable.Select("parent_id=" + row["id"] + " AND [check]<>'" + CheckState.Checked + "'").Length > 0)
                        row["check"] = CheckState.Indeterminate;
                }
                treeList.DataSource = _dataTable;
                treeList.ExpandAll();
                treeList.Focus();
            }
        }

        public virtual void SetCheckState(TreeListNode node, CheckState state)
        {
            if(!string.IsNullOrEmpty(_stateFieldName))
                node.SetValue(_stateFieldName, state);
            else
                node.Tag = state;
        }

        public virtual CheckState GetCheckState(TreeListNode node)
        {
            try
            {
                // With an empty or null StateFieldName the state comes from Node.Tag. A missing
                // value, unparsable text or a Tag that is not a CheckState falls into the catch
                // and reads as Unchecked.
                if(!string.IsNullOrEmpty(_stateFieldName))
                    return (CheckState)System.Enum.Parse(typeof(CheckState), node.GetValue(_stateFieldName).ToString(), true);
                else
                    return (CheckState)node.Tag;
            }
            catch
            {
                return CheckState.Unchecked;
            }
        }

        public void SetCheckedNode(TreeListNode node)
        {
            CheckState check = this.GetCheckState(node);
            // Indeterminate toggles to Checked, so a first click on a partly granted node grants
            // its whole subtree.
            if(check == CheckState.Indeterminate || check == CheckState.Unchecked)
                check = CheckState.Checked;
            else
                check = CheckState.Unchecked;
            // Batches repaints until EndUpdate, so the recursive updates draw once.
            treeList.BeginUpdate();
            SetCheckState(node, check);
            SetCheckedChildNodes(node, check);
            // Runs after the children are set, because each parent's state is derived from the
            // states its children already hold.
            SetCheckedParentNodes(node, check);
            treeList.EndUpdate();
        }

        private void SetCheckedChildNodes(TreeListNode node, CheckState check)
        {
            for (int i=0; i < node.Nodes.Count;i++)
            {
                SetCheckState(node.Nodes[i], check);
                SetCheckedChildNodes(node.Nodes[i], check);
            }
        }

        private void SetCheckedParentNodes(TreeListNode node, CheckState check)
        {
            if(node.ParentNode != null)
            {
                // b becomes true when any child of the parent, the node itself included, differs
                // from check.
                bool b = false;
                for(int i = 0;i < node.ParentNode.Nodes.Count;i++)
                {
                    if(!check.Equals(this.GetCheckState(node.ParentNode.Nodes[i])))
                    {
                        b = !b;
                        break;
                    }
                }
                SetCheckState(node.ParentNode, b ? CheckState.Indeterminate : check);
                // Recurses with the original check, not with the parent's new state. For example,
                // checking one of two unchecked leaves makes the parent Indeterminate, and the
                // grandparent then sees that Indeterminate child and becomes Indeterminate too.
                SetCheckedParentNodes(node.ParentNode, check);
            }
        }

        #endregion 


        #region 事件

        private void treeList_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            CheckState check = GetCheckState(e.Node);
            // Indices into imageList: 0 for unchecked, 1 for checked, 2 for any other state.
            if(check == CheckState.Unchecked)
                e.NodeImageIndex = 0;
            else if(check == CheckState.Checked)
                e.NodeImageIndex = 1;
            else
                e.NodeImageIndex = 2;
        }

        private void treeList_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so only a plain Space toggles; Shift+Space does not.
            if(e.KeyData == Keys.Space)
                SetCheckedNode(treeList.FocusedNode);
        }

        private void treeList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DevExpress.XtraTreeList.TreeListHitInfo hit = this.treeList.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
                // Only clicks that land on the state image toggle the node; clicks on the text
                // just select it.
                if (hit.HitInfoType == HitInfoType.StateImage)
                {
                    SetCheckedNode(hit.Node);
                }
            }
        }

        #endregion

    }
}
