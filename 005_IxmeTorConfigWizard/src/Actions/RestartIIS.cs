/*
 * Restarts IIS by running iisreset -restart with no window and blocks until the command exits.
 */
using System.Diagnostics;
using Framework.Kernel;

namespace IxmeTor.ConfigWizard.Actions
{
    /// <summary>
    /// 重启IIS服务。
    /// </summary>
    public class RestartIis : ActionBase
    {
        public RestartIis(Framework.Kernel.Properties properties)
            : base(properties)
        {
            this.Title = "重启 Internet 信息服务";
            this.Id = "RestartIis";
            this.Message = string.Empty;
        }

        public override void Do()
        {
            var processStartInfo = new ProcessStartInfo("iisreset", "-restart");
            processStartInfo.UseShellExecute = false;
            processStartInfo.CreateNoWindow = true;
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.RedirectStandardError = true;

            var processIisreset = Process.Start(processStartInfo);
            // The exit code is not inspected, so Do returns normally whether or not the restart
            // succeeded.
            processIisreset.WaitForExit();
        }
    }
}
