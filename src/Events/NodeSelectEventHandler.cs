using System;
using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// EventHandler of Select on oneNode.
	/// </summary>
	public delegate void NodeSelectEventHandler(object sender, NodeSelectEventArgs e);
}
