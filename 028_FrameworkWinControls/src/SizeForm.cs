/*
 * Borderless form whose thin edge panels act as resize grips and whose child controls act as a
 * drag handle. Both kinds of gesture go through one mouseAction object. A left-button press
 * creates the action, each mouse move calls its Action with the screen cursor position and this
 * form, and a left-button release clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Framework.WinControls.Actions;

namespace Framework.WinControls
{
	/// <summary>
	/// Summary description for SizeForm.
	/// </summary>
	public class SizeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelRigth;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelTop;
		protected System.Windows.Forms.PictureBox pictureBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.panelRigth = new System.Windows.Forms.Panel();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.panelTop = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point(2, 2);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(379, 239);
			this.pictureBox.TabIndex = 25;
			this.pictureBox.TabStop = false;
			this.pictureBox.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.pictureBox_ControlRemoved);
			this.pictureBox.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.pictureBox_ControlAdded);
			// 
			// panelRigth
			// 
			this.panelRigth.BackColor = System.Drawing.Color.Transparent;
			this.panelRigth.Cursor = System.Windows.Forms.Cursors.SizeWE;
			this.panelRigth.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRigth.Location = new System.Drawing.Point(381, 2);
			this.panelRigth.Name = "panelRigth";
			this.panelRigth.Size = new System.Drawing.Size(2, 239);
			this.panelRigth.TabIndex = 22;
			this.panelRigth.TabStop = true;
			this.panelRigth.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelRigth_MouseDown);
			this.panelRigth.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxSize_MouseMove);
			this.panelRigth.MouseUp += new System.Windows.Forms.MouseEventHandler(this.control_MouseUp);
			// 
			// panelLeft
			// 
			this.panelLeft.BackColor = System.Drawing.Color.Transparent;
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeft.Location = new System.Drawing.Point(0, 2);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(2, 239);
			this.panelLeft.TabIndex = 21;
			this.panelLeft.TabStop = true;
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.Color.Transparent;
			this.panelBottom.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 241);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(383, 2);
			this.panelBottom.TabIndex = 20;
			this.panelBottom.TabStop = true;
			this.panelBottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelBottom_MouseDown);
			this.panelBottom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxSize_MouseMove);
			this.panelBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.control_MouseUp);
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.Color.Transparent;
			this.panelTop.Cursor = System.Windows.Forms.Cursors.Default;
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(383, 2);
			this.panelTop.TabIndex = 19;
			this.panelTop.TabStop = true;
			this.panelTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelTop_MouseDown);
			this.panelTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxSize_MouseMove);
			this.panelTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.control_MouseUp);
			// 
			// SizeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(383, 243);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.panelRigth);
			this.Controls.Add(this.panelLeft);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SizeForm";
			this.ShowInTaskbar = false;
			this.Text = "SizeForm";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public SizeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Null when no gesture is in progress, and mouse moves do nothing then.
		/// </summary>
		private MouseAction mouseAction = null;

		private void panelTitle_MouseDown(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left )
			{
				// Stores the cursor's offset from the form's top-left corner, since MousePosition
				// is in screen coordinates.
				mouseAction = new MouseDrag( Control.MousePosition.X - this.Location.X, Control.MousePosition.Y - this.Location.Y );
			}
		}

		private void panelTitle_MouseMove(object sender, MouseEventArgs e)
		{
			if( mouseAction != null )
			{
				mouseAction.Action( Control.MousePosition.X, Control.MousePosition.Y, this );
			}
		}

		private void control_MouseUp(object sender, MouseEventArgs e)
		{
			// Only a left-button release ends the action, matching the button that starts one.
			if( e.Button == MouseButtons.Left )
				mouseAction = null;
		}

		private void pictureBoxSize_MouseMove(object sender, MouseEventArgs e)
		{
			if( mouseAction != null  )
				mouseAction.Action( Control.MousePosition.X, Control.MousePosition.Y, this );
		}

		/// <summary>
		/// Resize actions get the starting cursor position and the form's current Size. panelLeft
		/// has no handlers, so the left edge is not a grip.
		/// </summary>
		private void panelRigth_MouseDown(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left )
				mouseAction = new MouseRight( Control.MousePosition.X, Control.MousePosition.Y, this.Size );
		}

		private void panelBottom_MouseDown(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left )
				mouseAction = new MouseBottom( Control.MousePosition.X, Control.MousePosition.Y, this.Size );
		}

		private void panelTop_MouseDown(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left )
				mouseAction = new MouseTop( Control.MousePosition.X, Control.MousePosition.Y, this.Size );
		}

		private void pictureBox_ControlAdded(object sender, ControlEventArgs e)
		{
			// Only controls placed inside pictureBox get the drag handlers; pictureBox itself does
			// not.
			e.Control.MouseDown += new MouseEventHandler(panelTitle_MouseDown);
			e.Control.MouseMove += new MouseEventHandler(panelTitle_MouseMove);
			e.Control.MouseUp += new MouseEventHandler(control_MouseUp);
		}

		private void pictureBox_ControlRemoved(object sender, ControlEventArgs e)
		{
			// Removing with new delegate instances works because delegates compare equal by target
			// and method.
			e.Control.MouseDown -= new MouseEventHandler(panelTitle_MouseDown);
			e.Control.MouseMove -= new MouseEventHandler(panelTitle_MouseMove);
			e.Control.MouseUp -= new MouseEventHandler(control_MouseUp);
		}
	}
}
