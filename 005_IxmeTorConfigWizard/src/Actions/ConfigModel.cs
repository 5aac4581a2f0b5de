/*
 * Picks the HKSync or FTSync module folder from the boolean IsHk property, deletes the web
 * server's model\sync folder and copies the chosen folder in its place. Both paths are resolved
 * from the application's startup folder, so they depend on where the executable sits.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using Framework.Kernel;
using IxmeTor.ConfigWizard.Helpers;
using local = ixmetor.Config;

namespace IxmeTor.ConfigWizard.Actions
{
    internal class ConfigModel : ActionBase
    {
        public ConfigModel(Framework.Kernel.Properties properties)
            : base(properties)
        {
            this.Title = "配置模型信息";
            this.Id = "ConfigModel";
            this.Message = string.Empty;
        }

        public override void Do()
        {
            // A missing IsHk property defaults to false, which selects FTSync.
            var isHk = this.Properties.Get<bool>("IsHk", false);
            var type = isHk ? "HKSync" : "FTSync";

            // 复制配置模块，以处理港台以不同模块启动。
            // 先彻底清理现有所有模块。
            CopyModel(type);
        }

        /// <summary>
        /// 复制模块。
        /// </summary>
        /// <param name="type">类型名称： HKSync 或 FTSync</param>
        private void CopyModel(string type)
        {
            string dest = Path.Combine(Application.StartupPath, @"..\webserver\model\sync");

            // 清理目标目录
            if (Directory.Exists(dest)) FileExec.DelDirectory(dest);

            // The target is deleted before this check, so if the source folder does not exist no
            // sync module is left at all.
            string dir = Path.Combine(Application.StartupPath, String.Format(@"..\webserver\bin\{0}", type));
            // 复制当前区域配置模块
            if (Directory.Exists(dir)) FileExec.CopyDirectory(dir, dest);
        }
    }
}
