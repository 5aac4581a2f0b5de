/*
 * Prepares a C1FlexGrid for the option panels and builds its cell styles. InitFlexGridCells sets
 * the three columns and the header colours once, at construction. SetCellStyleByDataType runs on
 * each load and adds one named style for each value type found in the settings rows. The panels
 * then attach those styles to the value cells by the same name.
 */
using System;
using System.Data;
using System.Drawing;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using Framework.Base.Gui;

namespace IxmeTor.SystemConfig
{
	/// <summary>
	/// 对FlexGrid的处理
	/// </summary>
	internal class FlexGridCellHeaper
	{
        public FlexGridCellHeaper()
        {
        }

        public void InitFlexGridCells(ref C1FlexGrid flexGrid)
        {
            // The three columns are row number, caption and value. The 10 rows are replaced when a
            // panel loads its settings.
            flexGrid.Cols.Count = 3;
            flexGrid.Rows.Count = 10;

            //设置独立风格
            flexGrid.Cols[0].Caption = "行号";

            //行名
            flexGrid.Cols[1].Caption = "参数名称";
            // Captions are read-only, so only the value column can be edited.
            flexGrid.Cols[1].AllowEditing = false;

            //行值
            flexGrid.Cols[2].Caption = "参数值";
            flexGrid.Cols[2].Width = 270;

            //FIXED
            flexGrid.Styles.Fixed.BackColor = Color.DarkGray;
            // Header cells get white text on dark grey.
            flexGrid.Styles.Fixed.ForeColor = Color.White;
        }

		public void SetCellStyleByDataType( System.Data.DataRow[] foundRows , ref C1FlexGrid flexGrid)
		{
			// Holds only the style for the current row, and nothing reads it after the loop.
			CellStyle style = null;
			// Each case looks up a style by name and adds it only when it is missing. Rows that
			// share a type, and later loads, therefore reuse the first style made.
			for( int i = 1; i <= foundRows.Length; i++)
			{
				switch( foundRows[i-1]["styleType"].ToString())
				{
					case"string":							
						style = flexGrid.Styles["string"];	
						if( style == null)
						{
							style = flexGrid.Styles.Add("string");
							style.DataType = typeof(string);
						}
						break;
					case"int":							
						style = flexGrid.Styles["int"];	
						if( style == null )
						{
							style = flexGrid.Styles.Add("int");
							style.DataType = typeof(int);
                            // '#,###' displays 12345 as 12,345.
                            style.Format = "#,###";
                            style.Editor = new NumericTextBox(style.Format, false);
                            ((NumericTextBox)style.Editor).Minimum = 0;
						}
						break;
					case"DateTime":						
						style = flexGrid.Styles["DateTime"];	
						if( style == null )
						{
							style = flexGrid.Styles.Add("DateTime");
							style.DataType = typeof(DateTime);
						}
						break;
					case"bool":						
						style = flexGrid.Styles["bool"];		
						if( style == null)
						{
							style = flexGrid.Styles.Add("bool");
							style.DataType = typeof(bool);
							style.ImageAlign = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter;
						}
						break;
					case"precent":						
						style = flexGrid.Styles["precent"];	
						if(style == null)
						{
							style = flexGrid.Styles.Add("precent");
							style.DataType = typeof(double);
							// '#,###.00' displays 1234.5 as 1,234.50.
							style.Format = "#,###.00";
                            style.Editor = new NumericTextBox(style.Format, false);
                            ((NumericTextBox)style.Editor).Minimum = 0;
							((NumericTextBox)style.Editor).Maximum = 100;
						}
						break;
					case"decimal":					
						style = flexGrid.Styles["decimal"];	
						if(style == null)
						{
							style = flexGrid.Styles.Add("decimal");
							style.DataType = typeof(decimal);
							style.Format = "#,###.00";
							style.Editor = new NumericTextBox(style.Format, false);
						}
						break;
					case"comboList":
						string name = foundRows[i-1]["name"].ToString();
						// A combo list's style is keyed by the setting's name rather than by type,
						// because each setting carries its own item list in its description
						// column.
						style = flexGrid.Styles[name];	
						if( style == null)
						{
							style = flexGrid.Styles.Add(name);
							style.DataType = typeof(string);
							style.ComboList = foundRows[i-1]["description"].ToString();
							style.TextAlign = TextAlignEnum.LeftCenter;
						}
						break;
					case "Popup":
						style = flexGrid.Styles["Popup"];	
						if(style == null)
						{
							style = flexGrid.Styles.Add("Popup");
							// '...' shows an ellipsis button that raises CellButtonClick instead
							// of opening a text editor.
							style.ComboList = "...";
						}
						break;
					case "PopEdit":
						style = flexGrid.Styles["PopEdit"];
						if(style == null)
						{
							style = flexGrid.Styles.Add("PopEdit");						
							// The leading '|' keeps the cell text editable next to the button.
							style.ComboList = "|...";
						}
						break;
					case "Color":
						style = flexGrid.Styles["Color"];	
						if( style == null)
						{
							style = flexGrid.Styles.Add("Color");
							style.DataType = typeof(System.Drawing.Color);
							// Color, Font and FileName values use dedicated picker editors instead
							// of text entry.
							style.Editor = new ColorPicker();
						}
						break;
                    case "Font":
                        style = flexGrid.Styles["Font"];
                        if (style == null)
                        {
                            style = flexGrid.Styles.Add("Font");
                            style.DataType = typeof(System.Drawing.Font);
                            style.Editor = new FontPicker();
                        }
                        break;
                    case "FileName":
                        style = flexGrid.Styles["FileName"];
                        if (style == null)
                        {
                            style = flexGrid.Styles.Add("FileName");
                            style.DataType = typeof(string);
                            style.Editor = new FileNamePicker();
                        }
                        break;
					// An unknown type adds no style.
					default:						
						break;
				}
			}
		}
	}
}
