using System;
using System.Windows.Forms;

namespace Framework.Kernel
{
  public interface ICommand
  {
    object Owner { get; set; }
    void Run();
  }

  /// <summary>Base of the commands the add-in tree names; Owner is the menu or toolbar item that runs it (or the caller given to the menu service).</summary>
  public abstract class AbstractCommand : ICommand
  {
    object owner;

    public object Owner
    {
      get { return owner; }
      set { owner = value; OnOwnerChanged( EventArgs.Empty ); }
    }

    protected virtual void OnOwnerChanged( EventArgs e ) { }

    public abstract void Run();
  }

  public abstract class AbstractMenuCommand : AbstractCommand { }

  /// <summary>A toolbar combo box command; its Owner is the ToolBarComboBox that hosts it.</summary>
  public abstract class AbstractComboBoxCommand : AbstractCommand
  {
    public override void Run() { }
  }

  /// <summary>A codon of type "Builder" inserts the items its class builds.</summary>
  public interface ISubmenuBuilder
  {
    ToolStripItem[] BuildSubmenu( Codon codon, object owner );
  }

  /// <summary>Asked before every command of a menu or toolbar item runs (codon id and its "point"); false stops it.</summary>
  public interface ICommandFilter
  {
    bool Run( string name, int point );
  }
}
