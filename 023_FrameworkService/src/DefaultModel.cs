/*
 * Base model helper that the rails service calls to finish loaded definitions. ConvetNull is the
 * hook where a subclass may supply a definition for a missing name, and Optimize folds in the
 * definition named by the "inherit" key, fetched through the service from this helper's own kind.
 * That kind is derived from the class name, so each subclass serves the kind matching its name. It
 * also maps database type names to system type names through the "convert" kind and builds cross
 * table names.
 */
using System;
using Nii.JSON;

namespace Framework.Service
{
    /// <summary>
    /// 通常使用的模型解释器，作为默认的处理器使用
    /// </summary>
    public class DefaultModel:IModel
    {
        /// <summary>
        /// 去除前后的空白符合[]符号
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        protected string Trim(string val)
        {
            // Only the listed characters are stripped from both ends, so "[name] " becomes "name"
            // but inner brackets or spaces stay.
            return val.Trim(COLUMN_TRIM);
        }
        /// <summary>
        /// 需要去除的前后的关键字符
        /// </summary>
        private Char[] COLUMN_TRIM = new char[]{ '[', ']' ,' '};
        private IRailsService railsService=null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="railsService"></param>
        public DefaultModel(IRailsService railsService)
        {
            this.railsService = railsService;
        }
        #region IModel Members
        /// <summary>
        /// RailsService属性
        /// </summary>
        public IRailsService RailsService
        {
            get
            {
                return railsService;
            }
            set
            {
                railsService = value;
            }
        }
        /// <summary>
        /// 补充空定义的内容，子类应当重写
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual JSONObject ConvetNull(JSONObject obj, String name)
        {
            return obj;
        }
        /// <summary>
        /// 优化Model，通常是根据type继承
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual JSONObject Optimize(JSONObject obj)
        {
            if (obj != null)
            {
                String inherit = obj.optString("inherit", String.Empty);
                if (!String.IsNullOrEmpty(inherit))
                {
                    // Get optimizes and caches the parent before returning it, so a chain of
                    // inherits is resolved from the root down.
                    JSONObject objOption = RailsService.Get(ModelName, inherit);//获取type
                    if (objOption != null)
                        obj = objOption.MergeTo(obj);
                }
                // The key is cleared even when no parent definition was found.
                obj.put("inherit", null);
            }
            return obj;
        }
        #endregion
        /// <summary>
        /// Model的名称
        /// </summary>
        protected String ModelName
        {
            get
            {
                // For example TableModel yields "table"; every occurrence of "Model" in the type
                // name is removed before lowering.
                return this.GetType().Name.Replace("Model", "").ToLower();
            }
        }
        /// <summary>
        /// 将数据库中的类名转化为系统类名
        /// </summary>
        /// <param name="dbType"></param>
        /// <returns></returns>
        protected String ConvertDbTypeToSysType(String dbType)
        {
            JSONObject rs = RailsService.Get("convert");
            // The "convert" kind maps each system type name, read by position through rs[i], to an
            // array of database type names; the first key whose array contains dbType is returned.
            for (int i = 0; i < rs.Count; i++)
            {
                JSONArray arr = rs.optJSONArray(rs[i]);
                for (int j = 0; j < arr.Count; j++)
                {
                    if (arr.optString(j) == dbType)
                        return rs[i];
                }
            }
            // A dbType listed under no key falls back to string.
            return "System.String";
        }
        /// <summary>
        /// 制作中间表的名字
        /// </summary>
        /// <param name="name1"></param>
        /// <param name="name2"></param>
        /// <returns></returns>
        public static String MakeCrossTableName(string name1,string name2)
        {
            // Ordering the names makes the result independent of argument order: ("user", "role")
            // and ("role", "user") both give "role_user".
            if (name1.CompareTo(name2) < 0)
            {
                return String.Format("{0}_{1}", name1, name2);
            }
            else
            {
                return String.Format("{0}_{1}", name2, name1);
            }
        }
    }
}
