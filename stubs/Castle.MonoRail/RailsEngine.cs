// Replacement for Castle MonoRail 1.0 RC (not the library itself), written from this project's callers: the
// dispatcher that the ASP.NET handler of MonoRail is. A request "[area/]controller/action.rails" creates the
// controller, runs its [Filter]s (unless the action has [SkipFilter]), binds the action's arguments by name from
// the request's parameters, runs it (a [Rescue] view on an exception) and renders the selected view in its layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Castle.MonoRail.Framework
{
    /// <summary>One request: its parameters, the session, and what the controller answered.</summary>
    public class RailsEngineContext : IRailsEngineContext, IRequest, IResponse
    {
        [ThreadStatic] internal static RailsEngineContext Current;

        /// <param name="siteRoot">the site's virtual folder ("" at the root); "~" in URLs stands for it</param>
        public RailsEngineContext(string siteRoot, string path, NameValueCollection parameters, IDictionary session)
        {
            SiteRoot = siteRoot;
            Path = path;
            Params = parameters;
            Session = session;
        }

        public string SiteRoot { get; }
        public string Path { get; }
        public NameValueCollection Params { get; }
        public IDictionary Session { get; }
        public Flash Flash { get; } = new Flash();
        public IRequest Request => this;
        public IResponse Response => this;
        public StringWriter Output { get; } = new StringWriter();
        /// <summary>Where the response sends the browser; null when it has content.</summary>
        public string RedirectedTo { get; private set; }

        public void Redirect(string url) { RedirectedTo = url.StartsWith("~") ? SiteRoot + url.Substring(1) : url; }
        public void Redirect(string url, bool endProcess) { Redirect(url); }
        public void Redirect(string controller, string action) { Redirect("~/" + controller + "/" + action + ".rails"); }
    }

    public class RailsEngine
    {
        readonly Dictionary<string, Type> controllers = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        readonly VelocityViewEngine views;

        /// <param name="viewRoot">the Views folder</param>
        /// <param name="assemblies">the assemblies whose controllers are served</param>
        public RailsEngine(string viewRoot, params Assembly[] assemblies)
        {
            views = new VelocityViewEngine(viewRoot);
            foreach (Type type in assemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(Controller).IsAssignableFrom(t) && !t.IsAbstract))
            {
                ControllerDetailsAttribute details = type.GetCustomAttribute<ControllerDetailsAttribute>();
                string name = details?.Name ?? (type.Name.EndsWith("Controller") ? type.Name.Substring(0, type.Name.Length - 10) : type.Name);
                controllers[(details?.Area == null ? "" : details.Area + "/") + name] = type;
            }
        }

        /// <summary>Answers the request; a path naming no controller or action throws FileNotFoundException.</summary>
        public void Process(RailsEngineContext context)
        {
            string path = context.Path.Substring(context.SiteRoot.Length).Trim('/');
            if (path.EndsWith(".rails")) path = path.Substring(0, path.Length - 6);
            int slash = path.LastIndexOf('/');
            Type type;
            MethodInfo action = null;
            if (slash > 0 && controllers.TryGetValue(path.Substring(0, slash), out type))
                action = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => !m.IsSpecialName && string.Equals(m.Name, path.Substring(slash + 1), StringComparison.OrdinalIgnoreCase));
            else type = null;
            if (action == null) throw new FileNotFoundException("没有这个页面: " + context.Path);

            Controller controller = (Controller)Activator.CreateInstance(type);
            controller.Context = context;
            controller.viewFolder = path.Substring(0, slash);
            RailsEngineContext.Current = context;
            try
            {
                if (!action.IsDefined(typeof(SkipFilterAttribute)))
                    foreach (FilterAttribute filter in type.GetCustomAttributes<FilterAttribute>())
                        if (!((IFilter)Activator.CreateInstance(filter.FilterType)).Perform(filter.When, context, controller)) return;
                try
                {
                    action.Invoke(controller, action.GetParameters().Select(p => Bind(context.Params[p.Name], p.ParameterType)).ToArray());
                }
                catch (TargetInvocationException e)
                {
                    RescueAttribute rescue = action.GetCustomAttribute<RescueAttribute>() ?? type.GetCustomAttribute<RescueAttribute>();
                    if (rescue == null) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    controller.PropertyBag["exception"] = e.InnerException;
                    controller.RenderSharedView("rescues/" + rescue.ViewName);
                }
                if (context.RedirectedTo != null || controller.textRendered) return;

                Hashtable variables = new Hashtable(StringComparer.OrdinalIgnoreCase) { { "siteRoot", context.SiteRoot }, { "session", context.Session } };
                foreach (DictionaryEntry entry in context.Flash) variables[entry.Key] = entry.Value;
                foreach (DictionaryEntry entry in controller.PropertyBag) variables[entry.Key] = entry.Value;
                string layout = controller.skipLayout ? null : (action.GetCustomAttribute<LayoutAttribute>() ?? type.GetCustomAttribute<LayoutAttribute>())?.LayoutName;
                views.Render(controller.view ?? path, layout, variables, context.Output);
            }
            finally
            {
                RailsEngineContext.Current = null;
            }
        }

        static object Bind(string value, Type type)
        {
            bool flag;
            if (type == typeof(bool)) return value == "on" || bool.TryParse(value, out flag) && flag;
            if (value == null || value == "" && type != typeof(string)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            return Convert.ChangeType(value, type);
        }
    }
}
