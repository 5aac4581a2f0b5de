/*
 * Turns a chart value into label text by way of a composite format string. Both FormatValue
 * overloads hand their work to FormatValueInternal. It first reshapes the caller's format using
 * fragments from StringLookup.Resolve, then formats the value as a date, a time or a number,
 * depending on valueType. Numbers can be divided by 100 for percent formats, and are retried as a
 * long if double formatting throws. ParseDouble is a separate parsing helper.
 */
namespace App.ChartLabels {
    using System;
    using System.Globalization;
    using Dundas.Charting.WinControl;

    internal class LabelFormatter {
        /// <summary>
        /// Forwards to the full overload with raiseEvent set to true.
        /// </summary>
        public static string FormatValue(Chart chart, object obj, double value, string format, ChartValueTypes valueType, ChartElementType elementType) {
            return FormatValue(chart, obj, value, format, valueType, elementType, true);
        }
        public static string FormatValue(Chart chart, object obj, double value, string format, ChartValueTypes valueType, ChartElementType elementType, bool raiseEvent) {
            // raiseEvent plays no part in the result.
            string text = FormatValueInternal(chart, obj, value, format, valueType, elementType);
            return text;
        }
        private static string FormatValueInternal(Chart chart, object obj, double value, string format, ChartValueTypes valueType, ChartElementType elementType) {
            string formatString = format ?? String.Empty, result = StringLookup.Resolve("");
            if (formatString != null && formatString.Length>0) {
                // Each '{' that does not already begin the resolved three-character prefix is
                // skipped when the resolved one-character fragment precedes it, and otherwise gets
                // the resolved two-character fragment inserted right after it. A format with no
                // '{' is wrapped between resolved fragments.
                int index = formatString.IndexOf('{', 0);
                if (index >= 0) {
                    // The search restarts at index + 1, so text inserted after a brace is scanned
                    // past rather than looping forever.
                    for(; index >= 0; index = formatString.IndexOf('{', index + 1)) {
                        if (!formatString.Substring(index).StartsWith(StringLookup.Resolve("ᓤᒙᒣ")))
                            if (index >= 1 && formatString.Substring(index - 1, 1) == StringLookup.Resolve("ᓤ"))
                                continue;
                            else
                                formatString = formatString.Insert(index + 1, StringLookup.Resolve("ᒙᒣ"));
                    }
                }
                else
                    formatString = StringLookup.Resolve("ᓤᒙᒣ") + formatString + StringLookup.Resolve("ᓦ");
            }
            // The double is read as an OLE Automation date through DateTime.FromOADate, and an
            // empty format falls back to a resolved default.
            if (valueType == ChartValueTypes.Date || valueType == ChartValueTypes.DateTime) {
                if (formatString.Length == 0)
                    formatString = StringLookup.Resolve("ᓤᒙᒣᓍᓦ");
                result = String.Format(formatString, DateTime.FromOADate(value));
            }
            else if (valueType == ChartValueTypes.Time) {
                if (formatString.Length == 0)
                    formatString = StringLookup.Resolve("ᓤᒙᒣᓝᓦ");
                result = String.Format(formatString, DateTime.FromOADate(value));
            }
            else {
                bool failed = false;
                bool isPercent = false;
                // A format of 5 to 7 characters with 'P' or 'p' at index 3 counts as percent when
                // it is 5 long, 6 long with a digit at index 4, or 7 long with digits at indexes 4
                // and 5.
                if (formatString.Length >= 5 && formatString.Length <= 7) {
                    if (formatString[3] == 'P' || formatString[3] == 'p')
                        if (formatString.Length == 7 && char.IsDigit(formatString[4]) && char.IsDigit(formatString[5]))
                            isPercent = true;
                        else if (formatString.Length == 6 && char.IsDigit(formatString[4]))
                            isPercent = true;
                        else if (formatString.Length == 5)
                            isPercent = true;
                }
                if (!isPercent) {
                    int pos = 0;
                    // Any '%' after position 0 that does not follow a backslash also marks a
                    // percent format. A '%' at position 0 never counts.
                    while ((pos = formatString.IndexOf('%', pos)) >= 0) {
                        if (pos > 0 && formatString[pos - 1] != '\\')
                            isPercent = true;
                        ++pos;
                    }
                }
                // Percent formatting multiplies by 100, so the value is divided first. For
                // example, 25 becomes 0.25 and shows as 25 percent.
                if (isPercent)
                    value = value / 100.0;
                if (formatString.Length == 0)
                    formatString = StringLookup.Resolve("ᓤᒙᒣᒰᓦ");
                // The value is formatted as a double first. If that throws, the retry casts it to
                // long, so 3.9 becomes 3, for formats that accept only integers.
                try {
                    result = String.Format(formatString, value);
                }
                catch (Exception) {
                    failed = true;
                }
                if (failed) {
                    failed = false;
                    try {
                        result = String.Format(formatString, (long)value);
                    }
                    catch (Exception) {
                        failed = true;
                    }
                }
                // When both attempts fail, the caller's original format argument is returned
                // unchanged, even if it was null.
                if (failed)
                    return format;
            }
            return result;
        }
        /// <summary>
        /// The invariant culture is tried first. Only if that parse throws does the current culture
        /// get a try, and an exception from that second parse reaches the caller.
        /// </summary>
        internal static double ParseDouble(string text) {
            double value = 0;
            try {
                value = Double.Parse(text, CultureInfo.InvariantCulture);
            }
            catch
            {
                value = Double.Parse(text, CultureInfo.CurrentCulture);
            }
            return value;
        }
    }
}
