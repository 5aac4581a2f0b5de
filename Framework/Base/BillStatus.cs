namespace Framework.Base
{
  /// <summary>A production task's FStatus (ICMO) as IcmoJournal moves it: planned, confirmed (its picking list
  /// made), released; 4 is closed (结案, as Journal reads it).</summary>
  public enum BillStatus
  {
    Planed = 1,
    Committed = 2,
    Released = 3
  }
}
