namespace IxmeTor.SystemConfig
{
	/// <summary>The period settings the calendar page reads (config Period.*).</summary>
	public class Config
	{
		public int StartYear { get; set; }
		public int StartPeriod { get; set; }
		public int CurrentYear { get; set; }
		public int CurrentPeriod { get; set; }
	}
}
