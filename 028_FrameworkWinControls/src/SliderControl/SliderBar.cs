/*
 * Provides a horizontal range slider with two draggable thumbs, one for ValueMax and one for
 * ValueMin, over the Minimum to Maximum range. Values map to pixels inverted: the left edge stands
 * for Maximum and the right edge for Minimum. Setting a value or range places thumbs through
 * MoveSlider(Control). Dragging shifts a thumb by pixels through MoveSlider(Control, int), and
 * CalculateSliderValue reads its value back and raises ValueChanged. SynControl runs after both
 * paths and shifts the other thumb so the min thumb stays at or right of the max thumb.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Framework.WinControls.SliderControl
{
    public class SliderBar : UserControl
    {
        private int _minValue = 0;
        private int _maxValue = 100;
        /// <summary>
        /// The two selected values; drag code writes these fields directly, skipping the setters'
        /// bounds checks and message boxes.
        /// </summary>
        private int _valueMax = 0;
        private int _valueMin = 0;
        private int _smallChange = 1;

        /// <summary>
        /// Press point in the pressed thumb's own coordinates, used as the anchor for each
        /// mouse-move delta.
        /// </summary>
        private Point _startDragPoint;

        /// <summary>
        /// True between MouseDown and MouseUp on a thumb; MouseMove ignores events outside that
        /// span.
        /// </summary>
        private bool _dragModeEnabled = false;

        private System.ComponentModel.Container components = null;
        private PictureBox picSliderMax;
        private PictureBox picSliderMin;

        public SliderBar()
        {
            InitializeComponent();

            // Designer positions are overwritten: thumbs are centred vertically, e.g. (26 - 19) /
            // 2 = 3, then placed from the initial values, which put both at the right edge because
            // 0 equals Minimum.
            picSliderMax.Top = (this.Height - picSliderMax.Height) / 2;
            picSliderMin.Top = (this.Height - picSliderMin.Height) / 2;

            MoveSlider(picSliderMax);
            MoveSlider(picSliderMin);
        }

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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SliderBar));
            this.picSliderMax = new System.Windows.Forms.PictureBox();
            this.picSliderMin = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picSliderMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSliderMin)).BeginInit();
            this.SuspendLayout();
            // 
            // picSliderMax
            // 
            this.picSliderMax.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picSliderMax.Image = ((System.Drawing.Image)(resources.GetObject("picSliderMax.Image")));
            this.picSliderMax.Location = new System.Drawing.Point(56, 3);
            this.picSliderMax.Name = "picSliderMax";
            this.picSliderMax.Size = new System.Drawing.Size(14, 19);
            this.picSliderMax.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picSliderMax.TabIndex = 0;
            this.picSliderMax.TabStop = false;
            this.picSliderMax.Tag = "Max";
            this.picSliderMax.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseDown);
            this.picSliderMax.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseMove);
            this.picSliderMax.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseUp);
            // 
            // picSliderMin
            // 
            this.picSliderMin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picSliderMin.Image = ((System.Drawing.Image)(resources.GetObject("picSliderMin.Image")));
            this.picSliderMin.Location = new System.Drawing.Point(76, 4);
            this.picSliderMin.Name = "picSliderMin";
            this.picSliderMin.Size = new System.Drawing.Size(14, 19);
            this.picSliderMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picSliderMin.TabIndex = 1;
            this.picSliderMin.TabStop = false;
            this.picSliderMin.Tag = "Min";
            this.picSliderMin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseDown);
            this.picSliderMin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseMove);
            this.picSliderMin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseUp);
            // 
            // SliderBar
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.picSliderMin);
            this.Controls.Add(this.picSliderMax);
            this.DoubleBuffered = true;
            this.Name = "SliderBar";
            this.Size = new System.Drawing.Size(127, 26);
            ((System.ComponentModel.ISupportInitialize)(this.picSliderMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSliderMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Events

        [Browsable(true), Bindable(true), DefaultValue(0), Category("Behavior"),
            Description("The minimum value of the slider")]
        public int Minimum
        {
            get { return _minValue; }
            set
            {
                _minValue = value;

                // A raised minimum pulls ValueMin up, and ValueMax first where it lies below.
                // Otherwise both thumbs are repositioned, since the value-to-pixel scale depends
                // on the range.
                if (_valueMin < _minValue)
                {
                    // ValueMax moves first because the ValueMin setter rejects values above the
                    // current _valueMax.
                    if (_valueMax < _minValue) ValueMax = _minValue;
                    ValueMin = _minValue;
                }
                else
                {
                    MoveSlider(picSliderMin);
                    MoveSlider(picSliderMax);
                    this.Invalidate();
                }
            }
        }

        [Bindable(true), DefaultValue(0), Category("Behavior"),
            Description("The value of the slider")]
        public int ValueMax
        {
            get { return _valueMax; }
            set
            {
                // ValueMax must lie between ValueMin and Maximum; anything else shows a message
                // box and leaves the value unchanged.
                if (value < _valueMin || value > _maxValue)
                {
                    MessageBox.Show("Value out of bounds");
                    return;
                }

                if (value == _valueMax) return;

                _valueMax = value;

                // Only the thumb is repositioned; ValueChanged is raised here only if SynControl
                // has to push the min thumb along.
                MoveSlider(picSliderMax);
            }
        }

        [Bindable(true), DefaultValue(0), Category("Behavior"),
            Description("The value of the slider")]
        public int ValueMin
        {
            get { return _valueMin; }
            set
            {
                // ValueMin must lie between Minimum and ValueMax, mirroring the ValueMax check.
                if (value < _minValue || value > _valueMax)
                {
                    MessageBox.Show("Value out of bounds");
                    return;
                }

                if (value == _valueMin) return;

                _valueMin = value;

                MoveSlider(picSliderMin);
            }
        }

        [Bindable(true), DefaultValue(100), Category("Behavior"),
            Description("The maximum value of the slider")]
        public int Maximum
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;

                // A lowered maximum pulls ValueMax down through its setter, and ValueMin first where
                // it lies above. Otherwise both thumbs are rescaled.
                if (_valueMax > _maxValue)
                {
                    // ValueMin goes down first because the ValueMax setter rejects values below
                    // the current _valueMin.
                    if (_valueMin > _maxValue) ValueMin = _maxValue;
                    ValueMax = _maxValue;
                }
                else
                {
                    MoveSlider(picSliderMin);
                    MoveSlider(picSliderMax);

                    this.Invalidate();
                }
            }
        }

        [DefaultValue(1), Bindable(true), Category("Appearance"),
            Description("The number of positions the slider moves in response to keyboard input")]
        public int SmallChange
        {
            get { return _smallChange; }
            set { _smallChange = value; this.Invalidate(); }
        }

        [Category("Action"),
            Description("Occurs when the slider is moved")]
        public event EventHandler ValueChanged;

        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Resizing changes the pixel travel, so thumbs are re-centred and re-placed from their
            // stored values rather than keeping old pixel positions.
            picSliderMax.Top = (this.Height - picSliderMax.Height) / 2;
            picSliderMin.Top = (this.Height - picSliderMin.Height) / 2;

            MoveSlider(picSliderMax);
            MoveSlider(picSliderMin);
        }

        private void picSlider_MouseDown(object sender, MouseEventArgs e)
        {
            _dragModeEnabled = true;

            // e.X is relative to the thumb, which moves with the cursor, so each later MouseMove
            // yields only the motion since the last step.
            _startDragPoint = new Point(e.X, e.Y);
        }

        private void picSlider_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_dragModeEnabled) return;

            // Example: pressed at X 5, the cursor moves 3 px right, MouseMove reports X 8 and
            // delta 3; once the thumb shifts 3 px the cursor is again at about X 5 inside it.
            int deltaPos = e.X - _startDragPoint.X;

            if (deltaPos == 0) return;

            MoveSlider((Control)sender, deltaPos);
        }

        private void picSlider_MouseUp(object sender, MouseEventArgs e)
        {
            _dragModeEnabled = false;
        }

        #region Moving

        private bool IsMaxControl(Control slider)
        {
            // Relies on the Tag strings set in InitializeComponent; any tag other than "Max"
            // counts as the min thumb.
            return slider.Tag.ToString() == "Max";
        }

        private void MoveSlider(Control slider, int delta)
        {
            // Clamps the thumb inside the control: a step past the left edge snaps to Left 0, past
            // the right edge to Width - slider.Width, with the designer sizes 127 - 14 = 113.
            if (delta < 0 && slider.Left + delta <= 0)
            {
                slider.Left = 0;
            }
            else if (delta > 0 && slider.Left + slider.Width + delta >= this.Width)
            {
                slider.Left = this.Width - slider.Width;
            }
            else
            {
                slider.Left += delta;
            }

            // The value is then read back from the pixel position, so a drag yields whatever value
            // the rounded position maps to.
            CalculateSliderValue(slider);
            SynControl(slider);
        }

        /// <summary>
        /// A higher value sits further left, so the min thumb must not be left of the max thumb: a
        /// moving max thumb pushes it, a moving min thumb pulls the max thumb, and the shifted
        /// thumb's value is recalculated.
        /// </summary>
        private void SynControl(Control slider)
        {
            if (IsMaxControl(slider))
            {
                if (picSliderMin.Left < slider.Left)
                {
                    picSliderMin.Left = slider.Left;
                    CalculateSliderValue(picSliderMin);
                }
            }
            else
            {
                if (picSliderMax.Left > slider.Left)
                {
                    picSliderMax.Left = slider.Left;
                    CalculateSliderValue(picSliderMax);
                }
            }
        }

        private void MoveSlider(Control slider)
        {
            // Maps a value to Left, inverted: with Minimum 0, Maximum 100 and travel 113, ValueMax
            // 25 gives percent 0.25 and Left 113 - 28 = 85; an empty range puts the thumb at the
            // right edge.
            int area = _maxValue - _minValue;

            float percent;

            if (IsMaxControl(slider))
            {
                percent = (float)(_valueMax - _minValue) / (float)area;
            }
            else
            {
                percent = (float)(_valueMin - _minValue) / (float)area;
            }

            slider.Left = (this.Width - slider.Width) - (area == 0 ? 0 : Convert.ToInt32(percent * (this.Width - slider.Width)));

            SynControl(slider);
        }

        /// <summary>
        /// Inverse of the value-to-pixel map: Left 85 of 113 gives percent about 0.752, delta 75,
        /// value 100 - 75 = 25; Left 0 gives Maximum and full travel gives Minimum.
        /// </summary>
        private void CalculateSliderValue(Control slider)
        {
            int sliderMaxCount = this.Width - slider.Width;

            float percent = (float)slider.Left / (float)(sliderMaxCount);

            int delta = Convert.ToInt32(percent * (_maxValue - _minValue));

            if (IsMaxControl(slider))
            {
                _valueMax = _maxValue - delta;
            }
            else
            {
                _valueMin = _maxValue - delta;
            }

            // Raised for each recalculated thumb, so a drag step that also shifts the other thumb
            // fires it twice.
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }
        #endregion
    }
}
