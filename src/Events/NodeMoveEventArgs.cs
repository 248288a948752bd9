using System;
using System.Windows.Forms;

using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// 各ノードのドラッグによる動くとき引数
	/// </summary>
	public class NodeMoveEventArgs : System.EventArgs
	{
		/// <summary>
		/// Holds the node once the move has finished, together with the mouse event that ended the
		/// drag.
		/// </summary>
		private Node node;
		private MouseEventArgs e;

		/// <summary>
		/// 動し終わったノードを返す
		/// </summary>
		/// <returns>動し終わったノード</returns>
		public Node Node{ get { return node; } }

		/// <summary>
		/// クリック状態を返す
		/// </summary>
		/// <returns>クリック状態を返す</returns>
		public MouseEventArgs MouseEvent{ get{ return e; } }
		
		/// <summary>
		/// NodeMoveEventArgs クラスのコンストラクタです。
		/// </summary>
		/// <param name="node_">動し終わったノード</param>
		/// <param name="e_">クリック状態オブジェ</param>
		public NodeMoveEventArgs(Node node_, MouseEventArgs e_)
		{
			node = node_;
			e = e_;
		}
	}
}
