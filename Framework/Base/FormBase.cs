using System.Windows.Forms;

namespace Framework.Base
{
  /// <summary>The base of the program's own dialogs (017's DlgContent).</summary>
  public class FormBase : Form
  {
  }
}
