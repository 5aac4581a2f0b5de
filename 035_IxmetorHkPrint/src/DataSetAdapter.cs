/*
 * Wraps a DataSet so COM clients can fill tables by index: add typed columns, append rows and get
 * their index back, set cells with values converted to the column's type, and remove or clear rows
 * and tables. No method creates a table, so tables must already exist in the DataSet, for example
 * one assigned through RealDataSet. Call AddColumn before SetValue, and use the index AddNewRow
 * returns as SetValue's row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;

namespace Ixmetor.Hk.Print
{
	#region DataSetAdapter

	/// <summary>
	/// No class interface is generated, so COM clients reach the object only through
	/// IDataSetAdapter, which omits RealDataSet.
	/// </summary>
	[Guid("2DAC2F4C-77A1-4787-A2C1-5A8895122EBA")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class DataSetAdapter : IDataSetAdapter
	{
		#region Fields
		/// <summary>
		/// Every method works on this DataSet; the one built by the constructor has no tables.
		/// </summary>
		private DataSet _dataSet;
		#endregion
		#region Constructor
				
		public DataSetAdapter()
		{
			_dataSet = new DataSet();
		}

		#endregion
		#region Public Methods
		public DataSet RealDataSet
		{
			get {return _dataSet;}
			set {_dataSet = value;}
		}
		[Description("从数据集中移去指定索引的表，表索引从0开始.一般只有两个表,0表示主表")]
		
		public void RemoveTable(int tableIndex)
		{
			// Only the upper bound is checked, so an index at or past the table count is silently
			// ignored.
			if(tableIndex<_dataSet.Tables.Count)
				_dataSet.Tables.RemoveAt(tableIndex);
		}
		[Description("移除所有的表")]
		public void Clear()
		{
			_dataSet.Tables.Clear();
		}
		public void RemoveTableRow(int tableIndex, int rowIndex)
		{
			// Unlike RemoveTable, both indexes are checked here and a bad one throws; later rows
			// shift down, so removing row 1 of 3 makes row 2 the new row 1.
			if(tableIndex<0 || tableIndex >=_dataSet.Tables.Count)
			{
				throw new Exception("给出的表索引不合理!");
			}

			if(rowIndex<0 || rowIndex>=_dataSet.Tables[tableIndex].Rows.Count)
			{
				throw new Exception("给出的行索引不在正确的范围内");
			}
				
			_dataSet.Tables[tableIndex].Rows.RemoveAt(rowIndex);
		}
		public void ClearTable(int tableIndex)
		{
			// Removes the rows but keeps the columns.
			_dataSet.Tables[tableIndex].Clear();
		}
		public bool AddColumn(int tableIndex, string columnName, DataType dataType)
		{
			// DataColumnCollection.Contains ignores case, so "Qty" blocks a later "qty".
			if(_dataSet.Tables[tableIndex].Columns.Contains(columnName))
			{
				return false;
			}
			switch(dataType)
			{
				case DataType.文本:
					_dataSet.Tables[tableIndex].Columns.Add(columnName, typeof(string));
					break;
				case DataType.数值:
					_dataSet.Tables[tableIndex].Columns.Add(columnName, typeof(Decimal));
					break;
				case DataType.日期:
					_dataSet.Tables[tableIndex].Columns.Add(columnName, typeof(DateTime));
					break;
			}
			return true;
		}
		public void SetValue(int tableIndex, int rowIndex, string columnName, object value)
		{
			// The conversion follows the column's type: "12.5" becomes 12.5m in a Decimal column,
			// and columns of any other type are left unchanged.
			if(_dataSet.Tables[tableIndex].Columns[columnName].DataType==typeof(string))
				_dataSet.Tables[tableIndex].Rows[rowIndex][columnName]= value.ToString();
			else if(_dataSet.Tables[tableIndex].Columns[columnName].DataType==typeof(Decimal))
				_dataSet.Tables[tableIndex].Rows[rowIndex][columnName]=Convert.ToDecimal(value);
			else if(_dataSet.Tables[tableIndex].Columns[columnName].DataType==typeof(DateTime))
				_dataSet.Tables[tableIndex].Rows[rowIndex][columnName]=Convert.ToDateTime(value);
		}
		public int AddNewRow(int tableIndex)
		{
			DataRow NewRow=_dataSet.Tables[tableIndex].NewRow();
			_dataSet.Tables[tableIndex].Rows.Add(NewRow);
			// The row is appended last, so a table that held 2 rows returns index 2.
			return _dataSet.Tables[tableIndex].Rows.Count-1;
		}
		#endregion
	}

	#endregion
	#region Interfaces
	[Guid("F8D704A4-4914-49aa-B942-B5A3E548515E")]
	[ComVisible(true)]
	public interface IDataSetAdapter
	{
		bool AddColumn(int tableIndex, string columnName, DataType dataType);
		int AddNewRow(int tableIndex);
		void Clear();
		void ClearTable(int tableIndex);
		void RemoveTable(int tableIndex);
		void RemoveTableRow(int tableIndex, int rowIndex);
		void SetValue(int tableIndex, int rowIndex, string columnName, object value);
	}
	#endregion

	#region Enumerations
	/// <summary>
	/// Members take values 0, 1 and 2, which map in AddColumn to Decimal, string and DateTime
	/// columns.
	/// </summary>
	[ComVisible(true)]
	public enum DataType
	{
		数值,
		文本,
		日期,
	}
	#endregion
}
