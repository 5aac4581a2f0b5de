/*
 * Declares model lookup, either all models of one type or one model by type and name, plus
 * InitializeRails.
 */
using Nii.JSON;

namespace Framework
{
    /// <summary>
    /// 模型服务：按类型（table、dataset、view ...）与名称取得优化后的模型定义。
    /// </summary>
    public interface IRailsService
    {
        JSONObject Get(string type);
        JSONObject Get(string type, string name);
        void InitializeRails();
    }
}
