/*
 * Passes the node the mouse left, with the mouse event data, to handlers. The constructor takes
 * the mouse data first and the node second, the reverse order of the other node event argument
 * types.
 */
using System;
using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	public class NodeLeaveEventArgs : EventArgs
	{
		private ElriBex.ChartControl.Nodes.Node node;
		private MouseEventArgs e;

		/// <summary>
		/// クリック状態
		/// </summary>
		/// <returns>クリック状態</returns>
		public MouseEventArgs MouseEvent{ get { return e; } }

		/// <summary>
		/// 離れたノードを返す
		/// </summary>
		/// <returns>離れたノード</returns>
		public Node LeaveNode{ get { return node; } }


		public NodeLeaveEventArgs(MouseEventArgs e_, Node node_)
		{
			e = e_;
			node = node_;
		}
	}
}
