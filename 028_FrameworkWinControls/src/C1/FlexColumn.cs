/*
 * Holds the display and behaviour settings for one column of a C1FlexGrid as plain properties over
 * private fields. The constructor fills in defaults: all five Allow flags are true, the text
 * settings are empty strings, sorting is None, the column is visible and the width is -1. It then
 * builds a throwaway grid so it can take ready-made CellStyle objects from that grid's style
 * collection. The only member with logic is DataType, which rewrites whatever it is given into a
 * "System."-prefixed name. Nothing in this class applies the settings to a grid; it only stores
 * them.
 */
using System;
using System.Collections;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;

namespace Framework.WinControls.C1
{
    /// <summary>
    /// C1列
    /// </summary>
    /// <createDate>2012-06-06</createDate>
    public class FlexColumn
    {

        #region 字段、属性

        /// <summary>
        /// 是否允许拖动
        /// </summary>
        private bool allowDragging;
        /// <summary>
        /// 允许拖动
        /// </summary>
        public bool AllowDragging
        {
            // The five Allow flags start as true in the constructor, so a new column permits
            // dragging, editing, merging, resizing and sorting until a caller turns a flag off.
            get { return allowDragging; }
            set { allowDragging = value; }
        }

        /// <summary>
        /// 是否允许编辑
        /// </summary>
        private bool allowEditing;
        /// <summary>
        /// 允许编辑
        /// </summary>
        public bool AllowEditing
        {
            get { return allowEditing; }
            set { allowEditing = value; }
        }

        /// <summary>
        /// 是否允许合并
        /// </summary>
        private bool allowMerging;
        /// <summary>
        /// 是否允许合并
        /// </summary>
        public bool AllowMerging
        {
            // Merging is switched on by default as well, not left at the bool default of false, so
            // it must be set to false explicitly wherever merged cells are unwanted.
            get { return allowMerging; }
            set { allowMerging = value; }
        }

        /// <summary>
        /// 是否允许调整大小
        /// </summary>
        private bool allowResizing;
        /// <summary>
        /// 允许调整大小
        /// </summary>
        public bool AllowResizing
        {
            get { return allowResizing; }
            set { allowResizing = value; }
        }

        /// <summary>
        /// 是否允许排序
        /// </summary>
        private bool allowSorting;
        /// <summary>
        /// 允许排序
        /// </summary>
        public bool AllowSorting
        {
            get { return allowSorting; }
            set { allowSorting = value; }
        }

        /// <summary>
        /// 列标题
        /// </summary>
        private string caption;
        /// <summary>
        /// 列标题
        /// </summary>
        public string Caption
        {
            // Caption starts as an empty string rather than null, but the setter stores any value
            // as given, null included.
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// Holds the drop-down list text for the column. The constructor sets it to an empty
        /// string.
        /// </summary>
        private string comboList;
        /// <summary>
        /// 下拉列表项
        /// </summary>
        public string ComboList
        {
            get { return comboList; }
            set { comboList = value; }
        }

        /// <summary>
        /// 对应字段
        /// </summary>
        private string fieldName;
        /// <summary>
        /// 对应字段
        /// </summary>
        public string FieldName
        {
            // FieldName starts empty, and nothing here checks the stored string.
            get { return fieldName; }
            set { fieldName = value; }
        }

        /// <summary>
        /// No default is set for the data map, so it stays null until it is assigned.
        /// </summary>
        private IDictionary dataMap;
        /// <summary>
        /// 映射数据(用于程序)
        /// </summary>
        public System.Collections.IDictionary DataMap
        {
            get { return dataMap; }
            set { dataMap = value; }
        }

        /// <summary>
        /// 数据类型(只列出常用数据类型:string,,char,byte,short,int,long,float,double,decimal,datetime)
        /// </summary>
        private string dataType;
        /// <summary>
        /// 数据类型(只列出常用数据类型:string,,char,byte,short,int,long,float,double,decimal,datetime)
        /// </summary>
        public string DataType
        {
            // A column whose DataType was never assigned reports "System.String". Any assignment
            // goes through the setter below, which lowercases the type part, so a value read back
            // after a set looks like "System.string" rather than this capitalised form.
            get { return dataType == null ? "System.String" : dataType; }
            // The setter lowercases its input, strips one leading "system." and adds the prefix
            // "System." again. For example, "Int32" becomes "System.int32", "System.Decimal"
            // becomes "System.decimal", and null or "" becomes "System.string". Assigning null
            // therefore never brings back the getter's null-field default.
            set { string t = string.IsNullOrEmpty(value) ? "string" : value.ToLower(); if (t.StartsWith("system.")) t = t.Substring("system.".Length); dataType = string.Format("System.{0}", t); }
        }

        /// <summary>
        /// 编辑掩码
        /// </summary>
        private string editMask;
        /// <summary>
        /// 编辑掩码
        /// </summary>
        public string EditMask
        {
            get { return editMask; }
            set { editMask = value; }
        }

        /// <summary>
        /// 编辑控件
        /// </summary>
        private Control editor;
        /// <summary>
        /// Editor has no default and stays null until a control is assigned.
        /// </summary>
        public Control Editor
        {
            get { return editor; }
            set { editor = value; }
        }

        /// <summary>
        /// 显示格式
        /// </summary>
        private string format;
        /// <summary>
        /// 显示格式
        /// </summary>
        public System.String Format
        {
            // Format starts as an empty string in the constructor. Both Format and EditMask are
            // stored as plain text, with no parsing here.
            get { return format; }
            set { format = value; }
        }

        /// <summary>
        /// 单元格图片对齐
        /// </summary>
        private ImageAlignEnum imageAlign;
        /// <summary>
        /// 单元格图片对齐
        /// </summary>
        public global::C1.Win.C1FlexGrid.ImageAlignEnum ImageAlign
        {
            // ImageAlign and ImageAlignFixed are not set in the constructor, so they hold the
            // enum's zero value until they are assigned.
            get { return imageAlign; }
            set { imageAlign = value; }
        }

        /// <summary>
        /// 固定行列图片对齐
        /// </summary>
        private ImageAlignEnum imageAlignFixed;
        /// <summary>
        /// 固定行列图片对齐
        /// </summary>
        public global::C1.Win.C1FlexGrid.ImageAlignEnum ImageAlignFixed
        {
            get { return imageAlignFixed; }
            set { imageAlignFixed = value; }
        }

        /// <summary>
        /// 图片和文本
        /// </summary>
        private bool imageAndText;
        /// <summary>
        /// 图片和文本
        /// </summary>
        public System.Boolean ImageAndText
        {
            get { return imageAndText; }
            set { imageAndText = value; }
        }

        /// <summary>
        /// 列名
        /// </summary>
        private string name;
        /// <summary>
        /// 列名
        /// </summary>
        public System.String Name
        {
            // Name starts empty, and nothing here makes it unique among columns.
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 选中状态
        /// </summary>
        private bool selected;
        /// <summary>
        /// 选中状态
        /// </summary>
        public System.Boolean Selected
        {
            // Selected is not set in the constructor, so it begins as false.
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// 排序选项
        /// </summary>
        private SortFlags sort;
        /// <summary>
        /// 排序选项
        /// </summary>
        public global::C1.Win.C1FlexGrid.SortFlags Sort
        {
            // Sort starts as SortFlags.None, even though AllowSorting starts as true.
            get { return sort; }
            set { sort = value; }
        }


        /// <summary>
        /// 单元格文本对齐
        /// </summary>
        private TextAlignEnum textAlign;
        /// <summary>
        /// 单元格文本对齐
        /// </summary>
        public global::C1.Win.C1FlexGrid.TextAlignEnum TextAlign
        {
            // TextAlign and TextAlignFixed are likewise not set in the constructor and start at
            // the enum's zero value.
            get { return textAlign; }
            set { textAlign = value; }
        }

        /// <summary>
        /// 固定行列文本对齐
        /// </summary>
        private TextAlignEnum textAlignFixed;
        /// <summary>
        /// 固定行列文本对齐
        /// </summary>
        public global::C1.Win.C1FlexGrid.TextAlignEnum TextAlignFixed
        {
            get { return textAlignFixed; }
            set { textAlignFixed = value; }
        }

        /// <summary>
        /// 图片映射
        /// </summary>
        private System.Collections.IDictionary imageMap;
        /// <summary>
        /// 图片映射
        /// </summary>
        public System.Collections.IDictionary ImageMap
        {
            // ImageMap and Tag have no defaults and stay null until they are assigned.
            get { return imageMap; }
            set { imageMap = value; }
        }

        /// <summary>
        /// 标签 
        /// </summary>
        private System.Object tag;
        /// <summary>
        /// 标签 
        /// </summary>
        public System.Object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        ///能见度
        /// </summary>
        private System.Boolean visible;
        /// <summary>
        /// 能见度
        /// </summary>
        public System.Boolean Visible
        {
            // Visible is set to true in the constructor, not left at the bool default of false.
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// 宽度， 像素为单位
        /// </summary>
        private int width;
        /// <summary>
        /// 宽度， 像素为单位
        /// </summary>
        public System.Int32 Width
        {
            // Width starts at -1 rather than 0, and the setter places no limit on the values it
            // stores.
            get { return width; }
            set { width = value; }
        }


        /// <summary>
        /// 单元格样式
        /// </summary>
        private CellStyle style;
        /// <summary>
        /// 单元格样式
        /// </summary>
        public global::C1.Win.C1FlexGrid.CellStyle Style
        {
            // Style and StyleFixed start as the Normal and Fixed styles of the grid created inside
            // the constructor.
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// 固定行样式
        /// </summary>
        private CellStyle styleFixed;
        /// <summary>
        /// 固定行样式
        /// </summary>
        public global::C1.Win.C1FlexGrid.CellStyle StyleFixed
        {
            get { return styleFixed; }
            set { styleFixed = value; }
        }
        /// <summary>
        /// 新增样式
        /// </summary>
        private CellStyle styleFixedNew;
        /// <summary>
        /// 新增样式
        /// </summary>
        public global::C1.Win.C1FlexGrid.CellStyle StyleFixedNew
        {
            // StyleFixedNew starts as a style named "StyleFixedNew", added to that same grid and
            // based on its Fixed style.
            get { return styleFixedNew; }
            set { styleFixedNew = value; }
        }

        /// <summary>
        /// 新增单元格样式
        /// </summary>
        private CellStyle styleNew;
        /// <summary>
        /// 新增单元格样式
        /// </summary>
        public global::C1.Win.C1FlexGrid.CellStyle StyleNew
        {
            // StyleNew starts as a style named "StyleNew", added to the constructor's grid and
            // based on its Normal style.
            get { return styleNew; }
            set { styleNew = value; }
        }


        #endregion

        #region 构造函数
        /// <summary>
        /// 构建
        /// </summary>
        public FlexColumn()
        { 
            //是否允许拖动
            this.allowDragging = true;
            //是否允许编辑
            this.allowEditing = true;
            //是否允许合并
            this.allowMerging = true;
            //是否允许调整大小
            this.allowResizing = true;
            //是否允许排序
            this.allowSorting = true;
            //列标题
            this.caption = string.Empty;
            //显示对应字段名
            this.fieldName = string.Empty;
            //单元格下拉列表
            this.comboList = string.Empty;
            //编辑掩码
            this.editMask = string.Empty;
            //显示格式
            this.format = string.Empty;
            //名称
            this.name = string.Empty;
            //排序
            this.sort = SortFlags.None;
            //显示
            this.visible = true;
            //宽度
            this.width = -1;

            // This grid is created only to reach its Styles collection. Each constructor call
            // makes its own grid, so a column's four style objects belong to a different grid from
            // those of any other column. The two Add calls read their base styles from this same
            // grid, passing its Normal and Fixed styles as the source.
            global::C1.Win.C1FlexGrid.C1FlexGrid item = new global::C1.Win.C1FlexGrid.C1FlexGrid();
            //新增单元格样式
            this.styleNew = item.Styles.Add("StyleNew", item.Styles[CellStyleEnum.Normal]);
            //单元格样式
            this.style = item.Styles[CellStyleEnum.Normal];
            //新增样式
            this.styleFixedNew = item.Styles.Add("StyleFixedNew", item.Styles[CellStyleEnum.Fixed]);
            //固定行样式
            this.styleFixed = item.Styles[CellStyleEnum.Fixed];
        }
        #endregion
    }

}
