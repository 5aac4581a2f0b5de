using System;
using System.Collections.Generic;
using System.Reflection;
using Framework.Kernel;
using Nii.JSON;

namespace Framework.Script
{
  /// <summary>
  /// Runs a view's script functions. The view model's "script" object names each function with the
  /// calls it makes, in order: "object.Method" on an object added under that name (a control, or the
  /// view as "view"); a function the script doesn't define does nothing.
  /// </summary>
  public class Engine
  {
    readonly Dictionary<string, object> objects = new Dictionary<string, object>();
    readonly JSONObject script;

    public Engine( JSONObject script ) { this.script = script ?? new JSONObject(); }

    public void AddObjcet( string name, object obj, bool replace )
    {
      if ( replace || !objects.ContainsKey( name ) ) objects[name] = obj;
    }

    public void Run( string functionName ) { Run( functionName, null ); }

    /// <summary>Each call gets the JSON arguments when its method takes one string.</summary>
    public void Run( string functionName, string jsonArgs )
    {
      JSONArray calls = script.optJSONArray( functionName );
      if ( calls == null ) return;
      for ( int i = 0; i < calls.Count; i++ ) {
        string[] call = calls.optString( i ).Split( '.' );
        object target;
        if ( call.Length != 2 || !objects.TryGetValue( call[0], out target ) ) {
          LoggingService.WarnFormatted( "Script {0}: no object for '{1}'.", functionName, calls.optString( i ) );
          continue;
        }
        MethodInfo m = target.GetType().GetMethod( call[1], new Type[] { typeof( string ) } );
        if ( m != null ) m.Invoke( target, new object[] { jsonArgs } );
        else target.GetType().GetMethod( call[1], Type.EmptyTypes ).Invoke( target, null );
      }
    }
  }
}
