/*
 * Shows the wait cursor until Dispose, which restores the cursor that was current at construction.
 */
using System;
using System.Windows.Forms;

namespace IxmeTor.ConfigWizard
{
	public class WaitCursor : IDisposable
	{
		private Cursor _cursor;

		public WaitCursor()
		{
			_cursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = _cursor;
		}
	}
}
