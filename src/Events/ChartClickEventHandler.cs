using System.Windows.Forms;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// ChartClickEventHandler
	/// </summary>
	public delegate void ChartClickEventHandler(object sender, ChartClickEventArgs e);
}
