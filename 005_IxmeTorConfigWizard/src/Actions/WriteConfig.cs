/*
 * Sends the site URL and the IsHk flag, as a small JSON string, to the WebService.asmx endpoint
 * under that URL. If that call throws, the same JSON is saved as config.yap in
 * RootPath/webserver/db instead. If that directory is absent or the save fails, the service error
 * is logged and thrown again.
 */
using System;
using Framework.Kernel;
using ixmetor.Config;
using IxmeTor.ConfigWizard.Helpers;

namespace IxmeTor.ConfigWizard.Actions
{
	internal class WriteConfig : ActionBase
	{
        public WriteConfig(Framework.Kernel.Properties properties) : base(properties)
        {
			Title = "写入配置信息";
			Id = "WriteConfig";
			Message = string.Empty;
		}

		public override void Do()
		{
            string strResult = string.Empty;
            string url = Website.MakeWebUrl(this.Properties);
            strResult += String.Format("\"{0}\":\"{1}\",", "Host", url);
            // The bool is formatted inside quotes, giving for example
            // {"Host":"<url>","IsHk":"False"}.
            strResult += String.Format("\"{0}\":\"{1}\"", "IsHk", this.Properties.Get<bool>("IsHk", false));
            strResult = "{" + strResult + "}";
            System.Diagnostics.Trace.TraceInformation(string.Format("Config : {0}", strResult));
            System.Diagnostics.Trace.TraceInformation(string.Format("Invoke WebService : url={0}/WebService.asmx", url));
            try
            {
                ixmetor.Config.WebService ws = new ixmetor.Config.WebService();
                // The timeout is in milliseconds, so 300000 allows five minutes for the service to
                // answer.
                ws.Timeout = 300000;
                ws.Url = string.Format("{0}/WebService.asmx", url);
                ws.Config(strResult);
            }
            catch (Exception ex)
            {
                try
                {
                    Nii.JSON.JSONObject json = new Nii.JSON.JSONObject(strResult);
                    string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(FileUtility.RootPath, "webserver", "db"));
                    if (!System.IO.Directory.Exists(path))
                        throw new Exception();
                    json.SaveToFile(System.IO.Path.Combine(path, "config.yap"));
                }
                catch
                {
                    System.Diagnostics.Trace.TraceInformation(string.Format("------>错误信息：【{0}】\n", ex.Message));
                    // Only the message of the web-service exception is kept; its type and stack
                    // trace are not passed on.
                    throw new Exception(ex.Message);
                }
            }
        }
    }
}
