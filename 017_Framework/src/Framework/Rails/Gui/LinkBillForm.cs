/*
 * Shows the bills linked to one bill in two panes, source bills above and destination bills below,
 * each hosted in a Journal with its toolbar and title panel hidden. The constructor loads the
 * first list of each pane and names the first tabs. The upper "上查" and lower "下查" buttons ask
 * their pane's current Journal for the next linked list view and filter, open it in a new tab, and
 * make it the pane's current Journal, so repeated clicks walk further along the chain while
 * earlier tabs stay open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Nii.JSON;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui 
{
    public partial class LinkBillForm : Form
    {
        /// <summary>
        /// The Journal each pane's next query starts from; replaced by every successful query.
        /// </summary>
        private Journal upBillControl = null;
        private Journal downBillControl = null;

        /// <summary>
        /// Swaps the designer images for resource icons and hides the upper down-query and lower
        /// up-query buttons, which have no click handlers, leaving one direction per pane.
        /// </summary>
        public LinkBillForm()
        {
            InitializeComponent();
            this.tsBtnUpPreQuery.Image = ResourceService.GetBitmap("Icons.16x16.PrevWindowIcon");
            this.tsBtnUpNextQuery.Image = ResourceService.GetBitmap("Icons.16x16.NextWindowIcon");
            this.tsBtnUpNextQuery.Visible = false;

            this.tsBtnDownPreQuery.Image = ResourceService.GetBitmap("Icons.16x16.PrevWindowIcon");
            this.tsBtnDownPreQuery.Visible = false;
            this.tsBtnDownNextQuery.Image = ResourceService.GetBitmap("Icons.16x16.NextWindowIcon");
        }

        /// <summary>
        /// Both Journals are always created, but one is loaded and added only when its list view
        /// name is non-empty. An empty bill name labels the tab "无关联单据" and disables that pane's
        /// button, so a pane with no bill cannot be queried further.
        /// </summary>
        public LinkBillForm(string srcBillName, string destBillName,
                            string upBillListView, string downBillListView,
                            JSONObject upBillCondition, JSONObject downBillCondition)
            : this()
        {
            upBillControl = new Journal();
            downBillControl = new Journal();
            if (!string.IsNullOrEmpty(upBillListView))
            {
                upBillControl.Show(upBillListView, upBillCondition);
                upBillControl.SetToolBarVisible(false);
                upBillControl.SetTitlePanelVisible(false);
                upBillControl.Dock = DockStyle.Fill;
                this.panelUp1.Controls.Add(upBillControl);
            }
            if (!string.IsNullOrEmpty(downBillListView))
            {
                downBillControl.Show(downBillListView, downBillCondition);
                downBillControl.SetToolBarVisible(false); 
                downBillControl.SetTitlePanelVisible(false);
                downBillControl.Dock = DockStyle.Fill;
                this.panelDown1.Controls.Add(downBillControl);
            }
            this.tabPageUp1.Text = (string.IsNullOrEmpty(srcBillName) ? "无关联单据" : srcBillName);
            this.tabPageDown1.Text = (string.IsNullOrEmpty(destBillName) ? "无关联单据" : destBillName);
            this.tsBtnUpPreQuery.Enabled = !string.IsNullOrEmpty(srcBillName);
            this.tsBtnDownNextQuery.Enabled = !string.IsNullOrEmpty(destBillName);
        }

        /// <summary>
        /// Gets the source list view name from the current upper Journal and, if it is empty, only
        /// shows a message. Otherwise the filter and the new tab's caption come back from
        /// GetSrcBillFilterCondition through the ref parameter, and the new Journal becomes
        /// current. Exceptions go to the status bar as errors.
        /// </summary>
        private void tsBtnUpPreQuery_Click(object sender, EventArgs e)
        {
            try
            {
                string caption = string.Empty;
                string lv = upBillControl.GetSrcBillListViewName();
                if (!string.IsNullOrEmpty(lv))
                {
                    JSONObject condition = upBillControl.GetSrcBillFilterCondition(ref caption);

                    Journal jo = new Journal();
                    jo.Show(lv, condition);
                    jo.SetToolBarVisible(false);
                    jo.SetTitlePanelVisible(false);
                    jo.Dock = DockStyle.Fill;

                    TabPage tp = new TabPage();
                    tp.Controls.Add(jo);
                    tp.Text = caption;
                    this.tabControlUp.Controls.Add(tp);
                    this.tabControlUp.SelectedTab = tp;
                    this.upBillControl = jo;
                }
                else
                {
                    MessageService.ShowMessage("无关联单据！");
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// Mirrors the upper handler for the lower pane, using the destination list view name and
        /// filter of the current lower Journal.
        /// </summary>
        private void tsBtnDownNextQuery_Click(object sender, EventArgs e)
        {
            try
            {
                string caption = string.Empty;
                string lv = downBillControl.GetDestBillListViewName();
                if (!string.IsNullOrEmpty(lv))
                {
                    JSONObject condition = downBillControl.GetDestBillFilterCondition(ref caption);

                    Journal jo = new Journal();
                    jo.Show(lv, condition);
                    jo.SetToolBarVisible(false);
                    jo.SetTitlePanelVisible(false);
                    jo.Dock = DockStyle.Fill;

                    TabPage tp = new TabPage();
                    tp.Controls.Add(jo);
                    tp.Text = caption;
                    this.tabControlDown.Controls.Add(tp);
                    this.tabControlDown.SelectedTab = tp;
                    this.downBillControl = jo;                    
                }
                else
                {
                    MessageService.ShowMessage("无关联单据！");
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
    }
}
