/*
 * Describes a list applet that exposes a view name, caption and script engine, along with a
 * settable data source and read-only flag.
 */
namespace Framework.Rails.Gui
{
    public interface IAppletList
    {
        string ViewName
        {
            get;
        }

        string Caption
        {
            get;
        }

        object DataSource
        {
            get;
            set;
        }

        Framework.Script.Engine ScriptEngine
        {
            get;
        }

        bool ReadOnly
        {
            get;
            set;
        }
    }
}
