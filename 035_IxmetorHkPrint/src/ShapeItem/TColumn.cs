using System;
using System.ComponentModel;
using System.Drawing;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>A column of a DrawGrid: its caption, the bound column of the detail table and how the
    /// values are written.</summary>
    [Serializable]
    public class TColumn
    {
        public TColumn()
        {
            Width = 20f;
            Caption = "列";
            ColumnName = "";
            FormatString = "";
            TextAlignFix = StringAlignment.Center;
            TextAlign = StringAlignment.Near;
        }

        [DisplayName("列宽"), Description("单位毫米")]
        public float Width { get; set; }

        [DisplayName("标题")]
        public string Caption { get; set; }

        [DisplayName("列名"), Description("明细表中取值的列")]
        public string ColumnName { get; set; }

        [DisplayName("格式化字符串"), Description("数值如 #,##0.00,日期如 yyyy-MM-dd")]
        public string FormatString { get; set; }

        [DisplayName("标题对齐")]
        public StringAlignment TextAlignFix { get; set; }

        [DisplayName("内容对齐")]
        public StringAlignment TextAlign { get; set; }

        [DisplayName("合计"), Description("是否在合计行汇总本列")]
        public bool bTotal { get; set; }

        [Browsable(false)]
        public decimal SumData { get; set; }

        /// <summary>The value through FormatString; null and DBNull give "".</summary>
        public string FormatToString(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            IFormattable f = value as IFormattable;
            return f != null && !string.IsNullOrEmpty(FormatString) ? f.ToString(FormatString, null) : value.ToString();
        }

        public override string ToString() { return Caption; }
    }
}
