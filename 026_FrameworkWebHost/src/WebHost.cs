/*
 * Routes requests from embedded WebBrowser controls to controller actions. A single lazily created
 * instance loads controllers from the add-in tree once and indexes their ActionAttribute methods
 * by "controller/action". It keeps one ScriptEngine per browser. Navigation goes through
 * Request(browser, url), while Request(code) runs script on the engine of CurrentBrowser, which
 * must be set and already have an engine.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Framework.Kernel;
using System.Windows.Forms;

namespace Framework.WebHost
{
	delegate void ParserEventHandler(object sender, ParserEventArgs e);
	internal class WebHost
	{
		Dictionary<WebBrowser, ScriptEngine> _engines = new Dictionary<WebBrowser, ScriptEngine>();
		IController[] _controllers;
		Dictionary<string, IActionRuntime> _actionRuntimes;
		WebBrowser _currentBrowser;
		
		private WebHost() {
		}
		
		public static WebHost Instance {
			get { return Nested.instance; }
		}
		internal IController[] Controllers {
			get {
				if(_controllers == null) {
					// Built once from the add-in tree and cached for the life of the host.
					_controllers = (IController[])AddInTree.BuildItems("/Framework/WebHost/Controllers", null, false).ToArray(typeof(IController));
				}
				return _controllers;
			}
		}
		/// <summary>
		/// Names must match exactly, case included; returns null when none matches.
		/// </summary>
		IController GetController(string controller) {
			foreach(IController ctrl in Controllers)
				if(ctrl.Name == controller) return ctrl;
			return null;
		}
		internal Dictionary<string, IActionRuntime> ActionRuntimes {
			get {
				if(_actionRuntimes == null) {
					IController[] controllers = Controllers;
					_actionRuntimes = new Dictionary<string, IActionRuntime>();
					foreach( IController ctrl in controllers) {
						// GetMethods returns public methods, inherited ones included, so actions
						// declared in PanelController are indexed for every panel controller.
						MethodInfo[] methods = ctrl.GetType().GetMethods();
						foreach(MethodInfo method in methods) {
							if(Attribute.IsDefined(method, typeof(ActionAttribute))) {
								ActionAttribute attr = Attribute.GetCustomAttribute(method, typeof(ActionAttribute)) as ActionAttribute;
								// Controller and action names are lower-cased, so the key for
								// controller "Foo" and action "Edit" is "foo/edit".
								string action = (attr.Name ?? method.Name).ToLower();
								ActionRuntime runtime = new ActionRuntime(action,ctrl,method);
								// Dictionary.Add throws if two methods of one controller map to
								// the same lower-cased action name.
								_actionRuntimes.Add(string.Format("{0}/{1}",ctrl.Name.ToLower(),action), runtime);
							}
						}
					}
				}
				return _actionRuntimes;
			}
		}
		internal IActionRuntime GetActionRuntime(string key, string controller, string action){
			// An unknown key gets a fresh, uncached runtime with no method. Its controller is null
			// when no controller name matches.
			if(!ActionRuntimes.ContainsKey(key)) {
				return new ActionRuntime(action, GetController(controller), null);
			}
			return ActionRuntimes[key];
		}
		internal void Request(WebBrowser browser, Uri url){
			// Each browser gets its own ScriptEngine on its first request and keeps it; later
			// requests only set its Url.
			if(!_engines.ContainsKey(browser)){
				_engines[browser] = new ScriptEngine(browser);
			}
			_engines[browser].Url = url;
		}
		
		internal string Request(string code){
			// Throws if CurrentBrowser is unset or was never passed to the other Request overload.
			// A null or non-string result becomes an empty string.
			string result = _engines[_currentBrowser].Excute(code)as string;
			return result == null ? string.Empty:result;
		}
		
		internal WebBrowser CurrentBrowser {
			get { return _currentBrowser; }
			set { _currentBrowser = value; }
		}
		
		static class Nested {
			/// <summary>
			/// This is a static field of a nested class, so the instance is created on first use of
			/// Instance.
			/// </summary>
			internal static readonly WebHost instance = new WebHost();
		}
	}
}
