/*
 * Base for mouse-drag operations applied to a form at screen coordinates.
 */
using System;
using System.Windows.Forms;

namespace Framework.WinControls.Actions
{
    internal abstract class MouseAction
	{
		abstract public void Action(int screenX,int ScreenY,Form form);
	} 
}
