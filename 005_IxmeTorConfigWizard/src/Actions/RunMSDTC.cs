/*
 * Makes sure the local MSDTC service is running. Do reads the service's status on this machine and
 * starts it only when it is not already running.
 */
using IxmeTor.ConfigWizard;
using Framework.Kernel;
using System.Windows.Forms;
using IxmeTor.ConfigWizard.Helpers;
using System.ServiceProcess;

namespace IxmeTor.ConfigWizard.Actions
{
    public class RunMSDTC : ActionBase
    {
        public RunMSDTC(Properties properties)
            : base(properties)
        {
            this.Title = "启动 Microsoft MSDTC 服务";
            this.Id = "RunMSDTC";
            this.Message = string.Empty;
        }

        public override void Do()
        {
            ServiceController sc = new ServiceController();
            sc.ServiceName = "MSDTC";
            sc.MachineName = ".";
            // Start only issues the start request and does not wait, so Do can return before the
            // service is fully running.
            if (sc.Status != ServiceControllerStatus.Running)
                sc.Start();            
        }
    }
}
