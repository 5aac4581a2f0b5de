/*
 * Moves a form so the point grabbed at (hitX, hitY) stays under the screen position passed to
 * Action.
 */
using System;
using System.Windows.Forms;
using System.Drawing;	

namespace Framework.WinControls.Actions
{
	class MouseDrag: MouseAction 
	{
		private int x,y;
		public MouseDrag(int hitX, int hitY)
		{
			x = hitX;
			y = hitY;
		}

		public override void Action(int screenX, int screenY, Form form)
		{
			form.Location = new Point(screenX-x,screenY-y);
		}
	}
}
