using System;

namespace Framework.Rails.Gui
{
    // Argument types of the ObjectSelected and OptionChanged delegates (Base.cs).
    public class PropertyEventArgs : EventArgs { }

    public class OptionEventArgs : EventArgs { }
}
