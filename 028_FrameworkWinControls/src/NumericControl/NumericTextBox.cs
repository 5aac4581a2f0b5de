using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Framework.WinControls.NumericControl
{
	public class NumericTextBox : TextBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		private string formatSting="#,##0.00";
		/// <summary>
		/// Must be a format string accepted by .NET framwork as a paramer in ToString().
		/// </summary>
		public string FormatString
		{
			get {return formatSting;}
			set {formatSting=value;}
		}
		/// <summary>
		/// Get the value in the box. Always return 0 if Text cannot be 
		/// successfully parsed at any time.
		/// </summary>
		public Decimal Value
		{
			get
			{
				// Blank text reads as zero instead of failing to parse.
				if (this.Text=="")
				{
					return 0M;
				}
				else
				{
					try
					{
						return Decimal.Parse(this.Text,NumberStyles.AllowLeadingSign|NumberStyles.AllowDecimalPoint|NumberStyles.AllowThousands,CultureInfo.InvariantCulture);
					}
					catch
					{
						return 0M;
					}
				}
			}
			set
			{
				try
				{
					// Round-trips through a string so the value is shown in FormatString.
					this.Text = Decimal.Parse(value.ToString(),NumberStyles.AllowLeadingSign|NumberStyles.AllowDecimalPoint|NumberStyles.AllowThousands).ToString(formatSting,CultureInfo.InvariantCulture);
				}
				catch
				{
					this.Text ="0";
				}
			}
		}
		public NumericTextBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Multiline = true;
			this.WordWrap = false;
			this.Text="";
			this.TextAlign = HorizontalAlignment.Right;
		}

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Accepts only digits, a single decimal point and control keys; 
		/// the minus key toggles a leading sign. 
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			if (Char.IsNumber(e.KeyChar) || e.KeyChar == '.' || Char.IsControl(e.KeyChar))
			{
				if (e.KeyChar =='.')
				{
					// Rejects a second decimal point; the first one is accepted anywhere.
					e.Handled = (this.Text.LastIndexOf('.') != -1);
				}
				else
				{
					e.Handled = false;
				}
			}
			else
			{
				// The minus key is also marked handled here, so it never reaches the text as typed
				// input; the sign is toggled below instead.
				e.Handled = true;
			}

			if (e.KeyChar == '-')
			{
				int i = this.SelectionStart;
				if (this.Text.LastIndexOf('-') != -1)
				{
					// Removes the first character, which is assumed to be the minus sign since the
					// code only ever adds it at the front.
					this.Text = this.Text.Remove(0,1);
					// Keeps the caret on the same digit after the leading character goes; clamped
					// so it never goes below zero.
					this.SelectionStart = Math.Max(0, i-1);
				}
				else
				{
					this.Text = '-'+this.Text;
					this.SelectionStart = i+1;
				}
			}
		}
        public void RefreshData()
        {
            // Text that cannot be parsed is reformatted as zero here.
            this.Text = this.Value.ToString(this.formatSting,CultureInfo.InvariantCulture);
        }
		protected override void OnLostFocus(EventArgs e)
		{
			// Reformats before the base raises LostFocus, so handlers see the formatted text.
			this.RefreshData();
			base.OnLostFocus (e);
		}
	}
}
