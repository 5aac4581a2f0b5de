using System;
using System.Windows.Forms;
using Framework.Kernel;

namespace Framework.Base.Gui
{
  /// <summary>Shows the wait cursor (and a status message) until disposed; given a start time it logs how long it took.</summary>
  public class WaitCursor : IDisposable
  {
    readonly Cursor cursor = Cursor.Current;
    readonly string message;
    readonly DateTime? start;

    public WaitCursor() { Cursor.Current = Cursors.WaitCursor; }

    public WaitCursor( DateTime start ) : this( null, start ) { }

    public WaitCursor( string message, DateTime start ) : this()
    {
      this.message = message;
      this.start = start;
      if ( message != null ) StatusBarService.SetMessage( message );
    }

    public void Dispose()
    {
      Cursor.Current = cursor;
      if ( start.HasValue ) LoggingService.Debug( string.Format( "{0} {1:0.000}s", message, ( DateTime.Now - start.Value ).TotalSeconds ) );
    }
  }
}
