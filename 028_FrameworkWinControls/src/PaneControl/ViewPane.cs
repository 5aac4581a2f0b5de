using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.WinControls.PaneControl
{
    /// <summary>
    /// A panel with a caption bar at its top that shows whether the panel holds the focus.
    /// </summary>
    public class ViewPane : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Instance of the caption bar above the client area.
        /// </summary>
        protected CaptionPane captionPane = null;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Creates an instance for docking a Control.
        /// </summary>
        public ViewPane(System.ComponentModel.IContainer container) : this()
        {
            container.Add(this);
        }
        /// <summary>
        /// Creates an instance for docking a Control.
        /// </summary>
        public ViewPane()
        {
            InitializeComponent();

            SuspendLayout();

            // One pixel of padding on each side leaves room for the border drawn in OnPaint.
            DockPadding.All = 1;

            // Create object
            captionPane = new CaptionPane();

            // Setup initial values
            captionPane.Dock = DockStyle.Top;
            // Lets the caption bar show the focus state that OnEnter and OnLeave set.
            captionPane.AllowActive = true;
            captionPane.TabIndex = 0;

            // Add extra controls
            Controls.Add(captionPane);
            // Use double buffering to avoid flickering
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            // With UserPaint and AllPaintingInWmPaint, background and border are painted in one
            // buffered pass.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ContainerControl, true);

            // Passing false applies the layout later, without forcing it now.
            ResumeLayout(false);
        }
        /// <summary>
        /// Called from Dispose method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Raises the Enter event.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Remember we have the focus
            captionPane.Active = true;
        }
        /// <summary>
        /// Raises the Leave event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // No longer have the focus
            captionPane.Active = false;
        }
        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Width - 1 and Height - 1 keep the right and bottom edges of the outline inside the
            // client area.
            Rectangle drawRect = new Rectangle(0, 0, Width - 1, Height - 1);

            // Draw a thin border around the panel.
            drawRect.Inflate(-this.DockPadding.All + 1, -this.DockPadding.All + 1);
            // A new Pen is made on each paint.
            e.Graphics.DrawRectangle(new Pen(Color.DarkBlue), drawRect);
        }
        /// <summary>
        /// Gets and sets the text show in the caption.
        /// </summary>
        [Category("Appearance"), Description("Text displayed in the caption."), DefaultValue("")]
        public string Caption
        {
            get { return captionPane.Caption; }
            set { captionPane.Caption = value; }
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
