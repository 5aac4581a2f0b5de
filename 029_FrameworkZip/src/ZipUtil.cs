/*
 * Packs a source folder into a zip archive, keeps it in the destination folder only when its bytes
 * differ from the archive stored there, and records the archive's path, url and version number in
 * a JSON manifest beside it. Zip builds the archive under a random name and passes it to Compare,
 * which replaces the stored archive, updates the manifest and deletes the temporary file.
 * UnZipUpdateFile works from the other side: it reads a "files" object from a manifest in a source
 * folder and extracts each listed archive into its own subfolder of a freshly emptied destination.
 */
using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Nii.JSON;
using System.Text;

namespace Framework.Zip
{
  public class ZipUtil
  {
    private static string zipType = string.Empty;
    private static bool displayInfo = false;
    /// <summary>
    /// Manifest that Compare reads and writes in the destination folder.
    /// </summary>
    private static string verFileName = "version.ver";
    /// <summary>
    /// Manifest that UnZipUpdateFile reads from its source folder.
    /// </summary>
    private static string tmpVerFileName = "version.ver.tmp";

    public static void Zip( string scFolder, string dcFolder, string ucFolder, string fileFilter, string directoryFilter, string url )
    {
      if( displayInfo ) Console.Write( string.Format( "Ziping all files from {0} ==> {1}...", scFolder, dcFolder ) );

      // A random name keeps the stored archive untouched until Compare has compared the two.
      string zipFilePath = Path.Combine( dcFolder, Path.GetRandomFileName() );
      FastZip fz = new FastZip();
      try
      {
        fz.CreateEmptyDirectories = true;
        fz.CreateZip( zipFilePath, scFolder, true, fileFilter, directoryFilter );
        // When there is no separator, LastIndexOfAny gives -1 and the whole string becomes the
        // name; a trailing separator gives an empty name and so ".zip".
        int lastIndex = scFolder.LastIndexOfAny( new char[] { '\\', Path.DirectorySeparatorChar } );
        // The archive takes the last segment of the source folder as its name, e.g. "C:\src\app"
        // gives "app.zip".
        string fileName = scFolder.Substring( lastIndex + 1, scFolder.Length - lastIndex - 1 );
        int ver = Compare( zipFilePath, Path.Combine( dcFolder, string.Format( "{0}.{1}", fileName, "zip" ) ), ucFolder, dcFolder, url );

        if( displayInfo ) Console.Write( "Current Version : {0}\n", ver.ToString() );
      }
      catch( Exception ex )
      {
        // Failures are only printed, so the caller gets no exception and no version.
        Console.WriteLine( ex.ToString() );
      }
    }

    public static void UnZip( string zipFile, string toPath )
    {
      if( displayInfo ) Console.Write( string.Format( "UnZiping {0} ==> {1}...", zipFile, toPath ) );
      FastZip fz = new FastZip();
      fz.CreateEmptyDirectories = true;
      Directory.CreateDirectory( toPath );
      fz.ExtractZip( zipFile, toPath, "" );
      if( displayInfo ) Console.Write( "Finish!\n" );
    }

    public static void UnZipUpdateFile( string scPath, string dcPath )
    {
      string jsonPath = Path.Combine( scPath, tmpVerFileName );
      JSONObject jsonObj = new JSONObject( File.ReadAllText( jsonPath ) ).optJSONObject( "files" );

      // Anything already in the destination is removed before extracting.
      if( Directory.Exists( dcPath ) ) Directory.Delete( dcPath, true );
      Directory.CreateDirectory( dcPath );

      for( int i = 0; i < jsonObj.Count; i++ )
      {
        string fileName = jsonObj[ i ];
        JSONObject dataObj = jsonObj.optJSONObject( fileName );

        // Leading backslashes are trimmed so Path.Combine does not treat the path as rooted and
        // drop basePath.
        string updateFile = dataObj.optString( "path" ).TrimStart( '\\' );
        string basePath = Path.GetFullPath( dcPath );
        string updatePath = Path.GetFullPath( Path.Combine( basePath, updateFile ) );

        // Both paths end in a separator before the prefix test, so a base "C:\out\" does not
        // accept "C:\outer\".
        string baseDir = basePath.TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
        string targetDir = updatePath.TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
        if( !targetDir.StartsWith( baseDir, StringComparison.OrdinalIgnoreCase ) )
        {
          throw new InvalidDataException( string.Format( "Update path of {0} lies outside {1}.", fileName, basePath ) );
        }

        string zipPath = Path.Combine( scPath, fileName );

        FastZip fz = new FastZip();
        fz.CreateEmptyDirectories = true;
        Directory.CreateDirectory( updatePath );
        fz.ExtractZip( zipPath, updatePath, "" );
      }
    }

    public static int Compare( string newFile, string oldFile, string updatePath, string dcFolder, string url )
    {
      string path = Path.Combine( dcFolder, verFileName );
      string zipFileName = Path.GetFileName( oldFile );
      int ver = 0;
      // Used only when no manifest exists yet, filled with the skeleton below.
      JSONObject jsonObj = new JSONObject();
      if( File.Exists( path ) )
      {
        jsonObj = new JSONObject( File.ReadAllText( path ) );
        JSONObject varObj = jsonObj.optJSONObject( "variable" ).optJSONObject( "files" ).optJSONObject( zipFileName );

        if( varObj != null )
        {
          // A missing entry leaves 0, so a new archive name starts at version 1.
          ver = varObj.optInt( "version", 0 );
        }
      }
      else
      {
        jsonObj.put( "jobID", "" );
        jsonObj.put( "variable", new JSONObject().put( "files", new JSONObject() ) );
      }



      var fileBytes = File.ReadAllBytes( newFile );
      if( File.Exists( oldFile ) )
      {
        var oldFileBytes = File.ReadAllBytes( oldFile );
        // The version only counts up when the archive's bytes differ from the stored one's.
        if( !fileBytes.SequenceEqual( oldFileBytes ) )
        {
          File.Copy( newFile, oldFile, true );
          ver++;
        }
      }
      else
      {
        File.Copy( newFile, oldFile, true );
        ver++;
      }

      // The temporary archive is removed whether or not it replaced the stored one.
      File.Delete( newFile );
      var variable = jsonObj.optJSONObject( "variable" );
      var files = variable.optJSONObject( "files" );
      // The entry for this archive is overwritten; a stored version 3 with changed bytes is
      // written as 4, with unchanged bytes it stays 3.
      files.put( zipFileName, new JSONObject().putOpt( "path", updatePath ).putOpt( "url", url ).putOpt( "version", ver ) );

      File.WriteAllText( path, jsonObj.ToString(), Encoding.UTF8 );

      return ver;
    }

    /// <summary>
    /// Returns one more than the "ver" of the last "file" entry matching fileName, or 1 when none
    /// matches; entries with ver 2 then 5 give 6.
    /// </summary>
    private static int GetVer( JSONArray jsonArray, string fileName )
    {
      int ver = 1;
      for( int i = 0; i < jsonArray.Count; i++ )
      {
        JSONObject jsonObj = jsonArray.getJSONObject( i );
        if( jsonObj.optString( "type" ) == "file" && jsonObj.optString( "file" ) == fileName )
        {
          ver = jsonObj.optInt( "ver" ) + 1;
        }
      }
      return ver;
    }
  }
}
