using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;
using ElriBex.ChartControl.Connectors;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// ConnectorClickEventHandler
	/// </summary>
	public delegate void ConnectorClickEventHandler(object sender, ConnectorClickEventArgs e);
}
