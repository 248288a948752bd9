/*
 * Draws a chart of nodes and the connectors between them through an off-screen buffer, and turns
 * mouse gestures into selection, drag, resize, connect and area-select events. Each mouse handler
 * first divides the raw coordinates by drawScale, so all hit tests work in chart coordinates.
 * OnMouseDown records the down point, the node and its resize side. OnMouseMove resizes or drags
 * and tracks entering and leaving nodes, and OnMouseUp picks the event to raise and resets the
 * gesture flags. Each handler then calls Update, which paints into the buffer and copies the
 * buffer to the on-screen Graphics g. Load and Resize rebuild the buffer and g, and the XML
 * methods rebuild both lists from a SaveObject.
 */
#region 使用したnamespace
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using ElriBex.ChartControl.Nodes;
using ElriBex.ChartControl.Connectors;
using ElriBex.ChartControl.DrawGraphics;
using ElriBex.ChartControl.Events;
#endregion


namespace ElriBex.ChartControl
{
	/// <summary>
	/// 原価計算図描画クラス
	/// ノードとコネクタを描画する
	/// ダブルバッファリング描画
	/// </summary>
	public class ChartControl : System.Windows.Forms.UserControl
	{
		#region フィールド
        private System.ComponentModel.Container components;

		#region Graphics＆ダブルバッファユーティリティ
        /// <summary>ダブルバッファリング描画クラス</summary>
        protected GraphicsManager graphicsManager;

        /// <summary>ダブルバッファ描画用Graphicsオブジェクト</summary>
        protected Graphics g;
		#endregion

		#region チャート要素
        /// <summary>ノードを管理するリスト</summary>
		protected NodeList		  nodeList = new NodeList();

        /// <summary>コネクタを管理するリスト</summary>
        protected ConnectorList conList = new ConnectorList();
		#endregion

		#region 各フラグ＆インスタンス
        /// <summary>コネクタ設定モードフラグ</summary>
        protected bool connectMode		   = false;

        /// <summary>左クリックフラグ</summary>
        protected bool nodeLeftDownFlg	= false;

        /// <summary>マウスカーソルダウンポジション</summary>
        protected System.Drawing.Point  mouseDownPt;

        /// <summary>マウスカーソルダウンノード</summary>
        protected Node			mouseDownNode;

        /// <summary>ノードサイズ</summary>
        protected Size mouseDownNodeSize;

        /// <summary>マウスカーソル変更フラグ</summary>
        protected int			nodeResizeSide;

        /// <summary>マウスカーソルポジション</summary>
        protected System.Drawing.Point  currentPt;

        /// <summary>カーソルエンターノード</summary>
        protected Node			enterNode;
        
        /// <summary>選択エリア</summary>
		protected Rectangle selectArea;

		/// <summary>エリア選択フラグ</summary>
        protected bool	 areaSelectFlg = false;

        /// <summary>直前選択状態記憶</summary>
        protected bool  prevSelected = false;

		/// <summary>ctrlキーフラグ</summary>
		protected bool ctrlKeyFlg = false;
		#endregion


		/// <summary>画面の描画倍率</summary>
		protected float drawScale = 1f;

		#endregion

		#region プロパティ
		/// <summary>描画用Graphicsオブジェクト</summary>
		public Graphics getGraphics
		{
			// The returned Graphics is disposed and replaced on every resize, so callers should
			// fetch it again rather than keep it.
			get{ return g;}
		}

		/// <summary>画面の描画倍率（0.25～1）</summary>
		public float DrawScale
		{
			get{ return drawScale;}
			// The value is clamped to 0.25–1: 0.1 becomes 0.25, 1.5 becomes 1, and 0.6 is kept.
			// The mouse handlers use the new value at once, but g.PageScale is only assigned in
			// Load and Resize.
			set
			{
				drawScale = value;
				if(drawScale < 0.25)
				{
					drawScale = 0.25f;
					return;
				}
				if(drawScale > 1f)
					drawScale = 1f;
			}
		}
		#endregion

		#region 各デリゲート
        #region コネクタ追加（要素ドラッグ＆ドロップ）
        /// <summary>コネクタ追加デリゲート</summary>
        public virtual  event AddConnectorEventHandler			    AddConnect;
        #endregion

        #region ノードクリック
        /// <summary>ノードクリックデリゲート</summary>
        public virtual  event NodeClickEventArgsHandler         NodeClick;
        #endregion

        #region ノードエンター
        /// <summary>ノードエンターデリゲート</summary>
        public virtual  event NodeEnterEventArgsHandler         NodeEnter;
        #endregion

        #region ノードリーブ
        /// <summary>ノードリーブデリゲート</summary>
        public virtual  event NodeLeaveEventArgsHandler		    NodeLeave;
        #endregion

        #region ノードドラッグ＆ドロップ
        /// <summary>ノードドラッグ＆ドロップデリゲート</summary>
        public virtual  event NodeDragDropEventHandler			NodeDragDrop;

        /// <summary>複数ノードドラッグ＆ドロップデリゲート</summary>
        public virtual  event NodeMultiDragDropEventHandler	NodeMultiDrag;
        #endregion

        #region ノード選択
        /// <summary>ノード選択デリゲート</summary>
        public virtual  event NodeSelectEventHandler            NodeSelect;
        #endregion

        #region 図クリック
        /// <summary>図クリックデリゲート</summary>
        public virtual  event ChartClickEventHandler            ChartClick;
        #endregion

        #region コネクタクリック
        /// <summary>コネクタクリックデリゲート</summary>
        public virtual  event ConnectorClickEventHandler        ConnectorClick;
        #endregion

        #region エリア選択
        /// <summary>エリア選択デリゲート</summary>
        public virtual event ChartAreaSelectEventHandler        AreaSelect;
        #endregion

        #region ノードリサイズ
        /// <summary>ノードリサイズデリゲート</summary>
        public virtual event NodeResizeEventHandler             NodeResize;
		#endregion
		#endregion

		#region オーバーライドメソッド
		/// <summary>
		/// 背景描画メソッド
		/// 自分で背景を描くので、空メソッドとしてオーバーライドする
		/// </summary>
		/// <param name="pevent">PainEventArgs</param>
		protected override void OnPaintBackground(PaintEventArgs pevent){}
		#endregion

		#region イベントメソッド
		/// <summary>
		/// ユーザコントロールロード時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">PainEventArgs</param>
		private void ChartControl_Load(object sender, System.EventArgs e)
		{
            // The buffer is sized to the client area, and g is a separate screen Graphics that
            // Update later copies the buffer onto.
            graphicsManager.CreateBuffer(this.CreateGraphics(), this.ClientRectangle.Width, this.ClientRectangle.Height);
            g = this.CreateGraphics();
			// PageScale is read from drawScale only here and in Resize, so a DrawScale change
			// reaches g only when one of these runs again.
			g.PageScale = drawScale;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		}

		/// <summary>
		/// 描画メソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">PainEventArgs</param>
		private void ChartControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Paint only copies the existing buffer and does not redraw it. It needs a parent
			// because the destination rectangle is sized from the parent's width and height.
			if(this.Parent == null)
				return;

			//バッファをコントロールへ書き込み
			graphicsManager.Draw(e.Graphics, 
				new Rectangle(0,0,this.Parent.Width,this.Parent.Height),
				new Rectangle(0,0,graphicsManager.width,graphicsManager.height),
				DrawScale);
		}

		/// <summary>
		/// ユーザコントロールのリサイズ時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">Event</param>
		private void ChartControl_Resize(object sender, System.EventArgs e)
		{
			//バッファ領域設定
            using(Graphics screen = this.CreateGraphics())
                graphicsManager.CreateBuffer(screen, this.Size.Width, this.Size.Height);
            // The previous Graphics is disposed before it is replaced, so repeated resizes do not
            // leave earlier ones open.
            if(g != null) g.Dispose();
            g = this.CreateGraphics();
			g.PageScale = drawScale;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		}

		/// <summary>
		/// マウスアップ時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="ee">MouseEvent</param>
		public virtual void OnMouseUp(object sender, MouseEventArgs ee)
		{
			//マウスイベントデータをスケーリング
			MouseEventArgs e = new MouseEventArgs(ee.Button,ee.Clicks,(int)(ee.X/drawScale),(int)(ee.Y/drawScale),ee.Delta);

			//ノードがドラッグだったら
			if(nodeList.EndDragList() != 0)
			{
                // toNode is the node under the drop point. fromNode is where the gesture began: in
                // connect mode the node under the down point, in a plain drag the node under the
                // current point other than toNode.
                Node fromNode;

				//ドロップ地点にあるオブジェクト
                Node toNode = nodeList.ContainsList(new System.Drawing.Point(e.X,e.Y), mouseDownNode);

				// ダウンが？ ==  アップは？
				if(mouseDownPt.X == e.X && mouseDownPt.Y == e.Y)
				{
					//CTRLキーモード
					if(ctrlKeyFlg)
					{
						//直前に選択状態だった場合
						if(mouseDownNode.Selected == prevSelected)
						{
							//反転（非選択→選択、選択→非選択）
							if(mouseDownNode.Selected)
								mouseDownNode.Selected = false;
							else
								mouseDownNode.Selected = true;
							//カラーを変える
							mouseDownNode.Invalidate();
						}
					}
					else
					{
						//通常モード
						nodeList.AllClearSelectNode();
						// A plain click clears every node and connector selection before selecting
						// the node under the up point, so clicking one of several selected nodes
						// leaves only that node selected.
						conList.AllClearSelectConnector();
						
						nodeList.selectNode(new Point(e.X,e.Y));
					}
					// NodeClick is raised for both ctrl-clicks and plain clicks, with the scaled
					// chart coordinates in e.
					if(mouseDownNode != null && NodeClick != null)
						NodeClick(this,new NodeClickEventArgs(mouseDownNode, e));
				}
				//ノードドラッグなら
				else if (connectMode)
				{

					// Connect mode only raises AddConnect when the drop lands on a different node.
					// A drop on empty space gives a null toNode and adds nothing.
					fromNode = nodeList.ContainsList(mouseDownPt);
					//ダウンポイントのオブジェクトとドロップしたオブジェクトが違う場合
					if (toNode != null && !fromNode.Equals(toNode) && AddConnect != null)
						AddConnect(this, new AddConnectorEventArgs(fromNode, toNode));
				}
				else
				{
                    // currentPt is the position from the last OnMouseMove, so fromNode reflects
                    // where the pointer was last tracked, not necessarily the exact up point.
                    fromNode = nodeList.ContainsList(currentPt, toNode);

                    // Two or more selected nodes raise NodeMultiDrag. Otherwise a single drop is
                    // raised only when fromNode exists.
                    ArrayList sourceNodes = NodeList.getSelectList();
					//複数選択状態で
					if(sourceNodes.Count >= 2 && NodeMultiDrag != null)
					{
						// The condition also needs a subscriber, so with no NodeMultiDrag handler
						// a multi-selection falls through to the single branch and raises
						// NodeDragDrop instead.
						NodeMultiDrag(this,
							new NodeMultiDragDropEventArgs(
							fromNode,
							toNode,
							sourceNodes,
							e));
					}
					//単一
					else
					{
						// The single-drop event needs a non-null fromNode; the multi-drop event
						// above is raised even when fromNode is null.
						if(fromNode != null && NodeDragDrop != null)
							NodeDragDrop(this,
								new NodeDragDropEventArgs(
								fromNode,
								toNode,
								e));
					}
				}

			}
			//コネクタ
			else if(conList.EndDragList() != 0)
			{
				//ドラッグではない場合
				if(mouseDownPt.X == e.X && mouseDownPt.Y == e.Y)
				{
					//ALLコネクタの選択を解除
					ConnectorList.AllClearSelectConnector();

					// The selection is cleared before the hit test. If no connector lies under the
					// up point, every connector ends unselected and ConnectorClick is not raised.
					Connector target = conList.ContainsList(new Point(e.X,e.Y));
					if(target != null)
					{
						//選択なら解除		非選択なら選択
						if(target.Selected)
							target.Selected = false;
						else
							target.Selected = true;
						
						if(ConnectorClick != null)
							ConnectorClick(this, new ConnectorClickEventArgs(target, e));
					}
				}
			}
			//何のオブジェクトでもない部分を左クリックしたら
			else if(mouseDownPt.X == e.X && mouseDownPt.Y == e.Y)
			{
				//エリア選択を解除
				areaSelectFlg = false;

				// This branch is reached only when no node or connector drag ended and the pointer
				// did not move. Clearing areaSelectFlg first means a zero-size press on empty
				// space never raises AreaSelect below.
				if(ChartClick != null)
					ChartClick(this, new ChartClickEventArgs(e));
			}
			
			//エリア選択
			if(areaSelectFlg && AreaSelect != null)
			{
				// selectArea is the rectangle that drawAreaRect computed during the last repaint,
				// in chart coordinates, not one rebuilt from the up point.
				if(e.Button == MouseButtons.Left)
					AreaSelect(this, new ChartAreaSelectEventArgs(selectArea));
			}

			#region 各フラグ初期化
			// Clearing these flags stops the next paint from drawing the rubber-band line or
			// selection rectangle. Resetting nodeResizeSide stops the next left-button move from
			// resizing the old node.
			nodeLeftDownFlg = false;
			areaSelectFlg = false;

			nodeResizeSide = 0;
			#endregion

			// The redraw runs after the flags are cleared, so the temporary line or rectangle
			// disappears on release.
			Update();
		}

		/// <summary>
		/// マウスダウン時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="ee">MouseEvent</param>
		public virtual void OnMouseDown(object sender, MouseEventArgs ee)
		{
			//マウスイベントデータをスケーリング
			MouseEventArgs e = new MouseEventArgs(ee.Button,ee.Clicks,(int)(ee.X/drawScale),(int)(ee.Y/drawScale),ee.Delta);

			//直前選択状態フラグOFF
			prevSelected = false;

			//ctrlKeyフラグチェック
			if((Control.ModifierKeys & Keys.Control) == Keys.Control)
				ctrlKeyFlg = true;
			else
				ctrlKeyFlg = false;

			// OnMouseUp compares this point for exact equality to tell a click from a drag. At
			// scale 0.5, screen X 101 becomes chart X 202, and a one-pixel move changes it by two,
			// which already counts as a drag.
			mouseDownPt = new Point(e.X,e.Y);

			//マウスダウンポイントと同じノードがノードリスト内にあったら
			if(nodeList.ContainsList(new Point(e.X,e.Y)) != null)
			{
				//マウスダウンノードを設定
                mouseDownNode = nodeList.ContainsList(new Point(e.X, e.Y));
                // The size at press time is kept so every NodeResize during the gesture reports
                // the original size against the current one.
                mouseDownNodeSize = mouseDownNode.Size;

                // A positive result makes OnMouseMove resize this node instead of dragging the
                // selection; 0 means a normal drag.
                nodeResizeSide = mouseDownNode.resizeAreaContains(new Point(e.X, e.Y));

				
				//ctrlKeyフラグONで、直前選択状態記憶
				if(ctrlKeyFlg)
				{
					// OnMouseUp toggles the node only if its Selected value still equals this
					// saved value. A node already selected in a multi-selection skips the block
					// below, stays true, and is toggled off on release. An unselected node that
					// the block below selects differs from the saved false and is not toggled
					// back.
					prevSelected = mouseDownNode.Selected;
				}


				//複数選択されていなくても、何かしらの選択がされていた場合				
				if(nodeList.checkMultiSelect() != true || nodeList.getSelectList().Contains(mouseDownNode) != true)
				{
					//ctrlが押されていなければ
					if(!ctrlKeyFlg)
					{
						//ALLノードの選択を解除
						nodeList.AllClearSelectNode();
						//ALLコネクタの選択を解除
						conList.AllClearSelectConnector();
					}

					//選択状態にする
					nodeList.selectNode(new Point(e.X,e.Y));
				}

				//ドラッグ開始
				nodeList.BeginDraggingSelectedNode(new Point(e.X,e.Y));
				
				
				//選択イベント発行
                if (NodeSelect != null && mouseDownNode != null && mouseDownNode.Selected)
					NodeSelect(this, new NodeSelectEventArgs(mouseDownNode, e));

				
				//左クリックの場合
				if(e.Button == MouseButtons.Left)
					nodeLeftDownFlg = true;						
			}
			//ノードリスト内に何もなかった場合で
			//コネクタリスト内に何かあれば何もしない
			else if(conList.ContainsDragList(new Point(e.X,e.Y)) != 0)
			{
			}
			else
			{
				// Empty space with no connector hit starts area selection. paint then draws the
				// rectangle from mouseDownPt to currentPt until release.
				areaSelectFlg = true;
			}
		}

		/// <summary>
		/// マウスムーブ時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="ee">MouseEvent</param>
		public virtual void OnMouseMove(object sender, MouseEventArgs ee)
		{
			//マウスイベントデータをスケーリング
			MouseEventArgs e = new MouseEventArgs(ee.Button,ee.Clicks,(int)(ee.X/drawScale),(int)(ee.Y/drawScale),ee.Delta);

			// currentPt is stored in chart coordinates and read later by drawAreaRect,
			// drawConnector and OnMouseUp.
			currentPt = new Point(e.X,e.Y);

			//エンターノードをチェック
			Node curEnterNode = nodeList.ContainsList(currentPt);

			// In connect mode, after a left press on a node, nothing is moved; paint draws the
			// rubber-band line instead. In every other case a left-button move resizes or drags.
			if(connectMode == false || nodeLeftDownFlg == false)
			{
				if(e.Button == MouseButtons.Left)
				{
					//リサイズの対象ならリサイズ
					if(nodeResizeSide > 0)
					{
						// mouseDownNode and nodeResizeSide come from OnMouseDown. NodeResize fires
						// on each move with the press-time size, so handlers see the cumulative
						// change rather than per-move steps.
						mouseDownNode.resize(nodeResizeSide, currentPt );

						//リサイズイベント発行
						if(NodeResize != null)
                            NodeResize(
                                this,
                                new NodeResizeEventArgs(mouseDownNode, mouseDownNodeSize, mouseDownNode.Size)
                                );

						//カラールート描画
						mouseDownNode.Invalidate();
					}
					//リサイズの対象でないならドラッグ
					else
					{
						//ドラッグ中オブジェクトの移動
						nodeList.DraggingList(new Point(e.X,e.Y));
                    }
				}
			}

			//curEnterNodeが存在している場合
			if(curEnterNode != null)
			{
				//前回enterNodeが空だったらEnterイベント発生
				if(enterNode == null && NodeEnter != null)
					NodeEnter(this, new NodeEnterEventArgs(curEnterNode, e));

				//エンター更新
				enterNode = curEnterNode;

				//Nodeの上でサイズ変更タイプのCursorを表示
				curEnterNode.changeResizeCursor(currentPt);
			}
			//curEnterNodeが存在しない場合で
			//直前エンターが存在していたら
			else if(enterNode != null)
			{
				//Leaveイベント発生
				if(NodeLeave != null)
					NodeLeave(this, new NodeLeaveEventArgs(e, enterNode));

				//エンター更新
				enterNode = null;
			}

			// The whole chart is redrawn into the buffer and copied to the screen on every move,
			// including moves with no button held.
			Update();
		}

		#region 外部ツール用セッター・ゲッター
		/// <summary>
		/// When true, a left drag from a node draws a connecting line, and a drop on another node
		/// raises AddConnect instead of moving nodes.
		/// </summary>
		public bool ConnectMode
		{
			get{ return connectMode;}
			set{ connectMode = value;}
		}
        #endregion
        #endregion
        #region マウスイベントデリゲートメソッド

        /// <summary>
		/// マウスダウン時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="ee">MouseEvent</param>
		private void ChartControl_MouseDown(object sender, MouseEventArgs ee)
		{
			// The designer-wired handlers only forward to the public virtual methods, so
			// subclasses can override mouse handling.
			OnMouseDown(sender, ee);
		}

		/// <summary>
		/// マウスムーブ時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="ee">MouseEvent</param>
		private void ChartControl_MouseMove(object sender, MouseEventArgs ee)
		{
			OnMouseMove(sender, ee);
		}

		/// <summary>
		/// マウスアップ時のイベントメソッド
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="ee">MouseEvent</param>
		private void ChartControl_MouseUp(object sender, MouseEventArgs ee)
		{
			OnMouseUp(sender, ee);
		}
		#endregion

		#region デザイナ系
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChartControl()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

            //ダブルバッファーリングクラスインスタンス生成
            graphicsManager = new GraphicsManager();
		}

		/// <summary>
		/// デザイナサポートに必要なメソッドです。
		/// メソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "ChartControl";
			this.Resize += new System.EventHandler(this.ChartControl_Resize);
			this.Load += new System.EventHandler(this.ChartControl_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChartControl_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ChartControl_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChartControl_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChartControl_MouseDown);

        }

        #region　外部ツール用セッター・ゲッター
        /// <summary>
        /// Assigning a new list changes what is drawn and hit-tested from the next Update.
        /// LoadFromSaveObject instead clears and refills the current list through this property.
        /// </summary>
        public NodeList NodeList
		{
			get{return nodeList;}
            set { nodeList = value; }
		}

		public ConnectorList ConnectorList
		{
			get{return conList;}
			set{conList = value;}
		}


		/// <summary>
		/// 消去
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// g is disposed only on the disposing path, together with components.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (g != null) g.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// 画面を再描画する
		/// </summary>
		public void Update()
		{
			// Update does nothing until the control has a parent, because the destination
			// rectangle is the parent's size. The source rectangle is the whole buffer.
			if(this.Parent == null)
				return;

			//ダブルバッファへ描画
			paint();

			//バッファをコントロールへ書き込み
			graphicsManager.Draw(g, 
				new Rectangle(0,0,this.Parent.Width,this.Parent.Height),
				new Rectangle(0,0,graphicsManager.width,graphicsManager.height),
				DrawScale);
		}

		#region セーブ／ロード系
		/// <summary>
		/// XML入出力
		/// 保存処理
		/// </summary>
		/// <param name="filename">保存ファイル名</param>
		/// <param name="et">保存する型の配列</param>
        public void SaveToXML(string filename, Type[] et)
		{
			//識別情報用保存オブジェクトインスタンス化し、
			//ファイルに保存を依頼する
			SaveObject obj = new SaveObject(nodeList, conList);
			// Both lists are written together, so a file holds the nodes and the connectors that
			// refer to them.
			obj.writeXml(filename, et);
		}

		/// <summary>
		/// XML入出力
		/// 展開処理
		/// </summary>
		/// <param name="filename">保存ファイル名</param>
		/// <param name="et">保存された型の配列</param>
		public void LoadFromXML(string filename, Type[] et)
		{
			//ファイルから保存された配列型で
			//保存オブジェクトを復元する
			SaveObject obj = new SaveObject();
			// On a successful read, LoadFromSaveObject replaces both lists and redraws. On failure
			// the current lists are left as they were and only redrawn.
			if(obj.readXml(filename, et))
			{
				//ノードとコネクタを再登録し、再描画する
				LoadFromSaveObject(obj);
				return;
			}
			Update();
		}

		/// <summary>
		/// XML入出力
		/// 展開処理（SaveObjectから）
		/// </summary>
		/// <param name="so">保存オブジェクト</param>
		public void LoadFromSaveObject(SaveObject so)
		{
			//ノードリストを再登録
			NodeList.Clear();
			// Colours are restored on each node before it is added, so the first draw after
			// loading uses them.
			foreach(Node node in so.nodeList)
			{
				//特殊な属性を持つオブジェクトを作成する
				//Colorなど
				node.resotreColors();

				NodeList.Add(node);
			}
			//親ノードを戻す
			NodeList.RestoreParent();


			//コネクタリストを再登録
			ConnectorList.Clear();
			// Each connector's From and To are looked up by ID in the rebuilt node list and
			// replaced, so connectors refer to the same Node instances that are drawn and dragged.
			foreach(Connector con in so.connectorList)
			{
				//特殊な属性を持つオブジェクトを作成する
				//Colorなど
				con.resotreColors();

				//From/Toのオブジェクトを再取得
				Node from = NodeList.FindNode(con.From.ID);
				Node to   = NodeList.FindNode(con.To.ID);

				//入替え
				con.From = from;
				con.To   = to;

				ConnectorList.Add(con);
			}

			// One redraw after both lists are rebuilt shows the loaded chart.
			Update();
		}
		#endregion
		#endregion

		/// <summary>
		/// 図を描画する
		/// </summary>
		public virtual void paint()
		{
			// Nothing is drawn into the buffer when IsDraw returns false, and Update then copies
			// the unchanged buffer.
			if(graphicsManager.IsDraw()) 
			{
                //グラフィックのクリア
                graphicsManager.g.FillRectangle(SystemBrushes.Window, 
					0, 0, this.Width, this.Height);

				//コネクタの描画
				conList.DrawList(graphicsManager.g);

				//ノードの描画
				nodeList.DrawList(graphicsManager.g);

				// Connectors are drawn before nodes, so nodes paint over line ends. The
				// rubber-band line and selection rectangle come last, so they stay on top.
				if(nodeLeftDownFlg && connectMode)
				{
					drawConnector();
				}

				//エリア選択の場合
				if(areaSelectFlg)
				{
					drawAreaRect();
				}				
			}
		}

		/// <summary>
		/// 選択エリアの座標算出と、エリアの描画
		/// </summary>
		protected virtual void drawAreaRect()
		{
			//点線を引く
			Pen p = new Pen(Color.Gray);
			p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

			//エリアの幅
			int width;
			//エリアの高さ
			int height;
			//エリアの始点（幅）
			int fromWidth;
			//エリアの始点（高さ）
			int fromHeight;

			//高さが下方向
			if(mouseDownPt.Y > currentPt.Y)
			{
				// The rectangle is normalised so it works when dragging in any direction. With
				// down (50,80) and current (20,100), Y gives height 20 from 80 and X gives width
				// 30 from 20, so the rectangle is (20,80,30,20).
				height = mouseDownPt.Y - currentPt.Y;
				fromHeight = currentPt.Y;
			}
			else
			{
				height = currentPt.Y - mouseDownPt.Y;
				fromHeight = mouseDownPt.Y;
			}

			//幅が左方向
			if(mouseDownPt.X > currentPt.X)
			{
				width = mouseDownPt.X - currentPt.X;
				fromWidth = currentPt.X;
			}
			else
			{
				width = currentPt.X - mouseDownPt.X;
				fromWidth = mouseDownPt.X;
			}

			// selectArea is kept in a field because OnMouseUp hands it to AreaSelect after the
			// drag ends.
			selectArea = new Rectangle(
				new Point(fromWidth,fromHeight),
				new Size(width,height));

			//エリアの描画
			graphicsManager.g.DrawRectangle(p,selectArea);
			p.Dispose();
		}

		/// <summary>
		/// コネクタを描画する
		/// </summary>
		protected virtual void drawConnector()
		{
			//マウスダウンポイントからコントロール座標をつなぎ
			//コネクタとする
			Pen p = new Pen(Color.FromArgb(255,204,0),2);
			// The line runs from the press point to the last tracked pointer position, both in
			// chart coordinates.
			graphicsManager.g.DrawLine(p,mouseDownPt,currentPt);
			p.Dispose();
		}

		/// <summary>
		/// 図を印刷する
		/// </summary>
		/// <param name="g">印刷用Graphics</param>
		/// <param name="magnification">倍率</param>
		public virtual void print(Graphics g, float magnification)
		{
			//全体のback color		
			g.FillRectangle(new SolidBrush(SystemColors.Window), 
				this.Location.X, this.Location.Y, this.Width, this.Height);

			// The background, connectors and nodes are all drawn onto the printer Graphics passed
			// in.
			conList.PrintList(g);
						
			// Only the nodes receive the magnification; the background and connectors are printed
			// without it.
			nodeList.PrintList(g, magnification);
		}

		/// <summary>
		/// 画像保存
		/// </summary>
		/// <param name="file">保存ファイル名</param>
		public virtual void saveImageToFile(string file)
		{
			// The saved image is whatever the buffer last held, which is the state from the most
			// recent Update.
			graphicsManager.saveImageToFile(file);
		}

    }
}
