/*
 * Keeps a list of chart nodes that also indexes its members by ID, and runs hit-testing,
 * selection, dragging and drawing across each node and, through each node's Child list, its
 * descendants. Each Node holds its children in its own NodeList, so a lookup tries this list's
 * hash first and then recurses down those nested lists. Dragging takes three steps:
 * BeginDraggingSelectedNode records selected nodes in DragNode, DraggingList moves them on each
 * pointer move, and EndDragList stops them. AllClearSelectNode empties DragNode again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ElriBex.ChartControl.Nodes
{
	/// <summary>
	/// 描画されるNodeのリストです。
	/// </summary>
	public class NodeList:ArrayList
	{
		/// <summary>
		/// ドラッグしたNodeのリストを返します。
		/// </summary>
		public ArrayList DragNode;

		
		/// <summary>
		/// Maps ID to node for items put in through Add, so only this list's direct members are
		/// indexed. A duplicate ID overwrites the earlier entry, while both nodes stay in the list.
		/// </summary>
		Hashtable nodeHash;

		/// <summary>
		/// NodeListクラスの初期状態のインスタンスを初期化します。
		/// </summary>
		public NodeList()
		{
			DragNode = new ArrayList();
			nodeHash = new Hashtable();
		}

		/// <summary>
		/// リスト末尾にオブジェクトを追加します。
		/// </summary>
		/// <param name="obj">追加するオブジェクト</param>
		/// <returns>ObjectがArrayListに追加されたインデックス</returns>
		public override int Add(object obj)
		{
			// Anything that is not a Node, null included, is refused, so every element can later
			// be cast to Node.
			if( obj is Node == false ) throw new System.NotSupportedException("Nodeクラス以外のオブジェクトを追加しようとしました。");

			Node node = (Node)obj;

			nodeHash[node.ID] = node;
			return base.Add(obj);
		}

		/// <summary>
		/// オブジェクトをリストの末尾に追加します。 
		/// </summary>
		/// <param name="c">追加する要素を格納する ICollection。要素をこれ以上持たなくてもかまいません</param>
		public override void AddRange(System.Collections.ICollection c)
		{
			// Goes through Add for each item, so each one is type-checked and indexed. A bad item
			// throws after the earlier items were already added.
			foreach(object tmp in c)
			{
				Add(tmp);
			}
		}

		/// <summary>
		/// 指定したインデックス位置の要素を ArrayList から削除します。 
		/// </summary>
		/// <param name="index">削除する要素の位置を表す、0 から始まるインデックス</param>
		public override void RemoveAt(int index)
		{
			object obj = this[index];
			if(obj == null)
				throw new System.NotSupportedException("存在しないNodeを削除しようとしました。");

			Node node = (Node)obj;
			nodeHash.Remove(node.ID);
			base.RemoveAt(index);
		}

		/// <summary>
		/// 最初に見つかった特定のオブジェクトを ArrayList から削除します。
		/// </summary>
		/// <param name="obj">削除する Object。Node クラスでなければならない </param>
		public override void Remove(object obj)
		{
			if( obj is Node == false ) throw new System.NotSupportedException("Nodeクラス以外のオブジェクトを削除しようとしました。");

			Node node = (Node)obj;

			// A top-level node only needs its hash entry dropped. For a child, Parent is cleared
			// first, so the nested Remove on the parent's Child list takes this branch there and
			// drops the ID from that list. The base.Remove below then changes nothing unless the
			// node is also held here, since ArrayList.Remove ignores absent items.
			if(node.Parent == null)
				nodeHash.Remove(node.ID);
			else
			{
				Node parent = node.Parent;
				node.Parent = null;
				parent.Child.Remove(node);
			}

			base.Remove(node);
		}

		/// <summary>
		/// ArrayList から全ての要素を削除します。 
		/// </summary>
		public override void Clear()
		{
			// Selections and DragNode are cleared while the nodes are still listed, because
			// AllClearSelectNode walks this list.
			this.AllClearSelectNode();
			nodeHash.Clear();
			base.Clear();
		}

		/// <summary>
		/// Nodeのインスタンスを指定して格納されているNodeを返します。
		/// </summary>
		/// <param name="node">NodeのIDを判定するためのインスタンス</param>
		/// <returns></returns>
		public Node FindNode(Node node)
		{
			return FindNode(node.ID);
		}

		/// <summary>
		/// 指定したIDで格納されているNodeを返します。
		/// </summary>
		/// <param name="ID">検索するためのID</param>
		/// <returns></returns>
		public Node FindNode(string ID)
		{
			// The hash is checked first, then each member's Child list depth-first. The first
			// match in list order is returned, and null when no list holds the ID.
			Node ret = (Node)nodeHash[ID];
			if(ret != null)return ret;

			foreach(Node tmp in this)
			{
				ret = tmp.Child.FindNode(ID);
				if(ret != null) return ret;
			}
			return null;
		}

		/// <summary>
		/// このリストが持つ全てのNodeを描画します。
		/// </summary>
		/// <param name="g"></param>
		public virtual void DrawList(Graphics g)
		{
			foreach(Node node in this)
			{
				node.Draw(g);
				// Direct children are drawn after their parent, so they paint over it.
				foreach(Node child in node.Child)
				{
					child.Draw(g);
				}
			}
		}

		/// <summary>
		/// このリストが持つ全てのNodeを印刷します。
		/// </summary>
		public virtual void PrintList(Graphics g, float magnification)
		{
			foreach(Node node in this)
			{
				// Only top-level nodes are called here. Children print only if a node's Print
				// handles them, as the base Node.Print does for visible nodes.
				node.Print(g, magnification);
			}
		}

		/// <summary>
		/// 指定した座標内に存在するNodeを探します。
		/// </summary>
		/// <param name="pt">検索する座標</param>
		/// <returns>存在していればNode存在していなければNull</returns>
		public Node ContainsList(Point pt)
		{
			Node retNode = null;
			Node tmpNode = null;
			// Every member is tested and the last hit is kept, so later nodes, which DrawList
			// paints on top, win. If A and B both contain pt, B is returned, and inside a node a
			// hit child beats its parent. Hidden nodes never match, since NodeContains checks
			// Visible.
			foreach(Node node in this)
			{
				tmpNode = checkContain(node, pt);
				if(tmpNode != null)
				{
					retNode = tmpNode;
				}
			}
			return retNode;
		}

		/// <summary>
		/// 指定した座標内に存在するNodeを探します。
		/// pointで受け取った座標がexceptNodeListのNodeと重なっている場合はnullを返します。
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Node ContainsList(Point point, ArrayList exceptNodeList)
		{
			Node retNode = null;
			Node tmpNode = null;
			foreach(Node node in this)
			{
				// Excluded nodes are skipped, but their children and all other nodes are still
				// tested, so a node under an excluded one can still be returned.
				tmpNode = checkContain(node, point, exceptNodeList);
				if(tmpNode != null)
				{
					retNode = tmpNode;
				}
			}
			return retNode;
		}

		/// <summary>
		/// 指定した座標内に存在するNodeを探します。
		/// pointで受け取った座標がexceptNodeと重なっている場合はnullを返します。
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Node ContainsList(Point point, Node exceptNode)
		{
			Node retNode = null;
			Node tmpNode = null;
			foreach(Node node in this)
			{
				tmpNode = checkContain(node, point, exceptNode);
				if(tmpNode != null)
				{
					retNode = tmpNode;
				}
			}
			return retNode;
		}

		/// <summary>
		/// 指定された座標内に存在するNodeを選択状態にします。
		/// </summary>
		/// <param name="pt"></param>
		public void selectNode(Point pt)
		{
			Node node = this.ContainsList(pt);
			if(node == null)return;

			//反転
			if(node.Selected)
				//選択解除
				node.Selected = false;
			else
				//選択
				node.Selected = true;
			// Drops the cached image so the node redraws with its new selection state.
			node.Invalidate();
		}

		/// <summary>
		/// 選択されているNodeが複数あるなら、TRUE
		/// </summary>
		/// <returns></returns>
		public bool checkMultiSelect()
		{
			if(this.selectNodeCount() >= 2)return true;
			return false;
		}

		/// <summary>
		/// 選択されているNodeの数。
		/// </summary>
		/// <returns></returns>
		public int selectNodeCount()
		{
			int ret = 0;
			foreach(Node node in this)
			{
				// Counts selected nodes at every depth, not just top-level ones.
				ret += selectNodeCountSub(node);
			}
			return ret;
		}
		private int selectNodeCountSub(Node n)
		{
			int ret = 0;
			if(n.Selected)
				ret++;
			foreach(Node node in n.Child)
				ret += selectNodeCountSub(node);

			return ret;
		}

		private Node checkContain(Node node, Point pt)
		{
			Node retNode = null;
			Node tmpNode = null;
			if(node.NodeContains(pt)){
				retNode = node;
			}

			foreach(Node child in node.Child)
			{
				tmpNode = checkContain(child, pt);
				if(tmpNode != null){
					retNode = tmpNode;
				}
			}
			return retNode;
		}

		/// <summary>
		/// 指定した座標内に存在するNodeを探します。
		/// exceptNodeListのNodeと重なっている場合はnullを返します。
		/// </summary>
		private Node checkContain(Node node, Point pt, ArrayList exceptNodeList)
		{
			Node retNode = null;
			Node tmpNode = null;
			// List membership uses Equals, which Node leaves as reference identity.
			if(node.NodeContains(pt) && !exceptNodeList.Contains(node))
			{
				retNode = node;
			}

			foreach(Node child in node.Child)
			{
				tmpNode = checkContain(child, pt, exceptNodeList);
				if(tmpNode != null){
					retNode = tmpNode;
				}
			}
			return retNode;
		}

		/// <summary>
		/// 指定した座標内に存在するNodeを探します。
		/// exceptNodeと重なっている場合はnullを返します。
		/// </summary>
		private Node checkContain(Node node, Point pt, Node exceptNode)
		{
			Node retNode = null;
			Node tmpNode = null;
			if(node.NodeContains(pt) && !node.Equals(exceptNode)){
				retNode = node;
			}

			foreach(Node child in node.Child)
			{
				tmpNode = checkContain(child, pt, exceptNode);
				if(tmpNode != null){
					retNode = tmpNode;
				}
			}
			return retNode;
		}

		/// <summary>
		/// 指定したリストと共通のNodeが入っている場合は true 。
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public bool Contains(ArrayList list)
		{
			foreach(object obj in list)
			{
				// Checks only this list's direct members, not their children. An empty list gives
				// false.
				if(this.Contains(obj))
					return true;
			}
			return false;
		}

		/// <summary>
		/// ドラッグ中のNodeをドラッグ
		/// </summary>
		/// <returns>ドラッグ中のNodeの数</returns>
		public int DraggingList(Point point)
		{
			int ret = 0;
			foreach(Node node in DragNode)
			{
				// Node.Drag hands the move to the root, which places every node in its tree at pt
				// minus its own offset. Because this is an absolute position, a tree reached twice
				// through a selected parent and child lands in the same place.
				if(node.IsDragging())
				{
					node.Drag(point);
					++ret;
				}
			}
			return ret;
		}

		/// <summary>
		/// ドラッグ中のNodeのドラッグモードを終了にする。
		/// </summary>
		/// <returns>ドラッグ中のNodeの数</returns>
		public int EndDragList()
		{
			int ret = 0;
			foreach(Node node in DragNode)
			{
				// The first EndDrag in a tree clears dragging for the whole tree, so other entries
				// of that tree are skipped and not counted. A selected root and child count 2 in
				// DraggingList but 1 here. DragNode keeps its entries.
				if(node.IsDragging())
				{
					node.EndDrag();
					++ret;
				}
			}
			return ret;
		}

		/// <summary>
		/// 選択中のNodeのMouseDownをクリアします。
		/// </summary>
		public void AllClearSelectNode()
		{
			// Empties DragNode first, so a later DraggingList cannot move nodes left over from an
			// earlier gesture.
			this.DragNode.Clear();	
			foreach(Node node in this)
			{
				allClearSelectSub(node);
			}
		}
		private void allClearSelectSub(Node n)
		{
			n.Selected = false;
			n.Invalidate();
			foreach(Node node in n.Child)
				allClearSelectSub(node);
		}

		/// <summary>
		/// ドラッグ中のNodeのリストを返します。
		/// </summary>
		/// <returns></returns>
		public ArrayList getDragList()
		{
			// Returns the live list rather than a copy, so changes made by the caller affect later
			// dragging.
			return DragNode;
		}

		/// <summary>
		/// 選択状態のNodeのリストを返します。
		/// </summary>
		/// <returns></returns>
		public ArrayList getSelectList()
		{
			ArrayList ret = new ArrayList();
			foreach(Node node in this)
			{
				getSelectListSub(ret, node);
			}
			return ret;
		}
		/// <summary>
		/// Builds the list in pre-order, so a parent comes before its children.
		/// </summary>
		private ArrayList getSelectListSub(ArrayList reList, Node n)
		{
			if(n.Selected)
				reList.Add(n);

			foreach(Node node in n.Child)
				getSelectListSub(reList, node);
			return reList;
		}

		/// <summary>
		/// 各ノードの親ノードをリストに戻します。
		/// 高速化のために、親ノードを一時的に消してるのを戻すためです。
		/// </summary>
		public void RestoreParent()
		{
			foreach(Node node in this)
			{
				foreach(Node child in node.Child)
				{
					// Node.Parent is XmlIgnore, so after loading, parent links are rebuilt from
					// each Child list, level by level.
					child.Parent = node;
				}
				node.Child.RestoreParent();
			}
		}
		/// <summary>
		/// 選択されたNodeのドラッグ処理を開始する。
		/// </summary>
		/// <param name="pt"></param>
		public void BeginDraggingSelectedNode(Point pt)
		{
			foreach(Node node in this)
			{
				BeginDraggingSelectedNodeSub(node, pt);
			}
		}
		/// <summary>
		/// 選択されたNodeのドラッグ処理を開始する。
		/// </summary>
		/// <param name="pt"></param>
		public void BeginDraggingSelectedNodeSub(Node n, Point pt)
		{
			if(n.Selected)
			{
				// DragNode is not cleared here, so entries from earlier calls stay until
				// AllClearSelectNode. BeginDrag goes to the root, which records each tree member's
				// offset from pt: a node at (10,20) grabbed at (15,30) gets offset (5,10).
				DragNode.Add(n);
				n.BeginDrag(pt);
			}
			foreach(Node node in n.Child)
				BeginDraggingSelectedNodeSub(node, pt);
		}
		/// <summary>
		/// 選択されたNodeのドラッグ処理を終了する。
		/// </summary>
		public void EndDraggingSelectedNode()
		{}
	}
}
