using System;
using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// EventHandler of NodeResize.
	/// </summary>
	public delegate void NodeResizeEventHandler(object sender, NodeResizeEventArgs e);
}
