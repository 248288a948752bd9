using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;
using ElriBex.ChartControl.Connectors;
namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// AddConnectorEventHandler
	/// </summary>
	public delegate void AddConnectorEventHandler(object sender, AddConnectorEventArgs e);
}
