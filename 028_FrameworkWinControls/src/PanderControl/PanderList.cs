/*
 * Stacks Pander controls vertically in a scrolling panel painted with a gradient, and keeps their
 * positions in step as Panders are added, removed, expanded or collapsed. Each added Pander goes
 * below the lowest listed one and is stored in controlList, a SortedList ordered by Top. Removal
 * slides later Panders up into their predecessors' slots. Expand and collapse events, and the
 * public ControlExpanding and ControlCollapsing calls, shift every Pander below the changing one
 * by the same amount.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Design;
using System.Collections;

namespace Framework.WinControls.PanderControl
{
	/// <summary>
	/// Summary description for PanderList.
	/// </summary>
	///
	[ Serializable ]
	public class PanderList : System.Windows.Forms.Panel
	{
		private System.ComponentModel.Container components = null;
		private Color bgColorLight = Color.FromArgb( 123, 162, 239 );
		private Color bgColorDark = Color.FromArgb( 99, 117, 222 );
		/// <summary>
		/// Key and value are the same Pander. Because the comparer looks only at Top, two Panders
		/// with equal Top count as one key, and Add throws if a second one arrives.
		/// </summary>
		private SortedList controlList = new SortedList( new PanderComparer() );

		public PanderList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			// ResizeRedraw is off, so repainting after a resize comes from the SizeChanged handler
			// instead.
			SetStyle(ControlStyles.ResizeRedraw, false);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.BackColor = this.bgColorDark;
		}

		public SortedList Panders
		{
			get{ return controlList; }
			set{ controlList = value; }
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScroll = true;
			this.Name = "PanderList";
			this.SizeChanged += new System.EventHandler(this.PanderList_SizeChanged);
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		[ Description( "Dark color used in gradient for background." ), Category( "Appearance" ) ]
		public Color BackColorDark
		{
			get
			{
				return bgColorDark;
			}
			set
			{
				bgColorDark = value;

				Invalidate();
			}
		}

		[ Description( "Light color used in gradient for background." ), Category( "Appearance" ) ]
		public Color BackColorLight
		{
			get
			{
				return bgColorLight;
			}
			set
			{
				bgColorLight = value;

				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			Rectangle r = new Rectangle( 0, 0, this.Width, this.Height );

			// Vertical mode fades from BackColorLight at the top to BackColorDark at the bottom,
			// over the control's full Width and Height.
			LinearGradientBrush brush = new LinearGradientBrush( r, this.bgColorLight, this.bgColorDark, LinearGradientMode.Vertical );

			e.Graphics.FillRectangle( brush, r );
		}

		private void PanderList_SizeChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}

		private const int initialVerticalSpacing	= 10;
		private const int horizontalSpacing			= 8;
		private const int verticalSpacing			= 14;

		/// <summary>
		/// Returns the largest bottom edge among listed Panders plus verticalSpacing, or
		/// initialVerticalSpacing when none extends past 10. For bottoms of 60 and 120 it gives 120
		/// + 14 = 134.
		/// </summary>
		private int GetNextTopPosition()
		{
			// Return Value.
			int position = initialVerticalSpacing;

			int port = 0;

			Control tempControl;
			IDictionaryEnumerator enumerator = controlList.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				tempControl = ( Control )enumerator.Value;

				port = tempControl.Top + tempControl.Height;

				if( port > position )
					position = port;
			}

			if( position != initialVerticalSpacing )
				position += verticalSpacing;

			return position;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);

			// The exact-type check means subclasses of Pander are not laid out or tracked.
			if( e.Control.GetType() == typeof( Pander ) )
			{
				// A Pander no wider than the panel is stretched to leave 8 pixels on each side,
				// placed at the next free Top and anchored so it resizes with the panel. A wider
				// one keeps its position unless its Top collides with a listed Pander.
				if( e.Control.Width <= this.Width )
				{
					e.Control.Left	= horizontalSpacing;
					e.Control.Width	= this.Width - ( horizontalSpacing * 2 );
					e.Control.Top	= GetNextTopPosition();
					e.Control.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				}
				else if( controlList.ContainsKey( e.Control ) )
					e.Control.Top	= GetNextTopPosition();

				Pander x = ( Pander )e.Control;

				x.PanderCollapsed += new EventHandler( ControlCollapsed );
				x.PanderExpanded +=new EventHandler( ControlExpanded );

				// Added only after positioning, so the sort key is the final Top.
				controlList.Add( e.Control, e.Control );
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved (e);

			Control tempControl;
			int last	= e.Control.Top;
			int food	= 0;

			if( e.Control.GetType() == typeof( Pander ) )
			{
				controlList.Remove( e.Control );

				IDictionaryEnumerator enumerator = controlList.GetEnumerator();
				while( enumerator.MoveNext() )
				{
					tempControl = ( Control )enumerator.Value;

					// In sorted order, each Pander below the removed one takes the Top its
					// predecessor had, and its own old Top becomes the slot for the next one. With
					// Tops 10, 80 and 150, removing the one at 80 moves the one at 150 to 80, and
					// the one at 10 stays put.
					if( tempControl.Top > last )
					{
						food	= last;
						last	= tempControl.Top;
						tempControl.Top = food;
					}
				}

				Pander x = ( Pander )e.Control;

				x.PanderCollapsed -= new EventHandler( ControlCollapsed );
				x.PanderExpanded -=new EventHandler( ControlExpanded );
			}
		}

		/// <summary>
		/// Shifts every Pander below the sender by the body height, ExpandedHeight minus
		/// CaptionHeight. ControlCollapsed subtracts the same amount.
		/// </summary>
		private void ControlExpanded(object sender, EventArgs e)
		{
			Control tempControl;
			IDictionaryEnumerator enumerator = controlList.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				tempControl = ( Control )enumerator.Value;

				if( tempControl.Top > ((Pander)sender).Top )
				{
					tempControl.Top += ((Pander)sender).ExpandedHeight - ( ( Pander )sender ).CaptionHeight;
				}
			}
		}

		private void ControlCollapsed(object sender, EventArgs e)
		{
			Control tempControl;
			IDictionaryEnumerator enumerator = controlList.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				tempControl = ( Control )enumerator.Value;

				if( tempControl.Top > ((Pander)sender).Top )
				{
					tempControl.Top -= ((Pander)sender).ExpandedHeight - ( ( Pander )sender ).CaptionHeight;
				}
			}
		}

		/// <summary>
		/// Unlike the event handlers, this takes any delta, which allows partial shifts.
		/// ControlCollapsing is its inverse.
		/// </summary>
		public void ControlExpanding( Pander x, int delta )
		{
			Control tempControl;
			IDictionaryEnumerator enumerator = controlList.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				tempControl = ( Control )enumerator.Value;

				if( tempControl.Top > x.Top )
				{
					tempControl.Top += delta;
				}
			}
		}

		public void ControlCollapsing( Pander x, int delta )
		{
			Control tempControl;
			IDictionaryEnumerator enumerator = controlList.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				tempControl = ( Control )enumerator.Value;

				if( tempControl.Top > x.Top )
				{
					tempControl.Top -= delta;
				}
			}
		}
	}

	[ Serializable ]
	class PanderComparer : System.Collections.IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			if( ((Pander)x).Top < ((Pander)y).Top )
				return -1;
			else
				if( ((Pander)x).Top > ((Pander)y).Top )
					return 1;
			else
				return 0;
		}

		#endregion
	}
}
