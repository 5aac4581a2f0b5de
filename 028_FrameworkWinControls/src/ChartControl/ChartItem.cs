/*
 * Holds one chart entry's label, value and colour, along with the layout values and hover/expanded
 * flags that other code stores and reads back. Setting Color also derives HighlightColor. The
 * remaining properties are plain stores with no checks.
 */
namespace Framework.WinControls.ChartControl
{
	public class ChartItem
	{
		#region Data memmeber
		private string m_Label;
		private int m_Value;
		private System.Drawing.Color m_Color;
		private System.Drawing.Color m_HighlightColor;
		System.Drawing.Point m_ExpandOffset;
		System.Drawing.Point centerPoint;

		private float m_StartPos;
		private float m_SweepSize;
		private bool m_IsOver = false;

		private bool m_IsExpanded = false;

		#endregion
		public ChartItem()
		{
		}

		/// <summary>
		/// Writes m_Color directly instead of going through the Color setter, so HighlightColor is
		/// left unset until Color is assigned later.
		/// </summary>
		public ChartItem(string lable, int val, System.Drawing.Color color)
		{
			m_Label = lable;
			m_Value = val;
			m_Color = color;
		}
		#region Properties
		public string Label
		{
			get
			{
				return m_Label;
			}
			set
			{
				m_Label = value;
			}
		}

		public int Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
			}
		}
		public System.Drawing.Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
				// Each channel is scaled by 1.5 and capped at 255, and alpha is forced to opaque.
				// For example, R=200 gives 300, capped to 255, and G=100 gives 150.
				HighlightColor = System.Drawing.Color.FromArgb( 255,
					System.Math.Min(255, (int)(value.R * 1.5F)),
					System.Math.Min(255, (int)(value.G * 1.5F)),
					System.Math.Min(255, (int)(value.B * 1.5F)));
			}
		}

		/// <summary>
		/// Can be set on its own, but any later assignment to Color replaces it.
		/// </summary>
		public System.Drawing.Color HighlightColor
		{
			get
			{
				return m_HighlightColor;
			}
			set
			{
				m_HighlightColor = value;
			}
		}

		public float StartPos
		{
			get
			{
				return m_StartPos;
			}
			set
			{
				m_StartPos = value;
			}
		}

		public float SweepSize
		{
			get
			{
				return m_SweepSize;
			}
			set
			{
				m_SweepSize = value;
			}
		}

		public System.Drawing.Point ExpandOffset
		{
			get
			{
				return m_ExpandOffset;       
			}
			set
			{
				m_ExpandOffset = value;
			}
		}
		public System.Drawing.Point CenterPoint
		{
			get
			{
				return centerPoint;
			}

			set
			{
				centerPoint = value;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return m_IsExpanded;
			}
			set
			{
				m_IsExpanded = value;
			}
		}

		public bool IsOver
		{
			get
			{
				return m_IsOver;
			}

			set
			{
				m_IsOver = value;
			}
		}
		#endregion
	}
}
