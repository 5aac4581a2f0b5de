/*
 * Shows message boxes whose text and caption go through StringParser.Parse. When parsing the
 * caption gives null, the application's product name is used instead. InformationService also
 * writes the message to the status bar before showing its box.
 */
using System;
using System.Windows.Forms;

namespace Framework.Kernel
{
  /// <summary>Message boxes; texts may hold ${res:...} tags.</summary>
  public static class MessageService
  {
    static DialogResult Show( IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
    {
      return MessageBox.Show( owner, StringParser.Parse( text ), StringParser.Parse( caption ) ?? Application.ProductName, buttons, icon );
    }

    public static void ShowMessage( string message ) { ShowMessage( message, null ); }

    public static void ShowMessage( string message, string caption ) { Show( null, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information ); }

    public static void ShowWarning( string message ) { Show( null, message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning ); }

    public static void ShowError( string message ) { Show( null, message, null, MessageBoxButtons.OK, MessageBoxIcon.Error ); }

    /// <summary>
    /// Logs the whole exception, stack trace included, but shows the user only its Message.
    /// </summary>
    public static void ShowError( Exception ex )
    {
      LoggingService.Error( ex );
      ShowError( ex.Message );
    }

    public static bool AskQuestion( string question ) { return AskQuestion( null, question ); }

    public static bool AskQuestion( IWin32Window owner, string question )
    {
      // Only a Yes answer gives true.
      return Show( owner, question, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes;
    }
  }

  public static class InformationService
  {
    public static void Show( string text, MessageType type )
    {
      StatusBarService.SetMessage( text, type );
      // Error and Exception get the error icon, Warning and Warn the warning icon, and every other
      // type the information icon. The caption is always the product name.
      MessageBox.Show( StringParser.Parse( text ), Application.ProductName, MessageBoxButtons.OK,
        type == MessageType.Error || type == MessageType.Exception ? MessageBoxIcon.Error
        : type == MessageType.Warning || type == MessageType.Warn ? MessageBoxIcon.Warning : MessageBoxIcon.Information );
    }
  }
}
