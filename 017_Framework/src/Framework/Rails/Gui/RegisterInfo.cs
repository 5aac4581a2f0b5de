using System.Collections.Generic;
using Framework.ClientComponents;
using Framework.Service;

namespace Framework.Rails.Gui
{
    /// <summary>The client's view of the product licence (the product service's status).</summary>
    public static class RegisterInfo
    {
        public static bool IsRegisteredVersion()
        {
            Dictionary<string, string> info = ServiceRepository.Instance.GetService<IProductService>().GetInfo();
            string status;
            return info.TryGetValue("Status", out status) && status == "Valid";
        }
    }
}
