/*
 * Internal contract for looking up an editor object by name.
 */
namespace Framework.Rails.Gui.Controls {
    interface IEditor {
        object GetEditor(string name);
    }
}
