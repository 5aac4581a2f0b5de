/*
 * Shows status messages and task progress in the label and progress bar that Attach adds to a
 * StatusStrip. Both live in static fields, so one status bar serves the whole process. Until
 * Attach runs, every call returns without effect. Each read of ProgressMonitor gives a new
 * Monitor, but all of them drive the same shared bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Kernel
{
  /// <summary>Ordered by weight: the status bar colours ranges (normal, green, blue, orange, red).</summary>
  public enum MessageType { Normal, Information, Info, Positive, Success, Highlight, Promotion, Slider, Warning, Warn, Error, Exception }

  public interface IProgressMonitor
  {
    void BeginTask( string name, int totalWork );
    void Working( int workDone, string text );
    void EndTask();
  }

  /// <summary>Writes into the status bar the workbench attaches (a text label and a progress bar).</summary>
  public static class StatusBarService
  {
    static ToolStripStatusLabel label;
    static ToolStripProgressBar bar;

    public static void Attach( StatusStrip strip )
    {
      label = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
      bar = new ToolStripProgressBar { Visible = false };
      strip.Items.AddRange( new ToolStripItem[] { label, bar } );
    }

    public static void SetMessage( string message ) { SetMessage( message, MessageType.Normal ); }

    /// <summary>The first argument names the message type, e.g. SetMessage("Information", text).</summary>
    public static void SetMessage( string type, string message )
    {
      MessageType t;
      // The type name is matched ignoring case, e.g. "warning" parses to Warning; an unknown name
      // falls back to Normal.
      SetMessage( message, Enum.TryParse( type, true, out t ) ? t : MessageType.Normal );
    }

    public static void SetMessage( string message, MessageType type )
    {
      if ( label == null ) return;
      label.Text = StringParser.Parse( message );
      // The thresholds are checked from the top: Error and Exception are red; Warning and Warn
      // orange; Highlight, Promotion and Slider blue; Positive and Success green; the rest use the
      // default text colour.
      label.ForeColor = type >= MessageType.Error ? Color.Red : type >= MessageType.Warning ? Color.DarkOrange
        : type >= MessageType.Highlight ? Color.Blue : type >= MessageType.Positive ? Color.Green : SystemColors.ControlText;
    }

    public static IProgressMonitor ProgressMonitor { get { return new Monitor(); } }

    class Monitor : IProgressMonitor
    {
      public void BeginTask( string name, int totalWork )
      {
        if ( bar == null ) return;
        // The maximum is at least 1, so a totalWork of 0 gives a range of 0 to 1 rather than an
        // empty one.
        bar.Maximum = Math.Max( totalWork, 1 );
        bar.Value = 0;
        bar.Visible = true;
        SetMessage( name );
      }

      public void Working( int workDone, string text )
      {
        // Work beyond the total is clamped to the maximum, e.g. 12 done of 10 shows 10.
        if ( bar != null ) bar.Value = Math.Min( workDone, bar.Maximum );
      }

      public void EndTask()
      {
        if ( bar != null ) bar.Visible = false;
      }
    }
  }
}
