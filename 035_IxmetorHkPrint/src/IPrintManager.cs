/*
 * COM interface that pairs a print-settings call with the barcode data adapter and a template file
 * path.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixmetor.Hk.Print
{
	[Guid("87894926-2D82-4444-BE7A-0C38D5F45B52")]
	[ComVisible(true)]
	public interface IPrintManager
	{
		void PrintSetting();
		DataSetAdapter BarCodeDataSetAdapter
		{
			get;
			set;
		}
		string TemplateFilePath
		{
			get;
			set;
		}
	}
}
