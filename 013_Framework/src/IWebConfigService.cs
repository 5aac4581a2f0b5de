namespace Framework
{
    /// <summary>
    /// Web 配置（db/config.yap 中的 JSON 文本）。
    /// </summary>
    public interface IWebConfigService
    {
        string Get();
        void Set(string config);
    }
}
