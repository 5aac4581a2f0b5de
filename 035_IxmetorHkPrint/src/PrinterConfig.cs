using System;
using System.Drawing.Printing;

namespace Ixmetor.Hk.Print
{
    /// <summary>The printer of a template: its name, the copies and the offset of the page on the
    /// paper, in millimetres.</summary>
    [Serializable]
    public class PrinterConfig
    {
        string printName;
        public short Copies = 1;
        public float XOFFSET_mm;
        public float YOFFSET_mm;

        /// <summary>The default printer while none is chosen.</summary>
        public string PrintName
        {
            get { return printName ?? new PrinterSettings().PrinterName; }
            set { printName = value; }
        }
    }
}
