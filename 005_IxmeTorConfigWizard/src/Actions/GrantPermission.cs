/*
 * Grants file-system and ASP.NET access during setup by starting three external command-line tools
 * in turn. The first two calls run cacls on the web server folder: read access for the anonymous
 * IIS account, then change access for the Users group. The third runs aspnet_regiis for the Users
 * group. Each command line is built by filling an argument template with a path and an account,
 * and each tool runs without a window.
 */
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System;
using IxmeTor.ConfigWizard.Helpers;
using Framework.Kernel;

namespace IxmeTor.ConfigWizard.Actions
{
  public   class GrantPermission : ActionBase
    {
        /// <summary>
        /// cacls flags: /e edits the existing ACL, /t recurses into subfolders, /p sets the
        /// account's rights; the trailing :c gives change access and :r read access.
        /// </summary>
        private const string PERMISSION_WRITE_USER_ARGS = "\"{0}\" /e /t /p \"{1}\":c";
        private const string PERMISSION_READ_USER_ARGS = "\"{0}\" /e /t /p \"{1}\":r";
        private const string PERMISSION_WRITE_USER_COMMAND = "CACLS";

        private const string ASPNET_REGIIS_PATH = "{0}\\Microsoft.NET\\Framework\\v2.0.50727";
        private const string ASPNET_REGIIS_ARGS = "\"{0}\" -ga \"{1}\"";
        private const string ASPNET_REGIIS_COMMAND = "ASPNET_REGIIS";
        private const string USERS_GROUP_COMMAND = "Users";


        public GrantPermission(Properties properties) : base(properties)
        {
            Title = "配置用户权限";
            Id = "GrantPermission";
            Message = string.Empty;
        }

      public override void Do()
        {
            string iuser = IisConfig.GetIUSR();
            string path  = Properties.Get<string>("defaultWebServerPath", string.Empty);
          
            string systemPath = System.Environment.SystemDirectory.Replace("system32","");


            DoCommand(PERMISSION_WRITE_USER_COMMAND, path, iuser, PERMISSION_READ_USER_ARGS);
            DoCommand(PERMISSION_WRITE_USER_COMMAND, path, USERS_GROUP_COMMAND, PERMISSION_WRITE_USER_ARGS);
            DoCommand(Path.Combine(string.Format(CultureInfo.InvariantCulture, ASPNET_REGIIS_PATH, systemPath), ASPNET_REGIIS_COMMAND),
                "", USERS_GROUP_COMMAND, ASPNET_REGIIS_ARGS);
        }

        private void DoCommand(string command,string path,string user,string args)
        {
            string str = string.Format(CultureInfo.InvariantCulture, args, path, user);
            ProcessStartInfo startInfo = new ProcessStartInfo(command, str);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            // The process is started but not awaited and its exit code is not read, so Do returns
            // before the commands finish.
            Process.Start(startInfo);
        }
    }
}
