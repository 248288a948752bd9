using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;
namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// NodeMoveEventArgsHandler
	/// </summary>
	public delegate void NodeMoveEventArgsHandler(object sender, NodeMoveEventArgs e);
}
