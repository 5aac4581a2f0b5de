/*
 * A form that hosts one DefaultView filling its client area. Setting View replaces every child
 * control with that view. It then takes the caption from the view's "caption" option and the
 * window size from its "dlg_size" option, written as width*height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Framework.Kernel;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.Base;

namespace Framework.Rails.Gui
{
	/// <summary>
	/// Description of DlgContent.
	/// </summary>
	public class DlgContent : FormBase
	{
        private DefaultView _view;


        private System.ComponentModel.IContainer components = null;
		
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // DlgContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.MinimizeBox = false;
            this.Name = "DlgContent";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DlgContent";
            this.ResumeLayout(false);

		}

        public DefaultView View
        {
            get
            {
                return _view;
            }

            set
            {
                // A null value is ignored, so the current view, caption and size stay as they are.
                if (value != null)
                {
                    this.SuspendLayout();
                    _view = value;
                    ((System.Windows.Forms.Control)_view).Dock = System.Windows.Forms.DockStyle.Fill;
                    this.Controls.Clear();
                    this.Controls.Add(_view);
                    this.Text = _view.ModelView.optString("caption");
                    // With no "dlg_size" set, "800*640" splits into "800" and "640", giving an 800
                    // by 640 window; a value without '*' or with non-numeric parts throws here.
                    string[] sz = _view.ModelView.optString("dlg_size", "800*640").Split('*');
                    this.Size = new System.Drawing.Size(int.Parse(sz[0]), int.Parse(sz[1]));
                    this.ResumeLayout();
                }
            }
        }


		public DlgContent()
		{
            this.Font = Utility.SystemFont;
            this.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;

            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so font, IME mode and designer settings are
        /// applied before the view is docked in.
        /// </summary>
        public DlgContent(DefaultView view): this()
        {
            this.View = view;
        }
	}
}
