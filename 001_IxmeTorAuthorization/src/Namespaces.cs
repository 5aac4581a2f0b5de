// ResetPasswordDialog.cs names these namespaces in using lines but uses none of their types; the
// declarations let those lines compile.
namespace IxmeTor.Authorization.Controls { }

namespace Framework.Base.Gui.XmlForms.Controls { }
