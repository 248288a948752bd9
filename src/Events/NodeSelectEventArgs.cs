/*
 * Passes the selected node and the mouse event data to handlers. Both are set once by the
 * constructor and only read afterwards.
 */
using System;
using System.Windows.Forms;

using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// マウスはノードを選択する時のイベントの引数
	/// </summary>
	public class NodeSelectEventArgs : System.EventArgs
	{
		private Node node;
		private MouseEventArgs e;

		/// <summary>
		/// 選択したノードを返す
		/// </summary>
		/// <returns>選択したノード</returns>
		public Node Node{ get { return node; } }

		/// <summary>
		/// クリック状態を返す
		/// </summary>
		/// <returns>クリック状態</returns>
		public MouseEventArgs MouseEvent{ get{ return e; } }

		public NodeSelectEventArgs(Node node_, MouseEventArgs e_)
		{
			node = node_;
			e = e_;
		}
	}
}
