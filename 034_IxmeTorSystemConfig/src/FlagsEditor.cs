using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Text;

namespace IxmeTor.SystemConfig
{
	/// <summary>
	/// Multi-select enums with flags, with a
	/// <see cref="CheckedListBox"/> embedded in a
	/// <see cref="DropDownControl"/>.
	/// </summary>
	public class FlagsEditor : UITypeEditor
	{    
		/// <summary>
		/// The list control is built once in the constructor and refilled on every EditValue call,
		/// so these fields carry over between edits.
		/// </summary>
		IWindowsFormsEditorService _edSvc;
		CheckedListBox _list;
		Type _flagsType;
		bool _cancel;

		/// <summary>
		/// Initializes a new instance of the <see cref="FlagsEditor"/>
		/// class.
		/// </summary>
		/// <param name="flagsType">The <see cref="Type"/> of the enum.</param>
		public FlagsEditor(Type flagsType)
		{
			_flagsType = flagsType;
			_list = new CheckedListBox();
			_list.BorderStyle = BorderStyle.FixedSingle;
			_list.CheckOnClick = true;
			_list.ThreeDCheckBoxes = false;
			_list.KeyPress += new KeyPressEventHandler(_list_KeyPress);
		}

		/// <summary>
		/// Returns the <see cref="UITypeEditorEditStyle"/> used by this
		/// object.
		/// </summary>
		/// <returns>The requested edit style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Show the UI for editing the given object.
		/// </summary>
		/// <param name="ctx">Information about the object.</param>
		/// <param name="provider">A service provider object.</param>
		/// <param name="value">The object being edited.</param>
		/// <returns>The new value of the object.</returns>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			_edSvc = (IWindowsFormsEditorService)
				provider.GetService(typeof(IWindowsFormsEditorService));

			// Without the editor service no dropdown can be shown, so the value comes back
			// unchanged.
			if (_edSvc == null)
				return value;

			// fill the list
			if (value == null) value = 0;
			_list.Items.Clear();

			foreach (object val in Enum.GetValues(_flagsType))
			{
				object intIndependentVal = val;
				// we don't want an "existing" field
				if ((int)intIndependentVal == 0)
					continue;

				// An item is ticked only when all of its bits are set. For value 5, items 1 and 4
				// are ticked, and a combined member 3 stays unticked because bit 2 is clear.
				CheckState cs =
					((int)value & (int)intIndependentVal) == (int)intIndependentVal ?
					CheckState.Checked : CheckState.Unchecked;

				_list.Items.Add(intIndependentVal, cs);
			}
			// There is one row per item plus one spare, capped at 300 pixels. For example, 4 items
			// at font height 12 give 60.
			_list.Height = Math.Min(300, (_list.Items.Count + 1) * _list.Font.Height);

			// show the dropdown
			_cancel = false;
			// DropDownControl blocks until the dropdown closes. _cancel is reset just before it so
			// an Escape from an earlier edit does not carry over.
			_edSvc.DropDownControl(_list);

			if (!(_cancel))
			{
				StringBuilder sb = new StringBuilder();
				foreach (object o in _list.CheckedItems)
				{
					object intIndependentObj = o;
					if (sb.Length > 0) sb.Append(", ");
					sb.Append(intIndependentObj.ToString());
				}

				// Ticked items are joined with ", ", the form Enum.ToString uses for flags, and
				// parsed back into the enum type. With nothing ticked the parsed text is "0".
				return Enum.Parse(_flagsType, sb.Length > 0 ? sb.ToString() : "0");
			}
			else
				return value;
		}
		
		private void _list_KeyPress(Object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				// Escape sets _cancel so EditValue returns the original value. Enter closes the
				// dropdown and keeps the ticks.
				case (char)27:
				{
					_cancel = true;
					_edSvc.CloseDropDown();
					break;
				}

				case (char)13:
				{
					_edSvc.CloseDropDown();
					break;
				}
			}
		}
	}
}
