/*
 * Base class for panel controllers, whose ActionAttribute methods become actions. The add and
 * remove actions register or unregister the panel with PanelService under Name. ToString renders
 * the panel from a template filled with the output of the panel's own edit and show actions.
 */
using System.IO;
using System.Text;

using Framework.Kernel;

namespace Framework.WebHost
{
	public abstract class PanelController : ControllerBase{
		
		[ActionAttribute("edit")]
		public virtual void Edit(){}
		
		[ActionAttribute("show")]
		public virtual void Show(){}
		
		public virtual string Title{
			get{
				return Name;
			}
		}
		
		[ActionAttribute("remove")]
		public virtual void Remove(){
			PanelService.RemovePanel(Name);
		}
		
		[ActionAttribute("add")]
		public virtual void Add(){
			// Adds the panel only when it is not already registered, so repeated add requests
			// create no duplicate.
			if(!PanelService.IsPanelAdded(Name)){
				PanelService.AddPanel(Name);
			}
		}
		[ActionAttribute("save_edit")]
		public virtual void SaveEdit(){}
		
		[ActionAttribute("cancel_edit")]
		public virtual void CancelEdit(){}
		
		public virtual void About(){}
		
		[ActionAttribute("save_status")]
		public virtual void SaveStatus(){
			// Copies position and index into keys prefixed "@@_". Each cast needs a boxed int, so
			// any other stored type throws InvalidCastException.
			if(Properties["position"] != null){
				Properties["@@_position_"] = (int)Properties["position"];
			}
			if(Properties["index"] != null){
				Properties["@@_index_"] = (int)Properties["index"];
			}
		}
		
		public override string ToString(){
			// The template is read from disk on every call. It is filled with {0} name, {1} title,
			// {2} edit output and {3} show output; {4} to {6} get empty strings.
			string path = FileUtility.Combine(PropertyService.DataDirectory, "rails", "panel.vm");
			string template = File.ReadAllText(path, Encoding.UTF8);
			return string.Format(template,
				this.Name,
				this.Title,
				GetAction("edit"),
				GetAction("show"),
				string.Empty,
				string.Empty,
				string.Empty);
		}
		
		string GetAction(string action){
			// Runs "Name/action", e.g. "clock/edit" for a controller named clock, on the current
			// browser's script engine. WebHost.CurrentBrowser must already have an engine before
			// rendering.
			return WebHost.Instance.Request(string.Format("{0}/{1}", Name, action));
		}
	}
}
