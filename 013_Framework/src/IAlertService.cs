namespace Framework
{
    /// <summary>
    /// 预警服务：定时检查 alert 表的条件并发送消息。
    /// </summary>
    public interface IAlertService
    {
        void Initialize();
        void Start();
        void Stop();
    }
}
