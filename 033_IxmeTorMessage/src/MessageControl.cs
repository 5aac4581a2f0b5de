using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace IxmeTor.Message
{
    internal class PopupListControl : ListBoxControl
    {
        private System.ComponentModel.IContainer components = null;
        public PopupListControl()
        {
            InitializeComponent();
            // Only this constructor sets the row height that DataSource sizing uses.
            ItemHeight = 16;
        }

        public PopupListControl(System.ComponentModel.IContainer container)
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            container.Add(this);

            InitializeComponent();
        }

        public override object DataSource
        {
            get { return base.DataSource; }
            set
            {
                // One row high while binding: Mono scrolls the entry it selects then past a list of no
                // height (as Reset leaves it) and throws on drawing it.
                this.Height = ItemHeight;
                base.DataSource = value;
                // Height follows the entry count so no blank rows show, e.g. 5 items at 16 px give
                // 80 px; a null source gives 0.
                this.Height = base.DataSource != null? ItemCount * ItemHeight : 0;
            }
        }

        public void Reset()
        {
            // Going through the overridden setter also sets the height to 0.
            this.DataSource = null;
            this.Visible = false;
        }

        public void SelectNextItem()
        {
            // Stops at the last entry without wrapping; with no selection (-1) the first entry is
            // chosen, and an empty list is left alone.
            if(SelectedIndex < ItemCount - 1)
            {
                SelectedIndex++;
            }
        }

        public void SelectPreItem()
        {
            // Stops at the first entry without wrapping; with no selection nothing changes.
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }

    enum ItemType
    {
        None,
        User,
        Group
    }

    /// <summary>
    /// 消息类型。
    /// </summary>
    public enum MessageCategory
    {
        /// <summary>
        /// 收件箱。
        /// </summary>
        Inbox,
        /// <summary>
        /// 已删除消息。
        /// </summary>
        Deleted,
        /// <summary>
        /// 发件箱。
        /// </summary>
        Sent,
        /// <summary>
        /// 草稿。
        /// </summary>
        Draft
    }
}
