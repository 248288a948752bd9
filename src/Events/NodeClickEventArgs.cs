using System;
using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// マウスがノードをクリックした時の引数
	/// </summary>
	public class NodeClickEventArgs : System.EventArgs
	{
		/// <summary>
		/// Event data for a click on a node, holding the node and the mouse arguments exactly as
		/// the raiser passed them.
		/// </summary>
		private Node node;
		private MouseEventArgs e;

		/// <summary>
		/// クリックしたノードを返す
		/// </summary>
		/// <returns>クリックしたノードを返す</returns>
		public Node Node{ get { return node; } }

		/// <summary>
		/// クリック状態を返す
		/// </summary>
		/// <returns>クリック状態</returns>
		public MouseEventArgs MouseEvent{ get{ return e; } }


		/// <summary>
		/// コンストラク
		/// </summary>
		/// <param name="node_">クリックしたノード</param>
		/// <param name="e_">クリク状態オブジェ</param>
		public NodeClickEventArgs(Node node_, MouseEventArgs e_)
		{
			node = node_;
			e = e_;
		}


	}
}
