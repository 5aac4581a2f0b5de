using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Framework.Kernel
{
  /// <summary>
  /// The add-in tree read from the client's .addin files: each &lt;Path name="/a/b"&gt; holds codons
  /// (elements with id, class, label, icon, ... attributes); a codon's child elements form the path
  /// "/a/b/{id}". Codons keep the order of the file.
  /// </summary>
  public static class AddInTree
  {
    static readonly Dictionary<string, AddInTreeNode> nodes = new Dictionary<string, AddInTreeNode>();

    public static void Load( string fileName )
    {
      XmlDocument doc = new XmlDocument();
      doc.Load( fileName );
      foreach ( XmlElement path in doc.DocumentElement.SelectNodes( "Path" ) )
        AddCodons( path.GetAttribute( "name" ), path );
    }

    static void AddCodons( string path, XmlElement parent )
    {
      AddInTreeNode node = GetTreeNode( path, false );
      if ( node == null )
        nodes[Key( path )] = node = new AddInTreeNode( Key( path ) );
      foreach ( XmlNode x in parent.ChildNodes ) {
        XmlElement e = x as XmlElement;
        if ( e == null ) continue;
        Codon codon = new Codon( node.Path, e );
        node.Codons.Add( codon );
        if ( e.SelectNodes( "*" ).Count > 0 ) AddCodons( node.Path + "/" + codon.Id, e );
      }
    }

    static string Key( string path ) { return "/" + path.Trim( '/' ); }

    public static AddInTreeNode GetTreeNode( string path ) { return GetTreeNode( path, true ); }

    public static AddInTreeNode GetTreeNode( string path, bool throwOnNotFound )
    {
      AddInTreeNode node;
      if ( !nodes.TryGetValue( Key( path ), out node ) && throwOnNotFound )
        throw new KeyNotFoundException( "Add-in tree path not found: " + path );
      return node;
    }

    /// <summary>Builds the codon named by the last part of the path, e.g. "/Framework/Views/catalogedit".</summary>
    public static object BuildItem( string path, object caller )
    {
      int i = Key( path ).LastIndexOf( '/' );
      string id = Key( path ).Substring( i + 1 );
      foreach ( Codon codon in GetTreeNode( Key( path ).Substring( 0, i ) ).Codons )
        if ( codon.Id == id ) return codon.BuildItem( caller );
      throw new KeyNotFoundException( "Add-in tree item not found: " + path );
    }

    public static ArrayList BuildItems( string path, object caller, bool throwOnNotFound )
    {
      AddInTreeNode node = GetTreeNode( path, throwOnNotFound );
      return node == null ? new ArrayList() : node.BuildChildItems( caller );
    }

    /// <summary>Finds a type by full name in the loaded assemblies.</summary>
    public static Type GetType( string className )
    {
      Type type = Type.GetType( className );
      foreach ( System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies() ) {
        if ( type != null ) break;
        type = a.GetType( className );
      }
      if ( type == null ) throw new TypeLoadException( "Class not found: " + className );
      return type;
    }
  }

  public class AddInTreeNode
  {
    public readonly string Path;
    public readonly List<Codon> Codons = new List<Codon>();

    public AddInTreeNode( string path ) { Path = path; }

    public ArrayList BuildChildItems( object caller )
    {
      ArrayList items = new ArrayList();
      foreach ( Codon codon in Codons ) items.Add( codon.BuildItem( caller ) );
      return items;
    }
  }

  public class Codon
  {
    public readonly string Name;
    public readonly Properties Properties = new Properties();
    readonly string path;

    public Codon( string path, XmlElement e )
    {
      this.path = path;
      Name = e.Name;
      foreach ( XmlAttribute a in e.Attributes ) Properties[a.Name] = a.Value;
    }

    public string Id { get { return Properties.Get( "id", "" ); } }

    /// <summary>The node holding this codon's children (path "{its path}/{id}"), or null.</summary>
    public AddInTreeNode SubNode { get { return AddInTree.GetTreeNode( path + "/" + Id, false ); } }

    /// <summary>A new instance of the codon's class; a codon without class gives its parsed text (or label).</summary>
    public object BuildItem( object caller )
    {
      string cls = Properties.Get( "class", "" );
      if ( cls.Length > 0 ) return Activator.CreateInstance( AddInTree.GetType( cls ) );
      return StringParser.Parse( Properties.Get( "text", Properties.Get( "label", Id ) ) );
    }
  }
}
