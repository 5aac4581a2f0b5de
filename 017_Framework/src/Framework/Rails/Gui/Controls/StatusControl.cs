/*
 * Shows a status through a StatusImage and offers Check, Close and Cancel buttons (tags CK, CO,
 * CE) that request a new status. A button click, or a click on a button in the popup opened from
 * the image, goes to OnStatusChanging. That method asks for confirmation, writes the new value,
 * raises StatusChanging, and restores the old value if a handler cancels. When the image reports a
 * change, the tooltip and the buttons' enabled states are refreshed from the selected item, and
 * StatusChanged then ValueChanged are raised. The data-binding properties pass straight through to
 * the StatusImage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Framework.Kernel;
using Framework.WinControls;

namespace Framework.Rails.Gui.Controls
{
    /// <summary>
    /// 状态图标
    /// </summary>
    public partial class StatusControl : UserControl
    {
        /// <summary>
        /// Read by SetButtonVisible and OnStatusChanging; it starts as true, so the buttons are
        /// visible and changes are allowed by default.
        /// </summary>
        private Boolean statusChangable = true;

        /// <summary>
        /// 状态改变之后事件
        /// </summary>
        public event StatusEventHandler StatusChanged;

        /// <summary>
        /// 正在状态改变中事件
        /// </summary>
        public event StatusEventHandler StatusChanging;

        /// <summary>
        /// 构造方法
        /// </summary>
        public StatusControl()
        {
            InitializeComponent();

            // Replaces the images that InitializeComponent loaded from the form resources with
            // images from ResourceService.
            this.ribbonButtonClose.Image = ResourceService.GetBitmap("Icons.16x16.Status.Close1");
            this.ribbonButtonCheck.Image = ResourceService.GetBitmap("Icons.16x16.Status.Check1");
            this.ribbonButtonCancel.Image = ResourceService.GetBitmap("Icons.16x16.Status.Cancel1");

            // Makes the tooltip, the buttons' enabled states and this control's own events follow
            // each change the image reports.
            statusImage.StatusChanged += new StatusEventHandler(statusImage_StatusChanged);

            // Overrides the light blue BackColor set in InitializeComponent.
            this.BackColor = Color.DarkGray;

            SetButtonVisible();
        }

        private void statusImage_StatusChanged(Object sender, StatusEventArgs e)
        {
            // The tooltip becomes "状态:" followed by the selected item's "text" property.
            toolTip.SetToolTip(this.statusImage, string.Format("状态:{0}", this.statusImage.GetPropertyValue(this.statusImage.SelectedItem, "text").ToString()));

            SetButtonEnabled(Controls);

            // StatusChanged is raised before ValueChanged, and both carry this control as sender
            // rather than the image.
            if (StatusChanged != null) StatusChanged(this, e);
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>Value changed (what a binding of Value listens for).</summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// 状态是否可改变标记
        /// True可改变
        /// False不可改变
        /// 只提示
        /// </summary>
        public Boolean StatusChangable
        {
            get { return this.statusChangable; }
            set
            {
                this.statusChangable = value;
                SetButtonVisible();
            }
        }

        /// <summary>
        /// 值成员
        /// </summary>
        public String ValueMember
        {
            get { return this.statusImage.ValueMember; }
            set { this.statusImage.ValueMember = value; }
        }

        /// <summary>
        /// 显示成员
        /// </summary>
        public String DisplayMember
        {
            get { return this.statusImage.DisplayMember; }
            set { this.statusImage.DisplayMember = value; }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public Object DataSource
        {
            get { return this.statusImage.DataSource; }
            set { this.statusImage.DataSource = value; }
        }

        /// <summary>
        /// 选中的项
        /// </summary>
        public Object SelectedItem
        {
            get { return this.statusImage.SelectedItem; }
            set { this.statusImage.SelectedItem = value; }
        }

        /// <summary>
        /// 当前状态值
        /// </summary>
        public Object Value
        {
            get { return this.statusImage.Value; }
            set { this.statusImage.Value = value; }
        }

        /// <summary>
        /// 获取状态的其他属性值
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public Object GetPropertyValue(String property)
        {
            // The lookup uses the currently selected item, so the result follows SelectedItem and
            // Value.
            return this.statusImage.GetPropertyValue(this.statusImage.SelectedItem, property);
        }

        /// <summary>
        /// 用当前的状态文本替代ToString方法
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return GetPropertyValue("text").ToString();
        }

        private void SetButtonEnabled(IList controls)
        {
            // The "status" property is a comma-separated list of allowed button tags. For example,
            // "CK,CE" enables Check and Cancel and disables Close. Matching is exact, so "CK, CE"
            // with a space would not enable CE.
            String[] statusArray = this.statusImage.GetPropertyValue(this.statusImage.SelectedItem, "status").ToString().Split(',');
            List<string> statusList = new List<string>(statusArray);
            foreach (Control ctl in controls)
            {
                // Only RibbonButtons are changed, so the StatusImage in Controls keeps its state;
                // the same rule serves both this.Controls and the popup's Buttons.
                if (ctl is RibbonButton)
                {
                    ctl.Enabled = statusList.Exists(delegate(string match)
                    {
                        return match == ctl.Tag.ToString();
                    });
                }
            }
        }

        private void SetButtonVisible()
        {
            foreach (Control c in this.Controls)
            {
                if (c is RibbonButton)
                {
                    // Hides every button when the status is read-only; statusImage_Click and
                    // OnStatusChanging check the same flag.
                    c.Visible = this.statusChangable;
                }
            }
        }

        private void statusImage_Click(object sender, EventArgs e)
        {
            if (this.StatusChangable)
            {
                // A new popup is made on each click, and its buttons get the same enabled rule as
                // the inline ones before it is shown.
                PopupForm popup = new PopupForm();
                SetButtonEnabled(popup.Buttons);
                popup.ButtonClick += new EventHandler<StatusEventArgs>(ButtonClick);

                Control ctl = sender as Control;
                // Places the popup's top-left corner at the clicked image's bottom-left corner, in
                // screen coordinates.
                popup.Location = ctl.PointToScreen(new Point(0, ctl.Height));
                popup.Show();
            }
        }

        private void ButtonClick(object sender, StatusEventArgs e)
        {
            OnStatusChanging(sender, e.NewStatus);
        }

        private void ribbonButton_Click(object sender, EventArgs e)
        {
            // The button's Tag (CK, CO or CE) is the requested status.
            OnStatusChanging(sender, (sender as Control).Tag.ToString());
        }

        private void OnStatusChanging(object sender, Object newStatus)
        {
            if (this.statusChangable)
            {
                // The sender's Text fills the prompt; for the Check button it reads "确认审核该单据吗？".
                if (MessageService.AskQuestion(this, String.Format("确认{0}该单据吗？", (sender as Control).Text)))
                {
                    String oldStatus = statusImage.Value.ToString();
                    // Leading and trailing '=' are stripped, so "=CK=" becomes "CK".
                    String status = newStatus.ToString().Trim(new Char[] { '=' });
                    // Value is written before StatusChanging is raised, so handlers see the new
                    // value; if any handler sets Cancel, the old value's string is written back.
                    statusImage.Value = status;
                    StatusEventArgs args = new StatusEventArgs(oldStatus, status);
                    if (StatusChanging != null) StatusChanging(this, args);
                    if (args.Cancel)
                    {
                        statusImage.Value = oldStatus;
                    }
                }
            }
        }
    }
}
