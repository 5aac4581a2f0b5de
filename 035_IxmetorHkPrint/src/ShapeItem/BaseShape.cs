using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;

namespace Ixmetor.Hk.Print.ShapeItem
{
    /// <summary>
    /// A shape of a print template: besides the drawing it takes its values from DataSource (table
    /// TableIndex, column ValueColumn, row MasterRowIndex; the detail rows of the current page are
    /// DetailRows from DetailRowIndex) and knows the page being printed.
    /// </summary>
    [Serializable]
    public abstract class BaseShape : Ixmetor.DrawShapeLib.ShapeItem.BaseShape, ISerializable
    {
        protected int _tableIndex;
        protected string valuecolumn = "";

        protected BaseShape() { }

        protected BaseShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            valuecolumn = info.GetString("ValueColumn");
            _tableIndex = info.GetInt32("TableIndex");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ValueColumn", valuecolumn);
            info.AddValue("TableIndex", _tableIndex);
        }

        [Browsable(false)]
        public virtual Image IconImage { get { return null; } }

        /// <summary>A shape icon from the program's images (a blank one when it is not there).</summary>
        public static Image GetIconImage(string name)
        {
            return Framework.Kernel.ResourceService.GetBitmap(name);
        }

        [Category("数据"), DisplayName("列名")]
        public virtual string ValueColumn { get { return valuecolumn; } set { valuecolumn = value; } }

        [Browsable(false)]
        public DataSet DataSource { get; set; }

        [Browsable(false)]
        public int TableIndex { get { return _tableIndex; } set { _tableIndex = value; } }

        /// <summary>The data source has the table TableIndex with at least one row.</summary>
        [Browsable(false)]
        public bool GetDataSourceIsNotNullOrEmpty
        {
            get { return DataSource != null && DataSource.Tables.Count > TableIndex && DataSource.Tables[TableIndex].Rows.Count > 0; }
        }

        [Browsable(false)]
        public int MasterRowIndex { get; set; }

        [Browsable(false)]
        public DataRow[] DetailRows { get; set; }

        [Browsable(false)]
        public int DetailRowIndex { get; set; }

        [Browsable(false)]
        public int CurrentPage { get; set; }

        [Browsable(false)]
        public int TotalPages { get; set; }
    }
}
