namespace Framework
{
    /// <summary>
    /// 操作员日志服务（logger 表）。
    /// </summary>
    public interface IOperateLoggerService
    {
        void Writer(int uid, string unumber, string uname, string operation);
    }
}
