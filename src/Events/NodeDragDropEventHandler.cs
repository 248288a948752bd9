using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// NodeDragDropEventHandler
	/// </summary>
	public delegate void NodeDragDropEventHandler(object sender, NodeDragDropEventArgs e);
}
