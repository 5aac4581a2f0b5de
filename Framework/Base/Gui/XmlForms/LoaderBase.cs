using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Framework.Kernel;

namespace Framework.Base.Gui.XmlForms
{
  public interface IStringValueFilter
  {
    string GetFilteredValue( string originalValue );
  }

  /// <summary>A font described property by property (Name, Size, Style) before it is made.</summary>
  public class FontObject
  {
    public string Name { get; set; }
    public float Size { get; set; }
    public FontStyle Style { get; set; }

    public FontObject()
    {
      Name = Control.DefaultFont.Name;
      Size = Control.DefaultFont.Size;
    }

    public Font ToFont() { return new Font( Name, Size, Style ); }
  }

  /// <summary>Makes the objects a form definition names: a WinForms class name ("Label") or a full class name.</summary>
  public class ObjectCreator
  {
    public virtual Type GetType( string name )
    {
      return typeof( Control ).Assembly.GetType( "System.Windows.Forms." + name ) ?? AddInTree.GetType( name );
    }

    /// <summary>With a view, the object is a sub-view of the owner's view (SubView(view, owner)), built from that view's model.</summary>
    public virtual object CreateObject( string name, object[] args, string view, object owner )
    {
      if ( view == null ) return Activator.CreateInstance( GetType( name ), args );
      object sub = Activator.CreateInstance( GetType( name ), view, owner );
      sub.GetType().GetMethod( "Show", new[] { typeof( string ), typeof( Nii.JSON.JSONObject ) } ).Invoke( sub, new object[] { view, new Nii.JSON.JSONObject() } );
      return sub;
    }
  }

  /// <summary>
  /// Builds a form or panel from a definition and reaches its controls by name through reflection.
  /// The XML form (.xfrm): the root element stands for the form itself; attributes set properties
  /// (strings pass through StringParser, others through their TypeConverter) or bind events to the
  /// form's methods of that name; a child element is a control (added to Controls) unless it names a
  /// property of its parent, whose collection then receives that element's children.
  /// </summary>
  public class LoaderBase
  {
    protected object customizationObject;
    protected ObjectCreator objectCreator = new ObjectCreator();
    readonly List<Image> images = new List<Image>();

    public event EventHandler<CustomEventArgs<string>> ControlAdding, ControlAdded;

    public IStringValueFilter StringValueFilter { get; set; }

    public ImageList ImageList { get; private set; }

    protected virtual void OnControlAdding( string name, object o )
    {
      if ( ControlAdding != null ) ControlAdding( o, new CustomEventArgs<string>( name ) );
    }

    protected virtual void OnControlAdded( string name, object o )
    {
      if ( ControlAdded != null ) ControlAdded( o, new CustomEventArgs<string>( name ) );
    }

    /// <summary>The control of that name in the form's control tree (or the form itself), else null.</summary>
    public virtual object Get( string name )
    {
      Control root = customizationObject as Control;
      if ( root == null || string.IsNullOrEmpty( name ) ) return null;
      if ( root.Name == name ) return root;
      Control[] found = root.Controls.Find( name, true );
      return found.Length > 0 ? found[0] : null;
    }

    public T Get<T>( string name ) where T : class { return Get( name ) as T; }

    public virtual bool Exist( string name ) { return Get( name ) != null; }

    public virtual void LoadObjectFromJson( object customizationObject, string json )
    {
      throw new NotSupportedException( "JSON forms need JsonLoader." );
    }

    public void LoadObjectFromXml( object customizationObject, Stream stream )
    {
      this.customizationObject = customizationObject;
      if ( stream == null ) return;
      XmlDocument doc = new XmlDocument();
      doc.Load( stream );
      SetUp( customizationObject, doc.DocumentElement );
    }

    void SetUp( object o, XmlElement e )
    {
      Control control = o as Control;
      if ( control != null ) control.SuspendLayout();
      foreach ( XmlAttribute a in e.Attributes ) {
        if ( o.GetType().GetEvent( a.Name ) != null ) SetEvent( o, a.Name, a.Value );
        else SetValue( o, a.Name, a.Value );
      }
      foreach ( XmlElement child in e.SelectNodes( "*" ) ) {
        if ( o.GetType().GetProperty( child.Name ) == null ) AddChild( o, "Controls", child );
        else foreach ( XmlElement item in child.SelectNodes( "*" ) ) AddChild( o, child.Name, item );
      }
      if ( control != null ) control.ResumeLayout();
    }

    void AddChild( object parent, string property, XmlElement e )
    {
      object child = objectCreator.CreateObject( e.Name, null, null, customizationObject );
      OnControlAdding( e.GetAttribute( "Name" ), child );
      SetValue( parent, property, child );
      SetUp( child, e );
      OnControlAdded( e.GetAttribute( "Name" ), child );
    }

    /// <summary>Binds the event to the form's (or panel's) method named handler (the overload that fits the event).</summary>
    public void SetEvent( object o, string eventName, string handler )
    {
      EventInfo ev = o.GetType().GetEvent( eventName );
      Delegate method = ev == null ? null : Delegate.CreateDelegate( ev.EventHandlerType, customizationObject, handler, false, false );
      if ( method == null ) {
        LoggingService.WarnFormatted( "Cannot bind event '{0}' to '{1}'.", eventName, handler );
        return;
      }
      ev.AddEventHandler( o, method );
    }

    /// <summary>Sets a property, converting the value; a read-only list property (e.g. Controls) gets the value added.</summary>
    public virtual void SetValue( object o, string propertyName, object val )
    {
      if ( o == null || val == null ) return;
      PropertyInfo p = o.GetType().GetProperty( propertyName );
      if ( p == null ) {
        LoggingService.WarnFormatted( "No property '{0}' on {1}.", propertyName, o.GetType() );
      } else if ( !p.PropertyType.IsInstanceOfType( val ) && p.GetValue( o, null ) is IList && !( val is string ) ) {
        ( (IList)p.GetValue( o, null ) ).Add( val );
      } else {
        p.SetValue( o, Convert( val, p.PropertyType ), null );
      }
    }

    public void SetValue( string name, string propertyName, object val ) { SetValue( Get( name ), propertyName, val ); }

    /// <summary>"control.Property" (the property path may go on: "control.Appearance.BackColor").</summary>
    public void SetValue( string path, object val ) { int i = path.IndexOf( '.' ); SetValue( Get( path.Substring( 0, i ) ), path.Substring( i + 1 ), val ); }

    object Convert( object val, Type type )
    {
      string s = val as string;
      if ( s != null ) {
        s = StringValueFilter != null ? StringValueFilter.GetFilteredValue( s ) : StringParser.Parse( s );
        return type == typeof( string ) || type == typeof( object ) ? s : TypeDescriptor.GetConverter( type ).ConvertFromInvariantString( s );
      }
      if ( type.IsInstanceOfType( val ) ) return val;
      return System.Convert.ChangeType( val, Nullable.GetUnderlyingType( type ) ?? type, CultureInfo.InvariantCulture );
    }

    public object GetValue( object o, string propertyName ) { return o.GetType().GetProperty( propertyName ).GetValue( o, null ); }

    public object GetValue( string name, string propertyName ) { return GetValue( Get( name ), propertyName ); }

    public void ResetValue( object o, string propertyName )
    {
      PropertyDescriptor p = TypeDescriptor.GetProperties( o )[propertyName];
      if ( p != null ) p.ResetValue( o );
    }

    public object Execute( object o, string methodName, object[] args )
    {
      MethodInfo method = args == null ? o.GetType().GetMethod( methodName, Type.EmptyTypes ) : o.GetType().GetMethod( methodName );
      return method.Invoke( o, args );
    }

    /// <summary>The image's index in the loader's ImageList, adding it on first use.</summary>
    public int GetImageIndexFromImageList( Image image )
    {
      if ( ImageList == null ) ImageList = new ImageList();
      int i = images.IndexOf( image );
      if ( i < 0 ) {
        images.Add( image );
        ImageList.Images.Add( image );
        i = images.Count - 1;
      }
      return i;
    }
  }

  public class XmlFormBase : Form
  {
    protected LoaderBase xmlLoader = new LoaderBase();

    protected void SetupFromXmlStream( Stream stream ) { xmlLoader.LoadObjectFromXml( this, stream ); }
  }
}
