/*
 * Passes a resized node and its size before and after the resize to handlers. Size is a value
 * type, so both sizes keep the values they had when the event was created, even if the node
 * changes later.
 */
using System;
using System.Drawing;

using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	public class NodeResizeEventArgs : EventArgs
	{
		private Size beforeSize, afterSize;
		private Node node;

		/// <summary>リサイズする前の大きさを取得します</summary>
		/// <returns>リサイズする前の大きさ</returns>
		public Size BeforeSize { get { return beforeSize; } }

		/// <summary>リサイズした後の大きさを取得します</summary>
		/// <returns>リサイズした後の大きさ</returns>
		public Size AfterSize { get { return afterSize; } }

		/// <summary>リサイズして終わったノードを返す</summary>
		/// <returns>リサイズして終わったノード</returns>
		public Node ResizeNode { get { return node; } }

		/// <summary>
		/// NodeResizeEventHandler のコンストラクタです。
		/// </summary>
		public NodeResizeEventArgs( Node node_, Size beforeSize_, Size afterSize_)
		{
			node = node_;
			beforeSize = beforeSize_;
			afterSize = afterSize_;
		}
	}
}
