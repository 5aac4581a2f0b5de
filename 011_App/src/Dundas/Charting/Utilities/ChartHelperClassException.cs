/*
 * An exception type adding no members of its own, only the two constructors it passes to
 * Exception.
 */
using System;

namespace Dundas.Charting.Utilities
{
    public class ChartHelperClassException : Exception
    {
        public ChartHelperClassException()
            : base()
        {
        }
        /// <summary>
        /// Keeps the causing exception as InnerException while attaching a message.
        /// </summary>
        public ChartHelperClassException(string msg, Exception innerEx)
            : base(msg, innerEx)
        {
        }
    }
}
