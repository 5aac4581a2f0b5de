using System.CodeDom.Compiler;

namespace IxmeTor.Web.Admin.IxmeTor.Registerservice
{
    [GeneratedCode("System.Web.Services", "2.0.50727.42")]
    public delegate void RegistCompletedEventHandler(object sender, RegistCompletedEventArgs e);
}
