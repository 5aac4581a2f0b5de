/*
 * Reads and writes config.yap in the db folder under the application's server path. Get returns
 * the file's raw text, while Set parses the text into a JSONObject and saves that object. The file
 * therefore holds what JSONObject writes, not the exact input text.
 */
namespace Framework.Service{
    using System;
    using System.IO;
    using System.Text;
    using System.Web;
    using Nii.JSON;

    [Serializable]
    public class WebConfigService : IWebConfigService
    {
        #region IWebConfigService Members

        public string Get()
        {
            return File.ReadAllText(this.ToPhysicalPath("config"),Encoding.UTF8);
        }

        public void Set(string config)
        {
            JSONObject json = new JSONObject(config);
            json.SaveToFile(this.ToPhysicalPath("config"));
        }

        #endregion

        private string ToPhysicalPath(string name)
        {
            return Path.Combine(Path.Combine(Framework.CommunicationContext.DefaultHttpApplication.ServerPath, "db"),name + ".yap");
        }
    }
}
