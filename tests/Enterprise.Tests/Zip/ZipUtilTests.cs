/*
 * Tests ZipUtil's publish and update paths in fresh temporary folders. It covers zipping a folder
 * into a named archive with a version manifest, raising the manifest version when a new archive
 * differs from the published one, and unpacking the packages a manifest lists into an update
 * target. MakeZip builds small input archives with SharpZipLib's FastZip.
 */
using System.IO;
using System.Linq;
using Framework.Zip;
using ICSharpCode.SharpZipLib.Zip;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.Zip
{
  public class ZipUtilTests
  {
    /// <summary>
    /// A random name under the temp path keeps each test's files apart; the folders are not removed
    /// afterwards.
    /// </summary>
    static string NewFolder()
    {
      string dir = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
      Directory.CreateDirectory( dir );
      return dir;
    }

    /// <summary>
    /// Writes one a.txt with the given content into src_ followed by the name, then zips that
    /// folder recursively with no filters into dir/name and returns the archive path.
    /// </summary>
    static string MakeZip( string dir, string name, string content )
    {
      string src = Path.Combine( dir, "src_" + name );
      Directory.CreateDirectory( src );
      File.WriteAllText( Path.Combine( src, "a.txt" ), content );
      string zip = Path.Combine( dir, name );
      new FastZip().CreateZip( zip, src, true, "", "" );
      return zip;
    }

    [Fact]   // A folder given with this system's separators.
    public void AFolderIsPublishedAsItsNamedArchiveInThePublishFolderAndUnpacksWhole()
    {
      string dir = NewFolder(), src = Path.Combine( dir, "app" ), publish = Path.Combine( dir, "publish" ), back = Path.Combine( dir, "back" );
      Directory.CreateDirectory( Path.Combine( src, "sub" ) );
      Directory.CreateDirectory( publish );
      File.WriteAllText( Path.Combine( src, "sub", "b.txt" ), "world" );

      // The archive takes the source folder's name, app.zip, and a version.ver manifest is written
      // beside it in the publish folder.
      ZipUtil.Zip( src, publish, "\\bin", "", "", "http://host/u" );
      Assert.Equal( new[] { "app.zip", "version.ver" }, Directory.GetFiles( publish ).Select( Path.GetFileName ).OrderBy( f => f ).ToArray() );
      ZipUtil.UnZip( Path.Combine( publish, "app.zip" ), back );
      Assert.Equal( "world", File.ReadAllText( Path.Combine( back, "sub", "b.txt" ) ) );
    }

    [Fact]
    public void CompareBumpsTheManifestVersionOnlyWhenTheArchiveChanges()
    {
      string dir = NewFolder();
      string published = Path.Combine( dir, "app.zip" );

      // No archive is published yet, so the first compare publishes n1 as version 1.
      Assert.Equal( 1, ZipUtil.Compare( MakeZip( dir, "n1", "one" ), published, "\\bin", dir, "http://host/u" ) );
      File.Copy( published, Path.Combine( dir, "same" ) );
      // A byte-identical copy of the published archive leaves the version at 1.
      Assert.Equal( 1, ZipUtil.Compare( Path.Combine( dir, "same" ), published, "\\bin", dir, "http://host/u" ) );
      // Content that differs at the same length still raises the version to 2, so the comparison
      // looks beyond size.
      Assert.Equal( 2, ZipUtil.Compare( MakeZip( dir, "n3", "two" ), published, "\\bin", dir, "http://host/u" ) );   // as long as "one"

      var manifest = new JSONObject( File.ReadAllText( Path.Combine( dir, "version.ver" ) ) );
      var entry = manifest.optJSONObject( "variable" ).optJSONObject( "files" ).optJSONObject( "app.zip" );
      // jobID is present and empty; if it were missing, the default "x" would be returned instead.
      Assert.Equal( "", manifest.optString( "jobID", "x" ) );
      Assert.Equal( 2, entry.optInt( "version" ) );
      Assert.Equal( "\\bin", entry.optString( "path" ) );
      Assert.Equal( "http://host/u", entry.optString( "url" ) );
      // After being compared, the changed archive no longer sits at its own path.
      Assert.False( File.Exists( Path.Combine( dir, "n3" ) ) );
    }

    [Fact]
    public void UnZipUpdateFileUnpacksEveryListedPackageInsideTheTarget()
    {
      string dir = NewFolder(), target = Path.Combine( dir, "update" );
      MakeZip( dir, "bin.zip", "new" );
      Directory.CreateDirectory( target );
      File.WriteAllText( Path.Combine( target, "old.txt" ), "stale" );
      // The manifest is read as relaxed JSON, trailing commas included, and "\\bin" names a folder
      // under the target.
      File.WriteAllText( Path.Combine( dir, "version.ver.tmp" ), "{files:{\"bin.zip\":{path:\"\\\\bin\"},},}" );

      ZipUtil.UnZipUpdateFile( dir, target );
      Assert.Equal( "new", File.ReadAllText( Path.Combine( target, "bin", "a.txt" ) ) );
      // The target is emptied before unpacking, so old files do not survive the update.
      Assert.False( File.Exists( Path.Combine( target, "old.txt" ) ) );

      File.WriteAllText( Path.Combine( dir, "version.ver.tmp" ), "{files:{\"bin.zip\":{path:\"../update2\"}}}" );
      // A package path that leads out of the target is refused with InvalidDataException.
      Assert.Throws<InvalidDataException>( () => ZipUtil.UnZipUpdateFile( dir, target ) );
    }
  }
}
