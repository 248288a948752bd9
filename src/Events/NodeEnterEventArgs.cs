/*
 * Passes the node the mouse entered, with the mouse event data, to handlers. The constructor sets
 * both once, and the properties only read them afterwards.
 */
using System;
using System.Windows.Forms;

using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// マウスがノードに入る時の引数
	/// </summary>
	public class NodeEnterEventArgs : System.EventArgs
	{
		private ElriBex.ChartControl.Nodes.Node node;
		private MouseEventArgs e;

		/// <summary>
		/// 入ったノードを返す
		/// </summary>
		/// <returns>入ったノード</returns>
		public Node Node{ get { return node; } }

		/// <summary>
		/// クリック状態を返す
		/// </summary>
		/// <returns>クリック状態</returns>
		public MouseEventArgs MouseEvent{ get{ return e; } }

		public NodeEnterEventArgs(Node node_, MouseEventArgs e_)
		{
			node = node_;
			e = e_;
		}

	}
}
