/*
 * Formats dates as yyyy-MM-dd text for use inside the filter clauses.
 */
using System;

namespace Framework.Filter
{
    public static class FormatDateTime
    {

        private const string dateformat = "yyyy-MM-dd";

        public static string GetFormatDate(DateTime date)
        {
            return date.ToString(dateformat);
        }
        
        /// <summary>
        /// Parses with Convert.ToDateTime under the current culture. Null, empty or unparseable
        /// input yields an empty string instead of an exception.
        /// </summary>
        public static string GetFormatDate(string date)
        {
            string strDate = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(date))
                {
                    strDate = Convert.ToDateTime(date).ToString(dateformat);
                }
            }
            catch (Exception)
            {
            }
            return strDate;
        }
    }
}
