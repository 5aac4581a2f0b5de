/*
 * A popup of six status buttons whose icons are loaded in the constructor. Clicking any button
 * raises ButtonClick with that button's Tag and then closes the popup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Framework.Kernel;
using Framework.WinControls;

namespace Framework.Rails.Gui.Controls {
	/// <summary>
	/// Description of PopupForm.
	/// </summary>
	internal partial class PopupForm : RibbonPopup {
		public PopupForm() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			ribbonButton1.Image  = Framework.Kernel.ResourceService.GetBitmap("Icons.24x24.Status.Check");
			ribbonButton2.Image = Framework.Kernel.ResourceService.GetBitmap("Icons.24x24.Status.ReCheck");
			ribbonButton3.Image  = Framework.Kernel.ResourceService.GetBitmap("Icons.24x24.Status.Close");
			ribbonButton4.Image  = Framework.Kernel.ResourceService.GetBitmap("Icons.24x24.Status.ReClose");
			ribbonButton5.Image  = Framework.Kernel.ResourceService.GetBitmap("Icons.24x24.Status.Open");
			ribbonButton6.Image = Framework.Kernel.ResourceService.GetBitmap("Icons.24x24.Status.Cancel");
		}
		/// <summary>
		/// The event fires before Close. The Tag, passed as both StatusEventArgs values, must be
		/// non-null on every control wired to this handler.
		/// </summary>
		private void ribbonButton_Click(object sender, EventArgs e) {
			Control sd = sender as Control;
			if (ButtonClick != null && sd != null) ButtonClick(sender, new Framework.WinControls.StatusEventArgs(sd.Tag.ToString(), sd.Tag.ToString()));
			this.Close();
		}
		/// <summary>
		/// Returns the gallery's live control collection, so callers can change the buttons
		/// directly.
		/// </summary>
		public IList Buttons {
			get {
				return this.ribbonGallery.Controls;
			}
		}
		public event EventHandler<Framework.WinControls.StatusEventArgs> ButtonClick;
	}
}
