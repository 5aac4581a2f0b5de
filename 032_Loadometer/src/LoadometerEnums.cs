namespace Loadometer
{
	/// <summary>
	/// 地磅型号
	/// </summary>
	public enum LoadometerType
	{
		/// <summary>
		/// 济南金钟
		/// </summary>
		JinZhong,
		/// <summary>
		/// 梅特勒-托利多
		/// </summary>
		Toledo
	}
	/// <summary>
	/// 数据类型
	/// </summary>
	public enum DataMode
	{
		/// <summary>
		/// 16进制
		/// </summary>
		Hex,
		/// <summary>
		/// 文本
		/// </summary>
		Text
	}
}
