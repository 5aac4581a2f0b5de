/*
 * A header band control that paints a title, a record-info string and a red message over a
 * diagonal gradient. It also hosts three picture boxes: a red-bill marker, a status stamp and a
 * clickable button. Each text or style setter stores its value and invalidates, so all drawing
 * happens in the paint overrides. The button picture box swaps images on hover, draws its own
 * caption and raises ButtonClick when the mouse is released over it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Framework.Kernel;
namespace Framework.WinControls.PaneControl
{
    public class TitlePane : UserControl
    {

        #region  显示图片，信息列
        private string title = string.Empty;

        private string recordInfo = string.Empty;


        private string message = string.Empty;

        /// <summary>
        /// Used only for the red message; the title and record info use the control's own Font.
        /// </summary>
        private Font messageFont = new Font("SimSun",15.0f, FontStyle.Bold);

        private string buttonText = string.Empty;

        private Color gradientColor = SystemColors.Control;

        /// <summary>
        /// Pixel offsets shared by the paint methods: left margin, top margin, and the gap between
        /// the title line and the message.
        /// </summary>
        private const int LeftPosOffset = 15;
        private const int TopPosOffset = 10;
        private const int SpaceOffset = 5;

        /// <summary>
        /// 显示是否已审核的状态图
        /// </summary>
        public bool ShowStatusImage
        {
            get { return picBoxStatus.Visible; }
            set { picBoxStatus.Visible = value; }
        }

        /// <summary>
        /// 显示红字单据
        /// </summary>
        public bool ShowRedBillImage
        {
            get { return picBoxRed.Visible; }
            set { picBoxRed.Visible = value; }
        }

        /// <summary>
        /// Write-only setter: a value outside the four listed cases leaves the current picture
        /// unchanged.
        /// </summary>
        public Framework.WinControls.StatusImageType StatusImage
        {
            set
            {
                switch (value)
                {
                    case StatusImageType.Open:
                        picBoxStatus.Image = ResourceService.GetBitmap("BillStatus.Open");
                        break;
                    case StatusImageType.Check:
                        picBoxStatus.Image = ResourceService.GetBitmap("BillStatus.Check");
                        break;
                    case StatusImageType.Cancel:
                        picBoxStatus.Image = ResourceService.GetBitmap("BillStatus.Cancel");
                        break;
                    case StatusImageType.Close:
                        picBoxStatus.Image = ResourceService.GetBitmap("BillStatus.Close");
                        break;
                }
            }
        }

        /// <summary>
        /// 是否显示按钮图片及文本
        /// </summary>
        public bool ShowButton
        {
            get { return pictureBoxButton.Visible; }
            set { pictureBoxButton.Visible = value; }
        }

        /// <summary>
        /// 图片上按钮操作文本
        /// </summary>
        public string ButtonText
        {
            get { return buttonText; }
            set
            {
                buttonText = value;
                // Only the button picture box is invalidated, because its caption is drawn by its
                // own Paint handler and not by OnPaint.
                pictureBoxButton.Invalidate();
            }
        }

        /// <summary>
        /// 前台配置的内容字体
        /// </summary>
        public System.Drawing.Font MessageFont
        {
            get { return messageFont; }
            set
            {
                messageFont = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 背景色的结束色
        /// </summary>
        public Color GradientColor
        {
            get { return gradientColor; }
            set
            {
                // Color.Empty falls back to SystemColors.Control, so the gradient always has a
                // real end colour.
                if (value == Color.Empty)
                {
                    value = SystemColors.Control;
                }
                this.gradientColor = value;
                this.Invalidate();
            }
        }


        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; this.Invalidate(); }
        }

        /// <summary>
        /// 单据信息
        /// </summary>
        public string RecordInfo
        {
            get { return recordInfo; }
            set { recordInfo = value; this.Invalidate(); }
        }

        /// <summary>
        /// 警告信息
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; this.Invalidate(); }
        }
        #endregion

        /// <summary>
        /// Vertically centres the caption in the clip rectangle, using integer division. For
        /// example, a height of 18 with a font height of 11 gives a top of 3. The width is reduced
        /// by 30 to leave a right margin.
        /// </summary>
        void pictureBoxButton_Paint(object sender, PaintEventArgs e)
        {
            Font drawFont = new Font("SimSun", 8.0f);
            RectangleF drawRect = new RectangleF(LeftPosOffset, (e.ClipRectangle.Height-drawFont.Height)/2,
                                       e.ClipRectangle.Width-30,
                                       drawFont.Height);
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            e.Graphics.DrawString(buttonText, drawFont, new SolidBrush(Color.White), drawRect);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
  
            // Caption first, then record info; base.OnPaint runs last so Paint subscribers draw on
            // top of both.
            DrawCaption(e.Graphics);
            DrawRecordInfo(e.Graphics);
            base.OnPaint(e);
        }

        /// <summary>
        /// 标题说明
        /// </summary>
        /// <param name="g"></param>
        private void DrawCaption(Graphics g)
        {
            // The title starts 62 pixels left of the centre; at the default width of 501 it starts
            // at 250 - 62 = 188.
            RectangleF drawRect = new RectangleF(this.DisplayRectangle.Width / 2-62, TopPosOffset, 
                                        this.DisplayRectangle.Width - LeftPosOffset,
                                        this.Font.Height);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.DrawString(title, this.Font, new SolidBrush(this.ForeColor), drawRect);

            StringFormat stringF = new StringFormat();
            stringF.LineAlignment = StringAlignment.Near;
            stringF.Trimming = StringTrimming.EllipsisCharacter;

            // The message area begins one title line plus both offsets below the top and takes the
            // remaining height, with an ellipsis when the text does not fit.
            drawRect = new RectangleF(LeftPosOffset, this.Font.Height+TopPosOffset+SpaceOffset,
                                      this.DisplayRectangle.Width - LeftPosOffset,
                                      this.DisplayRectangle.Height-this.Font.Height-TopPosOffset-SpaceOffset);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            g.DrawString(message, messageFont,new SolidBrush(Color.Red), drawRect,stringF);
        }


        private void DrawRecordInfo(Graphics g)
        {
            // Record info starts 200 pixels from the right edge, at x = 301 for width 501; the
            // rectangle runs past the control, so the control's bounds clip it.
            RectangleF drawRect = new RectangleF(this.DisplayRectangle.Width - 200, TopPosOffset, this.DisplayRectangle.Width - LeftPosOffset,
                                       this.Font.Height);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.DrawString(recordInfo, this.Font, new SolidBrush(this.ForeColor), drawRect);
        }

        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            base.OnPaintBackground(pe);
            // The gradient goes from the top-left corner to the bottom-right corner, from
            // BackColor to gradientColor, and only when no background image is set.
            if (this.BackgroundImage == null)
            {
                Graphics g=pe.Graphics;
                g.FillRectangle(new LinearGradientBrush(new Point(0, 0), new Point(this.Width, this.Height), this.BackColor,
                    gradientColor), new Rectangle(0,0,this.Width,this.Height));
            }
        }

        protected override void  OnResize(EventArgs e)
        {
 	               base.OnResize(e);
        
               // Keeps the button at a fixed 186 pixels from the right edge, at x = 315 for width
               // 501.
               pictureBoxButton.Left = this.Width - 186;
               // Mono moves no hidden anchored child: the status picture keeps the right edge itself.
               picBoxStatus.Left = this.Width - picBoxStatus.Width;
               
        }

        public TitlePane()
        {
            // Makes every resize repaint the whole control, because the text positions depend on
            // the width.
            ResizeRedraw = true;
            InitializeComponent();
        }

        /// <summary>
        /// Designer-style setup; it sets BackColor, which through the override also sets
        /// gradientColor, so the band starts as a solid fill.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TitlePane));
            this.picBoxRed = new System.Windows.Forms.PictureBox();
            this.picBoxStatus = new System.Windows.Forms.PictureBox();
            this.pictureBoxButton = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxButton)).BeginInit();
            this.SuspendLayout();
            // 
            // picBoxRed
            // 
            this.picBoxRed.Image = global::Framework.WinControls.Properties.Resources.RedBill;
            this.picBoxRed.InitialImage = global::Framework.WinControls.Properties.Resources.RedBill;
            this.picBoxRed.Location = new System.Drawing.Point(3, 3);
            this.picBoxRed.Name = "picBoxRed";
            this.picBoxRed.Size = new System.Drawing.Size(68, 34);
            this.picBoxRed.TabIndex = 2;
            this.picBoxRed.TabStop = false;
            this.picBoxRed.Visible = false;
            // 
            // picBoxStatus
            // 
            this.picBoxStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picBoxStatus.Image = global::Framework.WinControls.Properties.Resources.open;
            this.picBoxStatus.InitialImage = global::Framework.WinControls.Properties.Resources.open;
            this.picBoxStatus.Location = new System.Drawing.Point(433, 0);
            this.picBoxStatus.Name = "picBoxStatus";
            this.picBoxStatus.Size = new System.Drawing.Size(68, 34);
            this.picBoxStatus.TabIndex = 1;
            this.picBoxStatus.TabStop = false;
            this.picBoxStatus.Visible = false;
            // 
            // pictureBoxButton
            // 
            this.pictureBoxButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxButton.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxButton.ErrorImage")));
            this.pictureBoxButton.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxButton.Image")));
            this.pictureBoxButton.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxButton.InitialImage")));
            this.pictureBoxButton.Location = new System.Drawing.Point(185, 16);
            this.pictureBoxButton.Name = "pictureBoxButton";
            this.pictureBoxButton.Size = new System.Drawing.Size(100, 18);
            this.pictureBoxButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxButton.TabIndex = 0;
            this.pictureBoxButton.TabStop = false;
            this.pictureBoxButton.Visible = false;
            this.pictureBoxButton.MouseLeave += new System.EventHandler(this.pictureBoxButton_MouseLeave);
            this.pictureBoxButton.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxButton_Paint);
            this.pictureBoxButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxButton_MouseUp);
            this.pictureBoxButton.MouseEnter += new System.EventHandler(this.pictureBoxButton_MouseEnter);
            // 
            // TitlePane
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(13)))), ((int)(((byte)(100)))), ((int)(((byte)(139)))));
            this.Controls.Add(this.picBoxRed);
            this.Controls.Add(this.picBoxStatus);
            this.Controls.Add(this.pictureBoxButton);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TitlePane";
            this.Size = new System.Drawing.Size(501, 67);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxButton)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox pictureBoxButton;
        private System.Windows.Forms.PictureBox picBoxStatus;
        private System.Windows.Forms.PictureBox picBoxRed;

        private void pictureBoxButton_MouseEnter(object sender, EventArgs e)
        {
            // The InitialImage slot holds the hover picture, and the ErrorImage slot holds the
            // normal picture restored on leave.
            pictureBoxButton.Image = pictureBoxButton.InitialImage;
        }

        private void pictureBoxButton_MouseLeave(object sender, EventArgs e)
        {
            pictureBoxButton.Image = pictureBoxButton.ErrorImage;
        }
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Also resets gradientColor, so setting BackColor after GradientColor flattens the
                // gradient; set BackColor first.
                base.BackColor = value;
                gradientColor = value;
            }
        }
        #region 按钮点击事件
        public event EventHandler ButtonClick;
        /// <summary>
        /// Fires for a release of any mouse button, and passes the picture box as sender.
        /// </summary>
        private void pictureBoxButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, e);
            }
        }
        #endregion


    }
}
