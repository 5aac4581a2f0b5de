/*
 * Loads JSON model definitions from disk into one in-memory tree keyed first by kind and then by
 * name, and serves them through Get. At construction it registers one IModel helper per concrete
 * IModel type in this assembly, keyed by class name without "Model", then scans the model
 * directory. Get(type, name) hands each definition once to its kind's helper to optimize and
 * reorder, stores the result back in the tree and returns it. Save writes the tree back out as one
 * file per definition. SortHelper reorders object keys and array items by their "before" and
 * "after" hints.
 */
using System;
using System.IO;
using Nii.JSON;
using System.Collections;
using Framework;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;

namespace Framework.Service
{
    [Serializable]
    public class RailsService : IRailsService
    {
        /// <summary>
        /// Construction needs a logger factory and a register service; any failure is logged and
        /// rethrown.
        /// </summary>
        public RailsService(ILoggerFactory log, IRegisterService registerService)
        {
            try
            {
                //log
                _logger = log.CreateLogger<RailsService>("Framework/RailsService");
                //construction
                String configuredPath = registerService.GetNodeSubItemValue("/System/Services/RailsService", "Path");
                if (configuredPath != null)
                {
                    // A configured path is taken relative to the application base directory.
                    _modelPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configuredPath);
                }
                else
                {
                    // With no configured path the default "model" folder is resolved relative to
                    // the current directory.
                    _modelPath = Path.Combine(".", _modelPath);
                }
                //model helpers
                Assembly ass = Assembly.GetAssembly(typeof(RailsService));
                Type t;

                Type[] tys = ass.GetTypes();
                for (int i = 0; i < tys.Length; i++)
                {
                    t = tys[i];
                    // Abstract types are skipped because they cannot be created; DefaultModel
                    // itself qualifies and is stored under "default", the fallback used by
                    // GetHelper.
                    if (!t.IsAbstract && t.GetInterface("IModel") != null)
                    {
                        string key = t.Name.Replace("Model", "").ToLower();
                        // Each helper is created with this service as its single constructor
                        // argument.
                        AddHelper(key, ass.CreateInstance(t.FullName, true, BindingFlags.Default, null, new Object[] { this }, null, null) as IModel);
                    }
                }
                //rails
                InitializeRails();
            }
            catch (Exception ex)
            {
                _logger.Error("初始化RailsService错误", ex);
                throw ex;
            }
        }
        #region RailsService Members 模型解释器的支持
        /// <summary>
        /// 获得一个helper对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal IModel GetHelper(string name)
        {
            // Kinds without a registered helper use the "default" one, so a "default" entry must
            // be present.
            if (_modelHelpers.ContainsKey(name))
            {
                return _modelHelpers[name];
            }
            else
            {
                return _modelHelpers["default"];
            }
        }
        /// <summary>
        /// 添加一个Helper对象
        /// </summary>
        /// <param name="name"></param>
        /// <param name="helper"></param>
        public void AddHelper(string name, IModel helper)
        {
            // A later registration under the same name replaces the earlier helper.
            if (_modelHelpers.ContainsKey(name))
            {
                _modelHelpers.Remove(name);
            }
            // The helper is pointed at this service so its Optimize can look up other definitions
            // here.
            helper.RailsService = this;
            _modelHelpers.Add(name, helper);
        }
        #endregion

        #region IRailsService接口实现
        private ILogger _logger;
        /// <summary>
        /// 类型清单
        /// </summary>
        /// <returns></returns>
        public IList GetTypes()
        {
            // Returns null until rails have been loaded; afterwards the kind names found on disk.
            if (_objects == null)
            {
                return null;
            }
            else
            {
                JSONArray list = _objects.names();
                return list.getArrayList();
            }
        }
        /// <summary>
        /// Raised after every full reload, with a null sender.
        /// </summary>
        public event EventHandler ModelChanged;
        /// <summary>
        /// 获取type类型下的所有定义
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public JSONObject Get(string type)
        {
            // Loads lazily on first use when the tree has not been built yet.
            if (_objects == null)
            {
                InitializeRails();
            }
            // Returns null for an unknown kind.
            return _objects.optJSONObject(type);
        }
        /// <summary>
        /// 获取type类型下name的定义,type.name驼峰式为单数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public JSONObject Get(string type, string name)
        {
            // Definitions are stored as the kind's object keyed by definition name, so a missing
            // kind or name yields null before the helper runs.
            JSONObject typeObjs = Get(type);
            JSONObject obj = typeObjs == null ? null : typeObjs.optJSONObject(name);
            IModel helper = GetHelper(type);
            // The helper may supply a definition for a name that is not on disk; the default
            // helper returns obj unchanged.
            obj = helper.ConvetNull(obj, name);

            if (obj != null)
            {
                // "_name" marks a definition as already processed, so optimization and sorting
                // happen once per definition until the next reload.
                if (!obj.has("_name"))
                {
                    obj.put("_name", name);
                    obj = helper.Optimize(obj);
                    SortHelper.Sort(obj);
                    // Only definitions under an existing kind are cached back; one produced by the
                    // helper for a missing kind is returned without being stored.
                    if (typeObjs != null)
                        _objects.getJSONObject(type).put(name, obj);//优化完毕后，放回到_obj中
                }
            }
            return obj;
        }
        /// <summary>
        /// Root folder scanned for model subfolders; the constructor replaces this default.
        /// </summary>
        private string _modelPath = "model";
        /// <summary>
        /// 添加一个定义
        /// </summary>
        /// <param name="type"></param>
        /// <param name="objs"></param>
        private void Add(string type, JSONObject objs)
        {
            // Several files of the same kind merge into one object of definitions for that kind.
            if (_objects.has(type))
            {
                //如果已经存在了类型，则合并到原来的定义中去
                JSONObject existObjs = _objects.optJSONObject(type);
                existObjs.Merge(objs);
            }
            else
            {
                // A null definition for a new kind is ignored.
                if (objs != null)
                    _objects.put(type, objs);
            }
        }
        /// <summary>
        /// 自定义路径
        /// </summary>
        /// <param name="path"></param>
        public void InitializeRails(string path)
        {
            // Replaces the model folder and reloads everything from it.
            _modelPath = path;
            //扫描 文件地址.模型类型
            InitializeRails();
        }
        /// <summary>
        /// Tree of all definitions: kind name to an object of definition name to definition; null
        /// until the first load.
        /// </summary>
        private JSONObject _objects = null;
        private Dictionary<String, IModel> _modelHelpers = new Dictionary<string, IModel>();//模型设置辅助类
        /// <summary>
        /// 默认方式初始化
        /// </summary>
        public void InitializeRails()
        {
            // With no model folder the current tree is left untouched and no event is raised.
            if (_modelPath == null) return;
            _logger.Debug("Initialize Rails... ");
            // A fresh tree discards all earlier definitions, including optimized ones, so each
            // definition is optimized again on its next Get.
            _objects = new JSONObject();

            // Only subfolders of the model folder are scanned; files lying directly in it are not
            // loaded.
            foreach (string subPath in Directory.GetDirectories(_modelPath))
            {
                // Paths containing a ".svn" or "_svn" folder are skipped.
                if (subPath.Contains("\\.svn") || subPath.Contains("\\_svn"))
                {
                }
                else
                {
                    _logger.DebugFormat("Load model from {0} ... ", subPath);
                    LoadRailsFromPath(subPath);
                }
            }
            _logger.Debug("Initialize Rails end. ");
            if (ModelChanged != null) ModelChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Loads every file below path, at any depth, whose name contains ".mdl.".
        /// </summary>
        private void LoadRailsFromPath(string path)
        {
            if (Directory.Exists(path))
            {
                //获取指定的文件名
                foreach (string subFile in Directory.GetFiles(path, "*.mdl.*", SearchOption.AllDirectories))
                {
                    if (subFile.Contains("\\.svn") || subFile.Contains("\\_svn"))
                    {
                    }
                    else
                    {
                        // The last extension names the kind: "user.mdl.table" is loaded under
                        // "table".
                        string modelType = Path.GetExtension(subFile).ToLowerInvariant().TrimStart('.');
                        string txt = File.ReadAllText(subFile, System.Text.Encoding.UTF8);
                        // Each file must hold one JSON object of name-to-definition pairs, which
                        // is merged into that kind.
                        this.Add(modelType, new JSONObject(txt));
                    }
                }
            }
            else
            {
                _logger.DebugFormat("Rails model path of '{0}' not exists. ", path);
            }
        }
        /// <summary>
        /// 将定义保存到merge文件夹中
        /// </summary>
        public void Save()
        {
            // The "merge" folder lies inside the model folder, so its files are loaded again on
            // the next reload, like any other subfolder.
            Save(Path.Combine(_modelPath, "merge"));
        }
        /// <summary>
        /// 将定义保存到指定的目录中
        /// </summary>
        /// <param name="path"></param>
        public void Save(string path)
        {
            // The target folder must already exist; files are written with UTF-8 and overwrite
            // earlier ones.
            String fileName = null;
            IEnumerator importObjsKey = _objects.keys();
            while (importObjsKey.MoveNext())
            {
                string type = importObjsKey.Current.ToString();
                JSONObject mnys = _objects.optJSONObject(type);
                // Every kind except "type" is split into one file per definition, wrapped as
                // {name: definition}, for example "user.mdl.table".
                if (type != "type")
                {
                    IEnumerator mnysKey = mnys.keys();
                    while (mnysKey.MoveNext())
                    {
                        fileName = String.Format("{0}.mdl.{1}", mnysKey.Current.ToString(), type);
                        fileName = Path.Combine(path, fileName);
                        JSONObject newObj = new JSONObject().put(mnysKey.Current.ToString(), mnys.optJSONObject(mnysKey.Current.ToString()));
                        File.WriteAllText(fileName, newObj.ToString(), System.Text.Encoding.UTF8);
                    }
                }
                else
                {
                    // All "type" definitions go into a single file, "types.mdl.type".
                    fileName = String.Format("{0}s.mdl.{1}", type, type);
                    fileName = Path.Combine(path, fileName);
                    File.WriteAllText(fileName, mnys.ToString(), System.Text.Encoding.UTF8);
                }
            }

        }
        #endregion
    }

    /// <summary>
    /// 排序辅助工具
    /// </summary>
    internal static class SortHelper
    {
        /// <summary>
        /// Dispatches on the runtime type; values that are neither objects nor arrays are left
        /// alone.
        /// </summary>
        public static void Sort(object obj)
        {
            if (obj is JSONObject)
            {
                Sort(obj as JSONObject);
            }
            else if (obj is JSONArray)
            {
                Sort(obj as JSONArray);
            }
        }
        /// <summary>
        /// 排序辅助工具
        /// </summary>
        /// <param name="json"></param>
        private static void Sort(JSONObject json)
        {
            // The key index list holds the key order of json; json[i] reads the key at position i,
            // so editing this list reorders the keys in place.
            IList key = json.KeyIndexList;
            for (int i = 0; i < json.Count; i++)
            {
                string k = json[i];
                object val = json.opt(k);
                // Nested values are ordered before their own position is handled.
                Sort(val);

                JSONObject subObj = json.opt(k) as JSONObject;
                if (subObj != null)
                {
                    // A child with "before" naming a sibling key is moved directly in front of it:
                    // keys [a, b, c] with c before "a" become [c, a, b].
                    if (subObj.has("before"))
                    {
                        string before = subObj.optString("before", String.Empty);
                        if (json.has(before))
                        {
                            key.Remove(k);
                            key.Insert(key.IndexOf(before), k);
                        }
                    }
                    else if (subObj.has("after"))
                    {
                        string after = subObj.optString("after", String.Empty);
                        if (json.has(after))
                        {
                            key.Remove(k);
                            key.Insert(key.IndexOf(after) + 1, k);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// In arrays "before" and "after" are numeric positions rather than key names.
        /// </summary>
        private static void Sort(JSONArray array)
        {
            for (int i = 0; i < array.Count; i++)
            {
                Sort(array[i]);
                JSONObject subObj = array[i] as JSONObject;
                if (subObj != null)
                {
                    if (subObj.has("before"))
                    {
                        // An item with "before": 0 is taken out and reinserted at index 0.
                        int before = subObj.optInt("before", -1);
                        if (before > -1)
                        {
                            array.getArrayList().Remove(subObj);
                            array.getArrayList().Insert(before, subObj);
                        }
                    }
                    else
                    {
                        // Without a usable "after" the default -1 leaves the item where it is.
                        int after = subObj.optInt("after", -1);
                        if (after > -1)
                        {
                            array.getArrayList().Remove(subObj);
                            // An item with "after": 0 is reinserted at index 1.
                            array.getArrayList().Insert(after + 1, subObj);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same key reordering as Sort, but it recurses only into object values and leaves arrays
        /// unsorted.
        /// </summary>
        public static void SortLite(JSONObject json)
        {
            IList key = json.KeyIndexList;
            for (int i = 0; i < json.Count; i++)
            {
                string k = json[i];
                JSONObject subObj = json.opt(k) as JSONObject;
                if (subObj != null)
                {
                    SortLite(subObj);
                    if (subObj.has("before"))
                    {
                        string before = subObj.optString("before", String.Empty);
                        if (json.has(before))
                        {
                            key.Remove(k);
                            key.Insert(key.IndexOf(before), k);
                        }
                    }
                    else if (subObj.has("after"))
                    {
                        string after = subObj.optString("after", String.Empty);
                        if (json.has(after))
                        {
                            key.Remove(k);
                            key.Insert(key.IndexOf(after) + 1, k);
                        }
                    }
                }
            }
        }
    }
}
