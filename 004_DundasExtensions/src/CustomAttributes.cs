using System;
using System.Collections.Generic;
using Dundas.Charting.WinControl;
using System.Drawing;
using System.ComponentModel;

/**************************************************
 * Custom Attributes for Column Plus Chart Type
 * 
 * This class uses the supporting class "Data Point Attributes" which is visible in Chart Designer.
 **************************************************/
namespace Dundas.Extensions
{
#if CUSTOMATTRIBUTES_COPY // built once, from 031 CustomAttributesHelper.cs
    public class CustomAttributes
    {
        Chart _mychart = null;
        Series _myseries = null;

        public CustomAttributes( ) {}
        public CustomAttributes(Chart chartObj, Series selectedSeries)
        {
            _mychart = chartObj;
            _myseries = selectedSeries;
        }
    }
#endif

    /****************************************************************************************************************/
    /* Column Plus Custom Attributes*/
    public class ColumnPlusCustomAttributes:
      CustomAttributes
    {
        /// <summary>
        /// The constructor stores the chart and series here, not in the base class fields, so every
        /// property below reads and writes through this series.
        /// </summary>
        Chart _chart = null;
        Series _series = null;

        public ColumnPlusCustomAttributes(Chart chartObj, Series selectedSeries)
        {
            _chart = chartObj;
            _series = selectedSeries;

            //Set the Default Values -- This is done outside the set methods as a work around
            //to handling the chart designer overloading .ToString() and converting our default
            //values to "System.Collections.Generic.Dictionary`2[System.String,System.String]"
            
            SetDefaultValues(selectedSeries);
        }

        /// <summary>
        /// Only keys that read back null get a default; a value already stored on the series, even
        /// an empty string, is left as it is. ShowLightSource, PointWidth, LightSourcePositionX/Y
        /// and ColumnOffset get no default here.
        /// </summary>
        static void SetDefaultValues(Series s)
        {
            // Set default strings to be used:
            if (s["EmptyPointValue"] == null)
                s["EmptyPointValue"] = "Average";
            if (s["LabelStyle"] == null)
                s["LabelStyle"] = "Auto";
            if (s["DrawingStyle"] == null)
                s["DrawingStyle"] = "Default";
            if (s["ComicBookStyle"] == null)
                s["ComicBookStyle"] = "Mixed";
            if (s["Saturate"] == null)
                s["Saturate"] = "true";
        }

        /// <summary>
        /// Determines how the column is draw by choosing a Comic Book style.
        /// </summary>
        [TypeConverter("ComicComicBookStyle")]
        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("The drawing style used to draw the columns")]
        public ComicComicBookStyle ComicBookStyle
        {
            get
            {
                // Enum.Parse throws if the stored text is not a member name of
                // ComicComicBookStyle, so a hand-edited attribute such as "style1" or "Style3"
                // fails here. The constructor's default of "Mixed" keeps the first read from
                // parsing null.
                ComicComicBookStyle o = (ComicComicBookStyle)Enum.Parse(typeof(ComicComicBookStyle),
                    _series["ComicBookStyle"]);
                return o;
            }
            set { _series["ComicBookStyle"] = value.ToString(); }
        }

        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("")]
        [TypeConverter(typeof(bool))]
        public bool ShowLightSource
        {
            // Convert.ToBoolean returns false for a missing (null) attribute, so a series without
            // ShowLightSource reads as false. Any text other than "True" or "False"
            // (case-insensitive) throws.
            get { return Convert.ToBoolean(_series["ShowLightSource"]); }
            set { _series["ShowLightSource"] = value.ToString(); }
        }

        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("")]
        [TypeConverter(typeof(bool))]
        public bool Saturate
        {
            // The constructor stores "true" when the attribute is missing, so Saturate reads true
            // until it is set.
            get { return Convert.ToBoolean(_series["Saturate"]); }
            set { _series["Saturate"] = value.ToString(); }
        }

        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("Gets or sets the width (in pixels) of data points")]
        [TypeConverter(typeof(float))]
        public float PointWidth
        {
            // Convert.ToSingle returns 0 for a missing attribute. The value is written and read
            // back in the invariant culture, as the chart types read it.
            get { return Convert.ToSingle(_series["PointWidth"], System.Globalization.CultureInfo.InvariantCulture); }
            set { _series["PointWidth"] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("")]
        [TypeConverter(typeof(double))]
        public double LightSourcePositionX
        {
            // This reads 0 when the attribute is missing. Like the other numeric properties, it
            // round-trips through current-culture text.
            get { return Convert.ToDouble(_series["LightSourcePositionX"]); }
            set { _series["LightSourcePositionX"] = value.ToString(); }
        }

        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("")]
        [TypeConverter(typeof(double))]
        public double LightSourcePositionY
        {
            get { return Convert.ToDouble(_series["LightSourcePositionY"]); }
            set { _series["LightSourcePositionY"] = value.ToString(); }
        }

        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("")]
        [TypeConverter(typeof(float))]
        public double ColumnOffset
        {
            // The value is parsed as float and widened to the double property type, so precision
            // beyond float is lost. For example, setting 0.1 reads back as 0.100000001490116.
            get { return Convert.ToSingle(_series["ColumnOffset"]); }
            set { _series["ColumnOffset"] = value.ToString(); }
        }

        /// <summary>
        /// Determines how the column is drawn by selecting the drawing style
        /// </summary>
        [TypeConverter("ColumnEmptyPointValue")]
        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("The drawing style used to draw the columns")]
        public ChartExDrawingStyle DrawingStyle
        {
            get
            {
                // Parsing is case-sensitive and fails on names outside ChartExDrawingStyle. The
                // missing-key case is covered by the "Default" written in SetDefaultValues.
                ChartExDrawingStyle o = (ChartExDrawingStyle)Enum.Parse(typeof(ChartExDrawingStyle),
                    _series["DrawingStyle"]);
                return o;
            }
            // Storing the enum name keeps the text parseable by the getter. Renaming an enum
            // member would make attributes saved under the old name throw on read.
            set { _series["DrawingStyle"] = value.ToString(); }
        }

        /// <summary>
        /// Determines how the empty point value is handled
        /// </summary>
        [TypeConverter("ColumnEmptyPointValue")]
        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("Custom Attributes Available")]
        public ChartExEmptyPointValue EmptyPointValue
        {
            get
            {
                // The default "Average" set in the constructor keeps this from parsing null on a
                // new series.
                ChartExEmptyPointValue o = (ChartExEmptyPointValue)Enum.Parse(typeof(ChartExEmptyPointValue), _series["EmptyPointValue"]);
                return o;
            }
            set { _series["EmptyPointValue"] = value.ToString(); }
        }

        /// <summary>
        /// Determines how the labels are drawn
        /// </summary>
        [TypeConverter("ColumnLabelStyle")]
        [Category("Custom Attributes")]
        [Bindable(true)]
        [Description("Custom Attributes Available")]
        public ChartExLabelStyle LabelStyle
        {
            get
            {
                // The default "Auto" set in the constructor keeps this from parsing null on a new
                // series.
                ChartExLabelStyle o = (ChartExLabelStyle)Enum.Parse(typeof(ChartExLabelStyle), _series["LabelStyle"]);
                return o;
            }
            set { _series["LabelStyle"] = value.ToString(); }
        }

        /// <summary>
        /// Determines how the column is drawn
        /// </summary>
        public enum ChartExDrawingStyle
        {
            ComicBook,
            Edged,
            Default,
            Gleam,
            Chapeau,
            Gemstone,
            Polished,
            LightSource,
            Fog,
            Snow,
            Wood,
            Glazed,
            Barber,
            Racing
        };
        public enum ComicComicBookStyle
        {
            Style1, 
            Style2,
            Mixed
        }

        /// <summary>
        /// Determines how the empty point value is handled
        /// </summary>
        public enum ChartExEmptyPointValue
        {
            Average,
            Zero
        }

        /// <summary>
        /// Determines how the labels are drawn
        /// </summary>
        public enum ChartExLabelStyle
        {
            Auto,
            Top,
            Bottom,
            Right,
            Left,
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight,
            Center
        }
    }
    /****************************************************************************************************************/
}
