// Replacement for Castle MonoRail 1.0 RC (not the library itself), written from this project's callers: the
// controller API of Castle.MonoRail.Framework. An action selects a view (RenderView, RenderSharedView), writes
// text (RenderText) or redirects; with none of these its view "[area/]controller/action" is rendered after it.
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Castle.MonoRail.Framework
{
    [Flags]
    public enum ExecuteEnum { BeforeAction = 1 }

    public interface IFilter
    {
        /// <summary>Runs before the action; false stops the request (the filter has answered it, e.g. by a redirect).</summary>
        bool Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller);
    }

    public interface IRequest
    {
        /// <summary>The query string and form values.</summary>
        NameValueCollection Params { get; }
    }

    public interface IResponse
    {
        void Redirect(string url);
        void Redirect(string url, bool endProcess);
        void Redirect(string controller, string action);
    }

    public interface IRailsEngineContext
    {
        IDictionary Session { get; }
        IRequest Request { get; }
        IResponse Response { get; }
        Flash Flash { get; }
    }

    /// <summary>Messages for the view of this request.</summary>
    public class Flash : Hashtable
    {
        public Flash() : base(StringComparer.OrdinalIgnoreCase) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class FilterAttribute : Attribute
    {
        public FilterAttribute(ExecuteEnum when, Type filterType) { When = when; FilterType = filterType; }
        public ExecuteEnum When { get; }
        public Type FilterType { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class SkipFilterAttribute : Attribute { }

    /// <summary>The layout (Views/layouts/name.vm) a class's or a method's views are rendered in.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class LayoutAttribute : Attribute
    {
        public LayoutAttribute(string layoutName) { LayoutName = layoutName; }
        public string LayoutName { get; }
    }

    /// <summary>The view (Views/rescues/name.vm) rendered when the action throws; the exception is $exception.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class RescueAttribute : Attribute
    {
        public RescueAttribute(string viewName) { ViewName = viewName; }
        public string ViewName { get; }
    }

    /// <summary>The controller's name in URLs (default: the class name less "Controller") and its area.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ControllerDetailsAttribute : Attribute
    {
        public ControllerDetailsAttribute() { }
        public ControllerDetailsAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Area { get; set; }
    }

    public abstract class Controller
    {
        internal string viewFolder, view;
        internal bool skipLayout, textRendered;

        public IRailsEngineContext Context { get; internal set; }
        public IDictionary PropertyBag { get; } = new Hashtable(StringComparer.OrdinalIgnoreCase);
        public IDictionary Session => Context.Session;
        public Flash Flash => Context.Flash;
        public IRequest Request => Context.Request;
        public IResponse Response => Context.Response;

        public void RenderView(string name) { RenderView(name, false); }
        public void RenderView(string name, bool skipLayout) { RenderSharedView(viewFolder + "/" + name, skipLayout); }
        public void RenderSharedView(string name) { RenderSharedView(name, false); }
        public void RenderSharedView(string name, bool skipLayout) { view = name; this.skipLayout = skipLayout; }

        public void RenderText(string text)
        {
            textRendered = true;
            ((RailsEngineContext)Context).Output.Write(text);
        }

        public void Redirect(string controller, string action) { Response.Redirect(controller, action); }
    }

    /// <summary>A controller whose action arguments are bound by name from the request's parameters.</summary>
    public abstract class SmartDispatcherController : Controller { }
}
