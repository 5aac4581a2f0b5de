/*
 * A ListView subclass with only an empty constructor and no members of its own, so it adds no
 * behaviour to the base ListView.
 */
using Framework.ClientComponents;
using Framework.Base;
using Framework.Filter;
using Framework.Kernel;
using Framework.ActiveRecord;
using Framework.Script;
using Framework.Rails.Gui.Controls;
using Framework.Picklist;

namespace Framework.Rails.Gui
{
	/// <summary>
	/// Description of BomSLevelWhereUseCheckList.
	/// </summary>
	public class BomSLevelWhereUseCheckList:ListView
	{
        #region 构造函数
        public BomSLevelWhereUseCheckList()
		{
		}
        #endregion
    }
}
