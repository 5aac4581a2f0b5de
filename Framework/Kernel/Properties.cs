/*
 * Keeps settings as a tree of Properties objects, each a string-keyed dictionary that saves to and
 * loads from XML. Values read from a file are all strings, and Get<T> converts them on read with
 * the type's converter in the invariant culture. PropertyService holds the client's single
 * settings tree. InitializeService must run before Save, because it sets DataDirectory and the
 * file name. Values Set before it go into an empty tree that the load then replaces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Framework.Kernel
{
  public delegate void PropertyChangedEventHandler( object sender, PropertyChangedEventArgs e );

  public class PropertyChangedEventArgs : EventArgs
  {
    public readonly string Key;
    public readonly object OldValue, NewValue;

    public PropertyChangedEventArgs( string key, object oldValue, object newValue )
    {
      Key = key; OldValue = oldValue; NewValue = newValue;
    }
  }

  /// <summary>
  /// Named values; saved as XML (&lt;Property key value/&gt;, nested Properties as &lt;Properties key&gt;),
  /// values read back as strings are converted to the type asked for.
  /// </summary>
  public class Properties
  {
    readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public event PropertyChangedEventHandler PropertyChanged;

    public object this[string key]
    {
      get { return Get( key ); }
      set { Set( key, value ); }
    }

    public bool Contains( string key ) { return values.ContainsKey( key ); }

    public void Remove( string key ) { values.Remove( key ); }

    public object Get( string key )
    {
      object value;
      // A missing key gives null rather than throwing.
      values.TryGetValue( key, out value );
      return value;
    }

    /// <summary>A missing nested Properties default is stored, so changes to it are kept.</summary>
    public T Get<T>( string key, T defaultValue )
    {
      object value;
      if ( !values.TryGetValue( key, out value ) ) {
        // Storing a missing Properties default lets a caller fill it and have those values saved.
        // Plain defaults are returned without being stored.
        if ( defaultValue is Properties ) values[key] = defaultValue;
        return defaultValue;
      }
      if ( value is T ) return (T)value;
      try {
        // A value loaded as a string converts on read; e.g. "42" asked for with Get<int>(key, 0)
        // gives 42. Text the converter cannot read gives the default instead.
        return (T)TypeDescriptor.GetConverter( typeof( T ) ).ConvertFromInvariantString( value.ToString() );
      } catch ( Exception ) {
        return defaultValue;
      }
    }

    public void Set<T>( string key, T value )
    {
      object old = Get( key );
      values[key] = value;
      // The event fires only when Equals says the value changed; e.g. setting 5 over a stored 5
      // stays silent. A loaded string "5" does not equal the int 5, so that does fire. A new key
      // reports null as the old value.
      if ( !Equals( old, value ) && PropertyChanged != null ) PropertyChanged( this, new PropertyChangedEventArgs( key, old, value ) );
    }

    public void Save( string fileName )
    {
      using ( XmlTextWriter writer = new XmlTextWriter( fileName, System.Text.Encoding.UTF8 ) ) {
        writer.Formatting = Formatting.Indented;
        Write( writer, null );
      }
    }

    void Write( XmlWriter writer, string key )
    {
      writer.WriteStartElement( "Properties" );
      if ( key != null ) writer.WriteAttributeString( "key", key );
      foreach ( KeyValuePair<string, object> pair in values ) {
        // Nested Properties become a nested element carrying their key. Null values are skipped,
        // so they are gone after a save and load.
        if ( pair.Value is Properties ) {
          ( (Properties)pair.Value ).Write( writer, pair.Key );
        } else if ( pair.Value != null ) {
          writer.WriteStartElement( "Property" );
          writer.WriteAttributeString( "key", pair.Key );
          // Written in the invariant culture, so Get<T> reads the text back the same way on any
          // machine culture.
          writer.WriteAttributeString( "value", TypeDescriptor.GetConverter( pair.Value ).ConvertToInvariantString( pair.Value ) );
          writer.WriteEndElement();
        }
      }
      writer.WriteEndElement();
    }

    public static Properties Load( string fileName )
    {
      XmlDocument doc = new XmlDocument();
      doc.Load( fileName );
      return Read( doc.DocumentElement );
    }

    static Properties Read( XmlElement element )
    {
      Properties p = new Properties();
      foreach ( XmlElement e in element.SelectNodes( "*" ) )
        p.values[e.GetAttribute( "key" )] = e.Name == "Properties" ? (object)Read( e ) : e.GetAttribute( "value" );
      return p;
    }
  }

  /// <summary>The client's settings, kept in "{DataDirectory}/{name}.xml".</summary>
  public static class PropertyService
  {
    static Properties properties = new Properties();
    static string fileName;

    public static string DataDirectory { get; private set; }

    public static void InitializeService( string dataDirectory, string propertiesName )
    {
      DataDirectory = dataDirectory;
      fileName = Path.Combine( dataDirectory, propertiesName + ".xml" );
      // A missing file starts with empty settings; a malformed one makes XmlDocument.Load throw
      // here.
      properties = File.Exists( fileName ) ? Properties.Load( fileName ) : new Properties();
    }

    public static T Get<T>( string key, T defaultValue ) { return properties.Get( key, defaultValue ); }

    public static void Set<T>( string key, T value ) { properties.Set( key, value ); }

    public static void Save()
    {
      // Creates the folder first, since the XML writer does not create missing folders.
      Directory.CreateDirectory( DataDirectory );
      properties.Save( fileName );
    }

    /// <summary>The folder of the assembly that defines the object's class.</summary>
    public static string GetLocation( object o ) { return Path.GetDirectoryName( o.GetType().Assembly.Location ); }
  }
}
