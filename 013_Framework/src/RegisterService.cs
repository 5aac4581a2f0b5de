/*
 * Looks settings up in a flat dictionary given at construction: the node path with trailing
 * slashes trimmed, plus "/" and the item name, forms the key. For example, "a/b/" and "c" give
 * "a/b/c", and a missing key gives null.
 */
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// 注册表的设置放在 Ioc.config 本组件的 nodes 参数里，键为 "节点路径/项名"。
    /// </summary>
    public class RegisterService : IRegisterService
    {
        private readonly IDictionary<string, string> nodes;

        public RegisterService(IDictionary<string, string> nodes)
        {
            this.nodes = nodes;
        }

        public string GetNodeSubItemValue(string nodePath, string itemName)
        {
            string value;
            return nodes.TryGetValue(nodePath.TrimEnd('/') + "/" + itemName, out value) ? value : null;
        }
    }
}
