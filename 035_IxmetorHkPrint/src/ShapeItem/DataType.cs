namespace Ixmetor.Hk.Print.ShapeItem
{
	/// <summary>
	/// This is separate from Ixmetor.Hk.Print.DataType, which has only number, text and date.
	/// </summary>
	public enum DataType
	{
		字符串型,
		整型,
		浮点型,
		布尔型,
		金额型,
		日期型
	}
}
