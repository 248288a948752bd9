/*
 * Adds the list of dragged nodes to the node drag-and-drop data.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Events
{
	public class NodeMultiDragDropEventArgs : NodeDragDropEventArgs
	{
		private ArrayList dragList = new ArrayList();
		/// <summary>
		/// NodeMultiDragDropEventArgs クラスのコンストラクタです。
		/// </summary>
		public NodeMultiDragDropEventArgs(Node fromNode_,Node toNode_, ArrayList dragList_, MouseEventArgs e_)
			: base(fromNode_,toNode_, e_)
		{
			// Every element must be a Node or ArgumentException is thrown. The caller's list
			// itself is kept, so later changes to it show through DragList.
			foreach( object node in dragList_)
			{
				if( !(node is Node))
					throw new ArgumentException( "Node以外のオブジェクトがArrayListに入っています。");
			}

			dragList = dragList_;
		}

		public ArrayList DragList
		{
			get{ return dragList; }
		}
	}
}
