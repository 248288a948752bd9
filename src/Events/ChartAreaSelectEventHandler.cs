using System.Windows.Forms;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// ChartAreaSelectEventHandler
	/// </summary>
	public delegate void ChartAreaSelectEventHandler(object sender, ChartAreaSelectEventArgs e);
}
