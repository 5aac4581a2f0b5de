namespace Framework.CommonLibrary
{
    /// <summary>
    /// 源单类型，值为 ICTransactionType 表的 id。
    /// </summary>
    public enum ISourceBillType
    {
        /// <summary>生产制令单</summary>
        SCZL = 85,
        /// <summary>其他出库通知单</summary>
        QTCK = 1007
    }
}
