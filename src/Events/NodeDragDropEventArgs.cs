using System;
using System.Windows.Forms;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// NodeDragDropEventのイベントArgs。
	/// </summary>
	public class NodeDragDropEventArgs : System.EventArgs
	{
		/// <summary>
		/// Note that the constructor takes the source node first and then the drop target, while
		/// the fields are assigned in the opposite order. Both are kept as given, so either can be
		/// null.
		/// </summary>
		private ElriBex.ChartControl.Nodes.Node toNode,fromNode;
		private MouseEventArgs e;

		/// <summary>
		/// 出発したノードを取得
		/// </summary>
		/// <returns>出発したボード</returns>
		public Node FromNode { get { return fromNode; } }

		/// <summary>
		/// NodeDragDropEventArgs クラスのコンストラクタです。
		/// </summary>
		/// <param name="fromNode_">出発したノード</param>
		/// <param name="node_">ドラッグ終点ノード</param>
		/// <param name="e_">クリック状態オブジェ</param>
		public NodeDragDropEventArgs(Node fromNode_, Node node_ , MouseEventArgs e_)
		{
			toNode = node_;
			fromNode=fromNode_;
			e = e_;
		}
	
		/// <summary>
		/// ドラッグ終点ノード
		/// </summary>
		/// <returns>ドラッグ終点ノード</returns>
		public Node ToNode{ get{ return toNode; } }
	
		/// <summary>
		/// クリック状態
		/// </summary>
		/// <returns>クリック状態オブジェ</returns>
		public MouseEventArgs MouseEvent{ get{ return e; } }
	}
}
