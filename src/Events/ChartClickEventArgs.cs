using System;
using System.Windows.Forms;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// それ舞えて使用されない
	/// </summary>
	public class ChartClickEventArgs : System.EventArgs
	{
		/// <summary>
		/// それ舞えて使用されない
		/// </summary>
		private MouseEventArgs e;

		/// <summary>
		/// それ舞えて使用されない
		/// </summary>
		public MouseEventArgs MouseEvent
		{
			get
			{
				return e;
			}
		}

		/// <summary>
		/// それ舞えて使用されない
		/// </summary>
		public ChartClickEventArgs(MouseEventArgs e_)
		{
			// Holds the mouse event for a click on the chart, passed through unchanged.
			e = e_;
		}
	}
}
