/*
 * Contracts between the workbench and what it shows: views wrapped in workbench windows, docked
 * pads, and optional interfaces a view's control may implement so commands can act on it.
 * AbstractViewContent keeps its title in step with the window it is attached to.
 */
using System;
using System.Windows.Forms;

namespace Framework.Base.Gui
{
  public interface IBaseViewContent : IDisposable
  {
    Control Control { get; }
    Control ActiveControl { get; }
    IWorkbenchWindow WorkbenchWindow { get; set; }
  }

  public interface IViewContent : IBaseViewContent
  {
    string TitleName { get; set; }
  }

  /// <summary>A document shown by the workbench in a window of its own.</summary>
  public abstract class AbstractViewContent : IViewContent
  {
    string titleName;

    public event EventHandler DirtyChanged;

    public abstract Control Control { get; }

    /// <summary>
    /// Defaults to the whole control; overrides may point at an inner control.
    /// </summary>
    public virtual Control ActiveControl { get { return Control; } }

    public IWorkbenchWindow WorkbenchWindow { get; set; }

    public string TitleName
    {
      get { return titleName; }
      set {
        titleName = value;
        // With no window attached only the field changes; attaching a window later does not push
        // the title.
        if ( WorkbenchWindow != null ) WorkbenchWindow.Title = value;
      }
    }

    protected virtual void OnDirtyChanged( EventArgs e )
    {
      if ( DirtyChanged != null ) DirtyChanged( this, e );
    }

    /// <summary>The control is disposed with its window.</summary>
    public virtual void Dispose() { }
  }

  public class DefaultViewContent : AbstractViewContent
  {
    readonly Control control;

    /// <summary>
    /// Wraps an existing control as a view; the title is stored while no window is attached yet.
    /// </summary>
    public DefaultViewContent( string title, Control control )
    {
      this.control = control;
      TitleName = title;
    }

    public override Control Control { get { return control; } }
  }

  /// <summary>A tool window docked in the workbench (registered under /Framework/Workbench/Pads).</summary>
  public abstract class AbstractPadContent : IDisposable
  {
    public abstract Control Control { get; }

    public virtual void RedrawContent() { }

    /// <summary>
    /// Both Dispose methods do nothing here; subclasses override them.
    /// </summary>
    public virtual void Dispose() { }
  }

  // What a view's control can do; commands find it through the active window's ActiveViewContent.Control.
  public interface IModifable
  {
    bool IsDirty { get; }
    bool SaveRecord();
    void NewRecord();
    bool DeleteRecord();
    void EditRecord();
    void DuplicateRecord();
  }

  public interface IDataBoundable
  {
    void RefreshData();
    void RefreshData( int id );
  }

  public interface IExportable
  {
    void Export();
  }

  public interface IReprotPrintable
  {
    void Preview();
    void Print();
    void PrintOptions();
  }

  public interface INavigationable
  {
    void MoveFirst();
    void MovePrevious();
    void MoveNext();
    void MoveLast();
  }

  public interface INoticeable
  {
    void Notice();
    void Send();
  }
}
