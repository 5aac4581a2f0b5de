/*
 * Resizes a form while dragging: constructors capture the start cursor point and form size, and
 * Action adds the cursor's travel to that stored size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Framework.WinControls.Actions
{
		class MouseSize : MouseAction
		{
			protected int x;
			protected int y;
			protected Size size;
			public MouseSize(int hitX, int hitY, Size size)
			{
				x = hitX;
				y = hitY;
				this.size = size;
			}

			override public void Action(int screenX, int screenY,Form form)
			{
				// Starting at (100,50) with width 300, a cursor at x=120 gives width 320.
				form.Width = size.Width + (screenX-x);
				form.Height = size.Height +(screenY-y);
				form.Invalidate();
			}
		}
        class MouseRight : MouseSize
		{
			public MouseRight(int hitX, int hitY,Size size) : base(hitX,hitY,size)
			{}

			public override void  Action(int screenX, int screenY, Form form)
			{
				form.Width = size.Width + (screenX-x);
				form.Invalidate();
			}
		}
}
