/*
 * Enumerations for shape display mode, barcode rotation, symbology and text alignment, drawing
 * type and orientation.
 */
using System.Runtime.InteropServices;

namespace Ixmetor.Hk.Print 
{
	#region Enumerations

	[ComVisible(true)]
	public enum ShapeItemDisplayMode
	{
		每一页,
		最后一页,
	}

	public enum BarcodeRotation
	{
		/// <summary>
		/// Each rotation's value is its angle in degrees.
		/// </summary>
		Rotation0 = 0,
		Rotation90 = 90,
		Rotation270 = 270
	}
	public enum BarcodeType
	{
		Code39,
		Code93,
		Code128A,
		Code128B,
		Code128C,
		UCC_EAN128,
		EAN13
	}
	public enum BarcodeTextAlign
	{
		左对齐,
		居中,
		右对齐
	}

	public enum DrawType{
		Label,
		Column
	}
	public enum Orientation{
		Horizontal, 
		Vertical, 
	}

	#endregion
}
