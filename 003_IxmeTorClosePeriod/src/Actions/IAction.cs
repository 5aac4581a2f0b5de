namespace IxmeTor.ClosePeriod.Actions
{
	/// <summary>
	/// Summary description for IAction.
	/// </summary>
    /// <summary>
    /// 动作类接口
    /// <summary>
    public interface IAction
	{		
        #region 提供属性

        /// <summary>
        /// 动作的描述
        /// </summary>
        string Title
        {
            get;
            // Only the title can be set by callers; Id and NextId are read-only.
            set;
        }

        /// <summary>
        /// 动作的Id
        /// </summary>
        string Id
        {
            get;
        }

        /// <summary>
        /// 下一个动作的Id
        /// </summary>
        string NextId
        {
            // Naming the following action's Id lets actions be chained by Id.
            get;
        }

        #endregion

        #region 公开方法

        /// <summary>
        /// 执行动作
        /// </summary>
        /// <param name="properties">公共参数集合</param>
        void Do(Framework.Kernel.Properties properties);

        /// <summary>
        /// 撤消动作
        /// </summary>
        /// <param name="properties">公共参数集合</param>
        void Undo(Framework.Kernel.Properties properties);
		#endregion

	}
}
