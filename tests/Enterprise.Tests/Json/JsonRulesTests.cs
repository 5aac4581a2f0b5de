/*
 * Pins the behaviour of the Nii.JSON library that the project relies on. It covers the order of
 * keys and its editing, lenient parsing of hand-written text, how the get and opt readers differ,
 * removal by putting null, and the two merge operations. Each test builds small objects from
 * literal text and compares values or the serialised string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.Json
{
  // The Nii.JSON rules the project's code rests on, used as the code uses them.
  public class JsonRulesTests
  {
    [Fact]
    public void KeysKeepInsertionOrderAndReorderThroughKeyIndexList()
    {
      // A dataset's first table is its header (tables[0]); RailsService's SortHelper moves keys by hand.
      var tables = new JSONObject( "{bill:{},billEntry:{},note:{}}" );
      // put returns the object, so calls chain. Putting an existing key replaces its value but
      // keeps its place.
      tables.put( "extra", 1 ).put( "bill", new JSONObject().put( "table", "bill" ) );
      // An int index returns the key at that position, not its value.
      Assert.Equal( new[] { "bill", "billEntry", "note", "extra" }, new[] { tables[0], tables[1], tables[2], tables[3] } );
      Assert.Equal( "bill", tables.getJSONObject( "bill" ).getString( "table" ) );

      // KeyIndexList is the live key order. Moving an entry in it reorders both indexing and
      // ToString.
      tables.KeyIndexList.Remove( "extra" );
      tables.KeyIndexList.Insert( 0, "extra" );
      Assert.Equal( "extra", tables[0] );
      Assert.StartsWith( "{\"extra\":1,", tables.ToString() );
    }

    [Fact]
    public void ParsesWhatTheCodeWritesByHand()
    {
      // CompanyService writes unquoted keys and values and leaves trailing commas.
      var o = new JSONObject( "{number:\"001\",name:'A b', file:back 1.bak, list:[1,2,], nested:{x:1.5,on:true,}, n:null, // c\n}" );
      Assert.Equal( "001", o.optString( "number" ) );
      Assert.Equal( "A b", o.optString( "name" ) );
      Assert.Equal( "back 1.bak", o.optString( "file" ) );
      // The trailing comma adds no element.
      Assert.Equal( 2, o.optJSONArray( "list" ).Count );
      Assert.Equal( 2, o.optJSONArray( "list" ).getInt( 1 ) );
      Assert.True( o.optJSONObject( "nested" ).optBoolean( "on" ) );
      // optInt truncates 1.5 to 1.
      Assert.Equal( 1, o.optJSONObject( "nested" ).optInt( "x" ) );
      Assert.True( o.has( "n" ) && o.isNull( "n" ) );
      // A key with a null value counts for has, but optString returns the supplied default for it.
      Assert.Equal( "d", o.optString( "n", "d" ) );
      Assert.Null( o.optJSONObject( "number" ) );
      Assert.Equal( 7, o.optInt( "missing", 7 ) );
      // get readers throw on a missing key, while opt readers return a default or null.
      Assert.ThrowsAny<Exception>( () => o.getString( "missing" ) );
      Assert.ThrowsAny<Exception>( () => new JSONObject( "{a:\"open" ) );

      var again = new JSONObject( o.ToString() );
      Assert.Equal( o.ToString(), again.ToString() );
      Assert.Equal( "[3,4]", new JSONArray( new List<int> { 3, 4 } ).ToString() );
    }

    [Fact]
    public void PutNullRemovesTheKey()
    {
      var field = new JSONObject( "{inherit:\"base\",type:\"string\",_name:\"f\"}" );
      // Putting null removes the key, and the remaining keys keep their order.
      field.put( "inherit", null ).put( "_name", null );
      Assert.False( field.has( "inherit" ) );
      Assert.Equal( 1, field.Count );
      Assert.Equal( "type", field[0] );
    }

    [Fact]
    public void MergeRulesOfTheModels()
    {
      // RailsService.Add: a later file's keys join the kind object.
      var all = new JSONObject( "{user:{caption:\"User\"}}" );
      // Merge changes and returns its receiver. Keys already present keep their place and take the
      // incoming value; new keys are appended.
      Assert.Same( all, all.Merge( new JSONObject( "{role:{},user:{caption:\"Users\"}}" ) ) );
      Assert.Equal( new[] { "user", "role" }, new[] { all[0], all[1] } );
      Assert.Equal( "Users", all.getJSONObject( "user" ).optString( "caption" ) );

      // DefaultModel inherit: the base stays as it is, the target's values win, nested objects merge.
      var basis = new JSONObject( "{dbType:\"varchar\",length:50,propertys:{Width:80,Height:20}}" );
      var own = new JSONObject( "{length:10,propertys:{Width:120},type:\"name\"}" );
      // MergeTo returns a new object. Writes to it, even to its nested object, leave the base
      // unchanged, as the last assert shows.
      var merged = basis.MergeTo( own );
      merged.put( "type", null );
      merged.optJSONObject( "propertys" ).put( "Top", 3 );
      Assert.Equal( 10, merged.optInt( "length" ) );
      Assert.Equal( "varchar", merged.optString( "dbType" ) );
      Assert.Equal( 120, merged.optJSONObject( "propertys" ).optInt( "Width" ) );
      Assert.Equal( 20, merged.optJSONObject( "propertys" ).optInt( "Height" ) );
      Assert.Equal( "{\"dbType\":\"varchar\",\"length\":50,\"propertys\":{\"Width\":80,\"Height\":20}}", basis.ToString() );

      // BuildSqlService appends one table's column list to another; a missing list is ignored.
      var cols = new JSONArray( "[\"id\",\"name\"]" ).Merge( new JSONArray( "[\"number\"]" ) ).Merge( null );
      Assert.Equal( 3, cols.Count );
      Assert.Equal( "number", cols.optString( 2 ) );

      string path = Path.GetTempFileName();
      all.SaveToFile( path );
      Assert.Equal( all.ToString(), new JSONObject( File.ReadAllText( path ) ).ToString() );
      File.Delete( path );
    }
  }
}
