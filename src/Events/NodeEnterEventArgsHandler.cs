using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;
namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// NodeEnterEventArgsHandler
	/// </summary>
	public delegate void NodeEnterEventArgsHandler(object sender, NodeEnterEventArgs e);
}
