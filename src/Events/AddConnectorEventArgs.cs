using System;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// Event data naming the two nodes that a new connector would join.
	/// </summary>
	public class AddConnectorEventArgs : EventArgs
	{
		private Node from, to;

		/// <summary>
		/// イベントハンドラのコン
		/// </summary>
		public AddConnectorEventArgs( Node from_, Node to_)
		{
			from = from_;
			to = to_;
		}

		/// <summary>始点の Node を取得します。</summary>
		public Node From
		{ get{ return from; }}

		/// <summary>終点の Node を取得します。</summary>
		public Node To
		{ get{ return to; }  }
	}
}
