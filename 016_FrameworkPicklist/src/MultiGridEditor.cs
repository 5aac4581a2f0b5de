/*
 * Edits a value by showing a GridControl in a drop-down through the Windows Forms editor service,
 * then returning the key column of the chosen row. EditValue sizes the grid, selects the row
 * matching the current value, and blocks while the grid is open. Click, Enter or Escape close it;
 * Escape also sets a cancel flag so the incoming value comes back. Scrolling the grid loads more
 * rows through Visit.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

using C1.Win.C1FlexGrid;

using Framework.WinControls.C1;
using Framework.Kernel;


namespace Framework.Picklist
{
    class MultiGridEditor : UITypeEditor
	{
		IWindowsFormsEditorService _editorService;
		/// <summary>
		/// Set by Escape before closing. EditValue clears it before each drop-down, and when it is
		/// set EditValue returns the incoming value.
		/// </summary>
		bool _cancel;

        private GridControl _flex;
        public GridControl Flex
        {
            get { return _flex; }
        }

        private string _keyColumn = "number";
        public string KeyColumn
        {
            get { return _keyColumn; }
            set { _keyColumn = value; }
        }

        #region get SelectRow
        
        public Row SelectRow
        {
            get
            {
                return _flex.SelectRow;
            }
        }

        #endregion

        public MultiGridEditor() : base()
		{
            if (_flex == null)
            {
                _flex = new GridControl();
            }

            _flex.AutoSearch = AutoSearchEnum.FromCursor;
			Initialize();
		}

        public MultiGridEditor(GridControl flex, string keyColumn)
		{
            // The key column must exist on the given grid, or an ApplicationException naming it is
            // thrown.
            if (!flex.Cols.Contains(keyColumn))
            {
                throw new ApplicationException(string.Format("Column '{0}' not found on the grid.", keyColumn));
            }

            _keyColumn = keyColumn;
			_flex = flex;

			Initialize();
		}

		private void Initialize()
		{
			// bind event handlers
			_flex.Click += new EventHandler(_flex_Click);
			_flex.KeyPress += new KeyPressEventHandler(_flex_KeyPress);
			_flex.KeyDown += new KeyEventHandler(_flex_KeyDown);
            
            _flex.AfterScroll += new RangeEventHandler(_flex_AfterScroll);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			// get editor service
			_editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Without the editor service no drop-down can be shown, so the value is returned
			// unchanged.
			if (_editorService == null) return value;

			// size dropdown to fit flex
			int wid = _flex.Cols[_flex.Cols.Count - 1].Right;
			int hei = 250; 
			_flex.ClientSize = new Size(wid, hei);

            int col = _flex.Cols[_keyColumn].Index;
			// select the current value in the flex
			_flex.Col = col;
			// Only a string value is searched, as a full, case-insensitive match in the key column
			// with wrap-around. For any other value, or when no row matches, Row is -1.
			_flex.Row = (value is string) ? _flex.FindRow((string)value, _flex.Cols.Fixed, col, false, true, true) : -1;
			_cancel = false;
			// Blocks until the drop-down is closed.
			_editorService.DropDownControl(_flex);

			// update value if not cancelled
			if (!_cancel && _flex.Row > -1 && _flex.Col > -1)
			{
				// The value is read by key column name, whichever column has focus.
				value = _flex[_flex.Row, _keyColumn];
				_flex.Select(_flex.Row, _flex.Col);
			}

			// return new or old value
			return value;
		}

        private void _flex_AfterScroll(object sender, RangeEventArgs e)
        {
            _flex.Visit();
        }

		private void _flex_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Cancel:
					e.Handled = true;
					_cancel = true;
					if (_editorService != null) _editorService.CloseDropDown();
					break;
                case Keys.Up:
                    // With no row selected, Up or Down selects row index 0 so the arrow keys have
                    // a starting point.
                    if (_flex.Row == -1)
                    {
                        _flex.Select(_flex.Row + 1, _flex.Col);
                    }
                    break;
				case Keys.Return:
					e.Handled = true;
					// Enter closes without setting the cancel flag, so the current row becomes the
					// value.
					if (_editorService != null) _editorService.CloseDropDown();
					break;
				case Keys.Escape:
					e.Handled = true;
					_cancel = true;
					if (_editorService != null) _editorService.CloseDropDown();
					break;
                case Keys.Down:
                    if (_flex.Row == -1)
                    {
                        _flex.Select(_flex.Row +  1, _flex.Col);
                    }
                    break;
			}
		}

		private void _flex_Click(object sender, EventArgs e)
		{
			// A click closes the list and keeps the clicked selection as the value.
			if (_editorService != null) _editorService.CloseDropDown();
		}

		private void _flex_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case (char)27: // Esc cancels the selection
					e.Handled = true;
					_cancel = true;
					_editorService.CloseDropDown();
					break;
				case (char)13: // Enter raults in a selection
					e.Handled = true;
					_editorService.CloseDropDown();
					break;
			}
		}

    }
}
