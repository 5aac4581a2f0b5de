/*
 * Declares a parameterless filtering contract and the two ways a view can open.
 */
namespace Framework.Rails
{
    public interface IFilterable
    {
        void Filter(); 
    }

    public enum ViewOpenType
    {
        NewWindow,
        CurrentWindow
    }
}
