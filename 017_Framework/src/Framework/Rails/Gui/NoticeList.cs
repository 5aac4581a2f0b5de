/*
 * Shows a read-only journal of notices inside a dialog. Double-clicking a row confirms it by
 * setting the owning form's DialogResult to OK. Owner must be set before a pick-up, because
 * PickUpBill reads it directly.
 */
using System;
using Nii.JSON;
using System.Windows.Forms;
using Framework.WinControls;
using System.Data;

namespace Framework.Rails.Gui
{
    public class NoticeList : Journal
    {
        private Form owner;
        public NoticeList() : base() { }

        public Form Owner
        {
            get
            { 
                return this.owner; 
            }
            set
            {
                this.owner = value; 
            }
        }
        public override void Show(string name, JSONObject parameter)
        {
            // The grid is made read-only before base.Show, so notices can be picked but not
            // edited.
            if (Grid != null)
            {
                xmlLoader.SetValue(Grid, "ReadOnly", true);
            }
            base.Show(name, parameter);
        }

        public override void Show(string name, JSONObject parameter, System.Data.DataSet ds)
        {
            base.Show(name, parameter, ds);
        }

        /// <summary>
        /// 双击拉单
        /// </summary>
        protected override void OnDoubleClick(object sender, EventArgs e)
        {
            PickUpBill(sender, e);
        }

        /// <summary>
        /// 选中单据
        /// </summary>
        public override void PickUpBill(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it, and the caller reads
            // OK as "a notice was chosen".
            owner.DialogResult = DialogResult.OK;
        }
    }
}
