/*
 * Runs one named action of a controller and produces its output. Run builds a JSON context for the
 * action from the owner's Properties: the action's existing "@" keys, every global "@@" key, and
 * the members of the hash string. It stores that context under the action name before invoking the
 * method, and afterwards writes its "@@" keys back to the global dictionary. When the method is
 * absent, throws or returns null, a .vm template is rendered instead. The TextParser callback
 * resolves placeholders from the context stored in Run, so Render must follow that store.
 */
using System;
using System.IO;
using System.Text;
using Framework.Kernel;
using System.Reflection;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

using Nii.JSON;

namespace Framework.WebHost
{
    /// <summary>
    /// 运行时状态(包括模板路拼装，环境参数，脚本输出等)
    /// </summary>
    internal class ActionRuntime : IActionRuntime
    {
        #region private fields
        private TextParser textEngine;
        private IController owner;
        private MethodInfo mi;
        private string name;
        #endregion        
        #region Public Properties
        public string Name
        {
            get { return this.name; }
        }
        #endregion
        #region Constructor
        public ActionRuntime(string name, IController owner, MethodInfo mi)
        {
            this.owner = owner;
            this.mi = mi;
            this.name = name;
            textEngine = new TextParser();
            // The handler is attached once per runtime, so every Parse call in Render resolves
            // placeholders through this instance's action context.
            textEngine.Request += new ParserEventHandler(textEngine_Request);
        }
        #endregion

        #region Private
        /// <summary>
        /// 文本解析回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textEngine_Request(object sender, ParserEventArgs e)
        {
            switch (e.Prefix)
            {
                //获取环境参数
                case "@":
                case "@@":
                    // The prefix stays in the lookup key, so "@@" with code "user" reads "@@user",
                    // which Run copied into this action's context from the globals.
                    e.Value = GetProperty(e.Prefix + e.Code);
                    break;
                //后台请求
                case "<%=":
                    // Code after "<%=" is sent as a request to the host, and the reply becomes the
                    // value.
                    e.Value = WebHost.Instance.Request(e.Code);
                    break;
            }
        }
        /// <summary>
        /// 取属性名
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetProperty(string key)
        {
            // A missing or non-JSONObject entry yields an empty object, and optString falls back
            // to the key itself, so an unknown "@title" renders as "@title".
            JSONObject jo = Properties[name] is JSONObject ? Properties[name] as JSONObject : new JSONObject();
            return jo.optString(key, key);
        }
        /// <summary>
        /// 获取环境参数上下文
        /// </summary>
        private IDictionary Properties
        {
            get { return owner.Properties; }
        }
        /// <summary>
        /// 渲染输出
        /// </summary>
        /// <returns></returns>
        private string Render()
        {
            // Action "list" reads list.vm from Directory as UTF-8; with no such file the output is
            // an empty string.
            string path = Path.Combine(Directory, name + ".vm");
            if (File.Exists(path))
                return textEngine.Parse(File.ReadAllText(path, Encoding.UTF8));
            return string.Empty;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 获取模板所在文件夹 
        /// </summary>
        public string Directory
        {
            get
            {
                return FileUtility.Combine(PropertyService.GetLocation(owner), "Resources", "Views", owner.Name);
            }
        }
        /// <summary>
        /// 执行指定的方法，返回执布结果
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public object Run(string hash)
        {
            if (owner == null)
                return null;


            JSONObject jo = new JSONObject();
            JSONObject jph = Properties.Contains(name) ? Properties[name] as JSONObject : new JSONObject();
            IDictionary d_all = jph.getDictionary();
            foreach (var s in d_all.Keys)
            {
                string skey = s as string;
                if (s != null && skey.StartsWith("@"))
                {
                    jo.put(skey, d_all[s]);
                }
            }
            GetGlobalParams(Properties, jo);
            // The hash holds JSON members without braces, e.g. "\"@page\":2"; they are wrapped
            // into an object and merged into the context.
            jo = jo.Merge(new JSONObject("{" + hash + "}"));
            Properties[name] = jo;
            object result = null;
            if (mi != null)
            {
                try
                {
                    // Exceptions are only logged, and result stays null, so the template is
                    // rendered as a fallback.
                    result = mi.Invoke(owner, null);
                }
                catch (Exception ex)
                {
                    LoggingService.Debug(ex.Message);
                    System.Diagnostics.Debug.WriteLine(ex.Message);
                }
            }
            // Runs after the action, so "@@" values it set in this context stay in the globals for
            // later runs.
            SetGlobalParams(Properties, jo);
            if (result == null)
            {
                result = Render();
            }
            return result;
        }
        private void GetGlobalParams(IDictionary global,JSONObject context)
        {
            foreach (var s in global.Keys)
            {
                string skey = s as string;
                if (skey != null && skey.StartsWith("@@"))
                {
                    context.put(skey, global[skey]);
                }
            }
        }
        private void SetGlobalParams(IDictionary global, JSONObject context)
        {
            foreach (var s in context.getDictionary().Keys)
            {
                string skey = s as string;
                if (s != null)
                {
                    if (skey.StartsWith("@@"))
                    {
                        global[skey] = context.opt(skey);
                    }
                }
            }
        }
        #endregion
    }
}
