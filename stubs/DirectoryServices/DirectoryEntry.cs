// Stand-in for System.DirectoryServices over the ADSI providers that the config wizard (005) drives, which
// this machine can't have. "IIS://<host>/w3svc/..." is an IIS metabase kept in metabase.xml beside the
// program, which starts as a fresh IIS does, with the default web site (id 1, port 80): an entry is an
// element named by its class, a property a <property name> list of <value> texts. Changes are seen at
// once; CommitChanges, DeleteTree and Invoke ("Create", "Delete", "AppCreate2/3", "Start") write the
// file. "WinNT://<machine>" is an empty container: no accounts. Only the members 005 calls.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace System.DirectoryServices
{
  public class DirectoryEntry
  {
    static readonly string file = System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "metabase.xml" );
    const string Seed = "<IIsComputer name='localhost'><IIsWebService name='w3svc'><IIsWebServer name='1'>"
      + "<property name='ServerComment'><value>Default Web Site</value></property><property name='ServerBindings'><value>:80:</value></property>"
      + "<IIsWebVirtualDir name='Root' /></IIsWebServer></IIsWebService></IIsComputer>";
    static XmlDocument metabase;

    readonly string path;
    XmlElement node;

    public DirectoryEntry( string path ) { this.path = path; }

    DirectoryEntry( string path, XmlElement node ) { this.path = path; this.node = node; }

    static XmlDocument Metabase
    {
      get {
        if ( metabase == null ) {
          metabase = new XmlDocument();
          if ( File.Exists( file ) ) metabase.Load( file ); else metabase.LoadXml( Seed );
        }
        return metabase;
      }
    }

    /// <summary>The path's element (the first part after the provider is the host); a path that is not there throws as ADSI does.</summary>
    internal XmlElement Node
    {
      get {
        if ( node != null ) return node;
        if ( !path.StartsWith( "IIS://", StringComparison.OrdinalIgnoreCase ) ) return node = Metabase.CreateElement( "Computer" );
        XmlElement e = Metabase.DocumentElement;
        string[] parts = path.Substring( 6 ).Split( '/' );
        for ( int i = 1; i < parts.Length && e != null; i++ ) e = Child( e, parts[i] );
        return node = e ?? throw NotFound( path );
      }
    }

    static COMException NotFound( string path ) { return new COMException( "The system cannot find the path specified: " + path, unchecked( (int)0x80070003 ) ); }

    internal static XmlElement Child( XmlElement parent, string name )
    {
      foreach ( XmlElement e in parent.SelectNodes( "*[name() != 'property']" ) )
        if ( string.Equals( e.GetAttribute( "name" ), name, StringComparison.OrdinalIgnoreCase ) ) return e;
      return null;
    }

    public string Name { get { return Node.GetAttribute( "name" ); } }

    public string Path { get { return path; } }

    public string SchemaClassName { get { return Node.Name; } }

    public DirectoryEntries Children { get { return new DirectoryEntries( this ); } }

    public PropertyCollection Properties { get { return new PropertyCollection( Node ); } }

    internal DirectoryEntry Entry( XmlElement e ) { return new DirectoryEntry( path.TrimEnd( '/' ) + "/" + e.GetAttribute( "name" ), e ); }

    internal DirectoryEntry Find( string name ) { return Entry( Child( Node, name ) ?? throw NotFound( path + "/" + name ) ); }

    /// <summary>The child of that name, made when it is not there yet.</summary>
    internal DirectoryEntry Add( string name, string schemaClassName )
    {
      XmlElement e = Child( Node, name );
      if ( e == null ) {
        e = (XmlElement)Node.AppendChild( Metabase.CreateElement( schemaClassName ) );
        e.SetAttribute( "name", name );
      }
      return Entry( e );
    }

    public object Invoke( string methodName, params object[] args )
    {
      string name = args.Length > 1 ? Convert.ToString( args[1], CultureInfo.InvariantCulture ) : null;
      object result = null;
      switch ( methodName ) {
        case "Create": result = Add( name, (string)args[0] ); break;
        case "Delete": Node.RemoveChild( Find( name ).Node ); break;
        case "AppCreate2": case "AppCreate3":
          Properties["AppIsolated"].Value = args[0];
          if ( args.Length > 1 ) Properties["AppPoolId"].Value = args[1];
          break;
        case "Start": Properties["ServerState"].Value = 2; break;
        default: throw new NotSupportedException( "The IIS metabase stand-in has no method " + methodName );
      }
      CommitChanges();
      return result;
    }

    public void CommitChanges() { Metabase.Save( file ); }

    public void DeleteTree()
    {
      if ( Node.ParentNode != null ) Node.ParentNode.RemoveChild( Node );
      CommitChanges();
    }
  }

  public class DirectoryEntries : IEnumerable
  {
    readonly DirectoryEntry parent;

    internal DirectoryEntries( DirectoryEntry parent ) { this.parent = parent; }

    public DirectoryEntry Add( string name, string schemaClassName ) { return parent.Add( name, schemaClassName ); }

    public DirectoryEntry Find( string name, string schemaClassName ) { return parent.Find( name ); }

    public void Remove( DirectoryEntry entry )
    {
      if ( entry.Node.ParentNode != null ) entry.Node.ParentNode.RemoveChild( entry.Node );
    }

    public IEnumerator GetEnumerator()
    {
      List<DirectoryEntry> entries = new List<DirectoryEntry>();
      foreach ( XmlElement e in parent.Node.SelectNodes( "*[name() != 'property']" ) ) entries.Add( parent.Entry( e ) );
      return entries.GetEnumerator();
    }
  }

  public class PropertyCollection
  {
    readonly XmlElement node;

    internal PropertyCollection( XmlElement node ) { this.node = node; }

    public PropertyValueCollection this[string propertyName] { get { return new PropertyValueCollection( node, propertyName ); } }
  }

  /// <summary>A property's values as texts; Value is null, the one value or an array of them; setting [0] of an empty list adds.</summary>
  public class PropertyValueCollection : IEnumerable
  {
    readonly XmlElement node;
    readonly string name;
    readonly List<string> values = new List<string>();

    internal PropertyValueCollection( XmlElement node, string name )
    {
      this.node = node;
      this.name = name;
      XmlElement p = Property();
      if ( p != null ) foreach ( XmlNode v in p.SelectNodes( "value" ) ) values.Add( v.InnerText );
    }

    XmlElement Property() { return (XmlElement)node.SelectSingleNode( "property[@name='" + name + "']" ); }

    public object this[int index]
    {
      get { return values[index]; }
      set {
        if ( values.Count == 0 ) values.Add( Text( value ) ); else values[index] = Text( value );
        Write();
      }
    }

    public object Value
    {
      get { return values.Count == 0 ? null : values.Count == 1 ? (object)values[0] : values.ToArray(); }
      set {
        values.Clear();
        if ( value is Array ) foreach ( object v in (Array)value ) values.Add( Text( v ) );
        else if ( value != null ) values.Add( Text( value ) );
        Write();
      }
    }

    public int Add( object value )
    {
      values.Add( Text( value ) );
      Write();
      return values.Count - 1;
    }

    public IEnumerator GetEnumerator() { return values.GetEnumerator(); }

    static string Text( object value ) { return Convert.ToString( value, CultureInfo.InvariantCulture ); }

    void Write()
    {
      XmlElement p = Property() ?? (XmlElement)node.AppendChild( node.OwnerDocument.CreateElement( "property" ) );
      p.RemoveAll();
      p.SetAttribute( "name", name );
      foreach ( string v in values ) p.AppendChild( node.OwnerDocument.CreateElement( "value" ) ).InnerText = v;
    }
  }
}
