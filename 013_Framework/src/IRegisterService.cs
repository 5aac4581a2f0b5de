namespace Framework
{
    /// <summary>
    /// 系统注册表：按节点路径与项名读取设置，如 ("/System/Services/RailsService", "Path")。
    /// </summary>
    public interface IRegisterService
    {
        /// <summary>没有该项时返回 null。</summary>
        string GetNodeSubItemValue(string nodePath, string itemName);
    }
}
