using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;
namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// NodeLeaveEventArgsHandler
	/// </summary>
	public delegate void NodeLeaveEventArgsHandler(object sender, NodeLeaveEventArgs e);
}
