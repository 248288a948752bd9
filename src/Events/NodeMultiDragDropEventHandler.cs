using System;
using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// EventHandler of NodeMultiDragDrop.
	/// </summary>
	public delegate void NodeMultiDragDropEventHandler(object sender, NodeMultiDragDropEventArgs e);
}
