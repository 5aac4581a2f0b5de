/*
 * Derives a definition's sysType from its dbType with ConvertDbTypeToSysType, writing it into the
 * object before the base Optimize runs.
 */
using Nii;
using Nii.JSON;

namespace Framework.Service
{
    internal class TypeModel : DefaultModel
    {
        public TypeModel(IRailsService railsService)
            : base(railsService)
        {
        }

        public override Nii.JSON.JSONObject Optimize(Nii.JSON.JSONObject obj)
        {
            // 转换数据类型
            var sysType = ConvertDbTypeToSysType(obj.getString("dbType"));
            obj.put("sysType", sysType);
            return base.Optimize(obj);
        }
    }
}
