/*
 * Delegate types for callbacks: a plain change notice, a shape to show, and a tool.
 */
using Ixmetor.Hk.Print.ToolBox;
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print 
{
	#region Event delegates
	public delegate void ItemChange();
	public delegate void ShowProperityInfo(Ixmetor.Hk.Print.ShapeItem.BaseShape item);
	public delegate void ActiveToolChange(ToolBase tool);
	#endregion
}
