using System;
using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;
namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// EventHandler of NodeClick.
	/// </summary>
	public delegate void NodeClickEventArgsHandler(object sender, NodeClickEventArgs e);
}
