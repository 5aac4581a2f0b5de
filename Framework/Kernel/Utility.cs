using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Framework.Kernel
{
  public static class FileUtility
  {
    static string rootPath;

    /// <summary>The install folder: the parent of the program's folder (bin), unless the program sets another.</summary>
    public static string RootPath { get { return rootPath ?? Path.GetFullPath( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, ".." ) ); } set { rootPath = value; } }

    public static string GacRootPath { get { return Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Windows ), "assembly" ); } }

    public static string Combine( params string[] paths )
    {
      string result = "";
      foreach ( string p in paths ) result = Path.Combine( result, p );
      return result;
    }
  }

  public static class Utility
  {
    public static Font SystemFont { get { return SystemFonts.MessageBoxFont; } }
  }

  public class CustomEventArgs<T> : EventArgs
  {
    public CustomEventArgs( T data ) { Data = data; }

    public T Data { get; private set; }
  }

  public enum DialogMessage { OK, Cancel, Close, Next, Prev, Finish }

  /// <summary>A page of a dialog that is told about the dialog's buttons.</summary>
  public interface IDialogPanel
  {
    Control Control { get; }
    object CustomizationObject { get; set; }
    bool EnableFinish { get; }
    bool ReceiveDialogMessage( DialogMessage message );
  }
}
