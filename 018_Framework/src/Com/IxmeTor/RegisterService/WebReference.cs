namespace Framework.Com.IxmeTor.RegisterService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void RegistCompletedEventHandler(object sender, RegistCompletedEventArgs e);
}
