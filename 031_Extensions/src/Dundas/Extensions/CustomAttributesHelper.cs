using System;
using Dundas.Charting.WinControl;
using System.ComponentModel;
using System.Drawing.Design;

namespace Dundas.Extensions
{
	/// <summary>
	/// Class CustomAttributes.
	/// </summary>
	public class CustomAttributes
	{
		#region Private Fields

		//Chart referene
		private Chart m_chart;

		//Series reference
		private Series m_selectedSeries;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomAttributes"/> class.
		/// </summary>
		public CustomAttributes() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomAttributes"/> class.
		/// </summary>
		/// <param name="chartObj">The chart obj.</param>
		/// <param name="selectedSeries">The selected series.</param>
		public CustomAttributes(Chart chartObj, Series selectedSeries)
		{
			m_chart = chartObj;
			m_selectedSeries = selectedSeries;
		}

		#endregion
	}

	/// <summary>
	/// Keeps its own chart and series references because the base fields are private; the base
	/// constructor that runs here is the parameterless one, so those fields stay null.
	/// </summary>
	public class HeatMapCustomAttributes : CustomAttributes
	{
		private Chart my_chart;
		private Series my_selectedSeries;
		public HeatMapCustomAttributes(Chart chartObj, Series selectedSeries)
		{
			my_chart = chartObj;
			my_selectedSeries = selectedSeries;
			Prepare(selectedSeries);
		}

		/// <summary>
		/// Fills in defaults only for keys that are still missing, so values already stored on the
		/// series are kept. Keys left without a default read as false, 0 or null through the
		/// properties below.
		/// </summary>
		static void Prepare(Series mySeries)
		{
			// The getter of LayoutStyle throws without a stored value, so this default is
			// required, not cosmetic.
			if (mySeries[".LayoutStyle"] == null)
			{
				mySeries[".LayoutStyle"] = "Rectangular";
			}

			if (mySeries[".HideLargeLabels"] == null)
			{
				mySeries[".HideLargeLabels"] = "true";
			}

			// These two keys have no leading dot, unlike the others; the getters and setters below
			// use the same spelling.
			if (mySeries["ShowColorSwatch"] == null)
			{
				mySeries["ShowColorSwatch"] = "true";
			}

			if (mySeries["ShowTitle"] == null)
			{
				mySeries["ShowTitle"] = "true";
			}
		}

		public enum HeatMapLayoutStyle
		{
			Horizontal, Vertical, Rectangular
		}

		/// <summary>
		/// Set OR Get The layout style of the HeatMap
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Sets the current layout style of the HeapMap")]
		public HeatMapLayoutStyle LayoutStyle
		{
			get
			{
				// Enum.Parse throws if the stored text is not a member name; it is case-sensitive,
				// so "rectangular" fails. Prepare guarantees a value only when the key was missing
				// at creation.
				return (HeatMapLayoutStyle)Enum.Parse(typeof(HeatMapLayoutStyle), my_selectedSeries[".LayoutStyle"]);
			}
			set
			{
				// Stores the member name, such as "Vertical", which is the same form the getter
				// parses back.
				my_selectedSeries[".LayoutStyle"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get the option to Hide/Show
		/// the labels that do not fit
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Hide the labels that do not fit within the datapoint")]
		public bool HideLargeLabels
		{
			get
			{
				return Convert.ToBoolean(my_selectedSeries[".HideLargeLabels"]);
			}
			set
			{
				// bool.ToString writes "True" or "False"; the getter reads either case.
				my_selectedSeries[".HideLargeLabels"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get the option to Saturate/Desaturate
		/// the colors
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Enhance the colors for more visual appeal")]
		public bool SaturateColors
		{
			get
			{
				// This key has no default from Prepare, so a missing value returns false, since
				// Convert.ToBoolean(null) is false; any text other than "True" or "False" in any
				// case throws a FormatException.
				return Convert.ToBoolean(my_selectedSeries[".SaturateColors"]);
			}
			set
			{
				my_selectedSeries[".SaturateColors"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get the option to Hide/Show
		/// the color swatch
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Show/Hide the Color Swatch")]
		public bool ShowColorSwatch
		{
			get
			{
				return Convert.ToBoolean(my_selectedSeries["ShowColorSwatch"]);
			}
			set
			{
				my_selectedSeries["ShowColorSwatch"] = value.ToString();

			}
		}

		/// <summary>
		/// Set OR Get the option to Hide/Show
		/// the series name
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Show/Hide Series Name")]
		public bool ShowTitle
		{
			get
			{
				return Convert.ToBoolean(my_selectedSeries["ShowTitle"]);
			}
			set
			{
				my_selectedSeries["ShowTitle"] = value.ToString();

			}
		}

		/// <summary>
		/// Set OR Get the From Text
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("From Text")]
		public string FromText
		{
			get
			{
				// Returns null while the key has never been set.
				return my_selectedSeries[".FromText"];
			}
			set
			{
				// ToString on a null value throws a NullReferenceException, so null cannot be
				// assigned to clear the text.
				my_selectedSeries[".FromText"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get the To Text
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("To Text")]
		public string ToText
		{
			get
			{
				return my_selectedSeries[".ToText"];
			}
			set
			{
				my_selectedSeries[".ToText"] = value.ToString();

			}
		}

		/// <summary>
		/// Set OR Get the option Dynamics Sizing (Auto Fit) 
		/// for node labels text
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Resize the labels so that they will fit in smaller nodes")]
		public bool LabelsAutoFit
		{
			get
			{
				return Convert.ToBoolean(my_selectedSeries[".LabelsAutoFit"]);
			}
			set
			{
				my_selectedSeries[".LabelsAutoFit"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get the width of the margin in pixels
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("The width of the margin in pixels")]
		public int Margin
		{
			get
			{
				// A missing value reads as 0; non-numeric text throws a FormatException.
				return Convert.ToInt32(my_selectedSeries[".Margin"]);
			}
			set
			{
				my_selectedSeries[".Margin"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get the minimum font size when using
		/// dynamic label resizing
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("The minimum font size used when resizing labels")]
		public float MinFontSize
		{
			get
			{
				// Parsing uses the current culture, and so does the setter's ToString, so a value
				// stored as "8,5" under one culture may not read back under another.
				return Convert.ToSingle(my_selectedSeries[".MinFont"]);
			}
			set
			{
				my_selectedSeries[".MinFont"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get Truncates the lables and place three (...) at the end
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Cuts labels short by adding ...")]
		public bool TruncateLabels
		{
			get
			{
				return Convert.ToBoolean(my_selectedSeries[".TruncateLabels"]);

			}
			set
			{
				my_selectedSeries[".TruncateLabels"] = value.ToString();

			}
		}

		/// <summary>
		/// Set OR Get the Maximum Characters
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("The maximum numbers of character because adding '...'")]
		public byte MaxCharacters
		{
			get
			{
				// A missing value reads as 0; text outside 0 to 255 throws an OverflowException.
				return Convert.ToByte(my_selectedSeries[".MaxCharacters"]);
			}
			set
			{
				my_selectedSeries[".MaxCharacters"] = value.ToString();
			}
		}

		/// <summary>
		/// Set OR Get the option Allow Rotation
		/// </summary>
		[Category("Custom Attributes"), Bindable(true),
		Description("Allows the labels to be automatically rotated to fit")]
		public bool AllowRotation
		{
			get
			{
				return Convert.ToBoolean(my_selectedSeries[".AllowRotation"]);
			}
			set
			{
				my_selectedSeries[".AllowRotation"] = value.ToString();
			}
		}
	}
}
