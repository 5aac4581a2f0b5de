/*
 * Writes log lines to standard error as "[Level] message", with the level printed by its enum
 * name; e.g. WriteMessage("saved") prints "[Info] saved". The helpers only choose a level. For
 * exceptions they write the full ToString text, stack trace included. The Formatted helpers run
 * string.Format first, so an unmatched brace in their format throws FormatException.
 */
using System;

namespace Framework.Kernel
{
  public enum LogLevel { Debug, Info, Warn, Error }

  /// <summary>Writes "[level] message" lines to standard error.</summary>
  public static class LoggingService
  {
    public static void WriteMessage( string message ) { WriteMessage( message, LogLevel.Info ); }

    public static void WriteMessage( string message, LogLevel level )
    {
      Console.Error.WriteLine( "[{0}] {1}", level, message );
    }

    public static void Debug( string message ) { WriteMessage( message, LogLevel.Debug ); }

    public static void InfoFormatted( string format, params object[] args ) { WriteMessage( string.Format( format, args ), LogLevel.Info ); }

    public static void Warn( Exception ex ) { WriteMessage( ex.ToString(), LogLevel.Warn ); }

    public static void Warn( string message, Exception ex ) { WriteMessage( message + " " + ex, LogLevel.Warn ); }

    public static void WarnFormatted( string format, params object[] args ) { WriteMessage( string.Format( format, args ), LogLevel.Warn ); }

    public static void Error( string message ) { WriteMessage( message, LogLevel.Error ); }

    public static void Error( Exception ex ) { WriteMessage( ex.ToString(), LogLevel.Error ); }
  }
}
