/*
 * Models a straight line between two nodes. It works out where the line meets each node's
 * rectangle, offsets those points when several lines share a route, draws the line and tests
 * whether a point hits it. initConnectPoint drives the layout: figureConnectPt picks the edge
 * midpoints facing the other node, these are stored in ConnectFromPoint and ConnectToPoint, and
 * slideConflictConnector then moves them by ConflictCount, reading each point's edge back through
 * getConnectSide. Draw uses only the stored points, so initConnectPoint has to run first, as
 * ConnectorList.DrawList does.
 */
using System;
using System.Drawing;
using ElriBex.ChartControl.DrawGraphics;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Connectors
{
	public class Connector : ConnectorInterface
	{
		#region メンバ変数

		/// <summary>Connectorクラスの個体認識用IDです。/// </summary>
		private string id;
		public string ID
		{
			get{ return id; }
			set{ id = value; }
		}

		/// <summary>
		/// コネクタが選択状態にあるかどうかを受け渡します
		/// </summary>
		/// 
		private bool selected = false;
		public bool Selected
		{
			get{ return selected; }
			set{ selected = value; }
		}

		/// <summary>
		/// コネクタの色を取得もしくは設定します
		/// </summary>
		/// 
		public Color ConnectorColor
		{
			get { return connectorColor;}
			set 
			{ 
				connectorColor = value;
				// Color.Empty is stored in connectorColor but leaves connectorColorARGB at its
				// previous value, so a later resotreColors brings back the last non-empty color.
				if( !connectorColor.IsEmpty)
				{
					connectorColorARGB = connectorColor.ToArgb();
				}
			}
		}
		private Color connectorColor = Color.Black;
		public int connectorColorARGB = Color.Black.ToArgb();
		private Color selectedColor = Color.Red;
		/// <summary>選択状態のコネクタの色を取得します。</summary>
		public Color SelectedColor{ get{ return selectedColor;}}

		/// <summary>コネクタのラインの幅を取得または設定します。/// </summary>
		public float LineWidth{ get{ return lineWidth; } set{ lineWidth = value; } }
		/// <summary>
		/// Every constructor chains to the parameterless one, which sets this to 1, so callers
		/// never see the 3.
		/// </summary>
		private float lineWidth = 3f;
		
		/// <summary>
		/// 起点となるノードを取得または設定します
		/// </summary>
		/// 
		private Node from = null;
		virtual public Node From
		{
			get{ return from; }
			set{ from = value; }
		}

		/// <summary>
		/// 終点となるノードを取得または設定します
		/// </summary>
		/// 
		private Node to = null;
		virtual public Node To
		{
			get{ return to; }
			set{ to = value; }
		}

		/// <summary>
		/// Selfloop以外のノードからのConnectorのみ、
		/// 可視・不可視を取得もしくは設定します。
		/// </summary>
		public bool Visible
		{
			get{ return visible; }
			set{ visible = value; }
		}
		private bool visible = true;

		/// <summary>始点の座標を取得または設定します。/// </summary>
		private Point connectFromPoint;
		public Point ConnectFromPoint
		{
			get{ return connectFromPoint; } 
			set{ connectFromPoint = value; }
		}

		/// <summary>終点の座標を取得または設定します。/// </summary>
		private Point connectToPoint;
		public Point ConnectToPoint
		{
			get{ return connectToPoint; } 
			set{ connectToPoint = value; }
		}

		/// <summary>現在ドラッグ中かどうかを取得します。</summary>
		private bool dragging = false;

		/// <summary>このConnectorの辺が重複して描画する場合の順番。<summary>
		private int conflictCount = 0;
		/// <summary>
		/// Position of this connector among lines drawn over the same route. 0 leaves the endpoints
		/// alone; any other value makes slideConflictConnector move each end by ConflictCount * 5
		/// pixels, in opposite directions for even and odd values.
		/// </summary>
		public int ConflictCount
		{get{return conflictCount;}set{conflictCount = value;}}


		/// <summary>始点の辺を取得します。</summary>
		virtual public ConnectionSide ConnectFromSide
		{
			// Derived from the current start point on every read, so it follows any move made by
			// initConnectPoint or slideConflictConnector. getConnectSide throws
			// InvalidOperationException if the point lies on no edge of From. The setter discards
			// its value.
			get{ return getConnectSide( From, ConnectFromPoint); }
			set{}
		}
		/// <summary>終点の辺を取得または設定します。</summary>
		virtual public ConnectionSide ConnectToSide
		{
			get{ return getConnectSide( To, ConnectToPoint); }
			set{}
		}

		#endregion


		#region コンストラクタ

		/// <summary>コンストラクタです。</summary>
		public Connector()
		{
			id = "";
			// Empty nodes rather than null give initConnectPoint and distFromPoint a Location and
			// Size to read for a connector built without nodes.
			from = new Node();
			to = new Node();
			// (-1, -1) marks endpoints not yet computed; initConnectPoint leaves them so when
			// either node has zero width.
			connectFromPoint = new Point( -1, -1);
			connectToPoint = new Point( -1, -1);
			connectorColor = Color.Black;
			lineWidth = 1f;
		}

		/// <summary>from と to を指定するコンストラクタです。</summary>
		public Connector(ElriBex.ChartControl.Nodes.Node from_, ElriBex.ChartControl.Nodes.Node to_) : this()
		{
			from = from_;
			to = to_;
		}

		/// <summary>ID、from と to を指定するコンストラクタです。</summary>
		public Connector(string id_, ElriBex.ChartControl.Nodes.Node from_, ElriBex.ChartControl.Nodes.Node to_) : this()
		{
			id = id_;
			from = from_;
			to = to_;
		}

		#endregion


		#region メソッド

		/// <summary>
		/// ネットリストのconnectorを解析して、rec1とrec2の接続する辺、pt1とpt2に求めます。
		/// </summary>
		public static void figureConnectPt(Rectangle rec1, Rectangle rec2, ref Point pt1, ref Point pt2)
		{
			//rec1の左上の座標を取る
			Point p1 = rec1.Location;
			//rec2の左上の座標を取る
			Point p2 = rec2.Location;

			//rec1.Width=0であると、分母＝0とありますので、データベースから読む時幅を0処理するにはここで処理すると図形表示できます
			if(rec1.Width == 0 || rec2.Width == 0)return;

			//2つの四角形が縦上・下の位置にあり
			if(((p1.X+rec1.Width/2)-(p2.X+rec2.Width/2))==0)
			{
				// The centers share an X, so the line is vertical, and the top edges decide which
				// rectangle is above. Example: rec1 (0, 0, 100, 50) and rec2 (0, 200, 100, 50)
				// give pt1 (50, 50) on rec1's bottom and pt2 (50, 200) on rec2's top.
				if((p2.Y-p1.Y)>0)
				{
					pt1 = new Point(rec1.Left+rec1.Width/2,rec1.Bottom);
					pt2 = new Point(rec2.Left+rec2.Width/2,rec2.Top);
				}
				else
				{
					pt1 = new Point(rec1.Left+rec1.Width/2,rec1.Top);
					pt2 = new Point(rec2.Left+rec2.Width/2,rec2.Bottom);
				}
				return;

				//2つの四角形が横左・右の位置にあり
			}
			else if(((p1.Y+rec1.Height/2)-(p2.Y+rec2.Height/2))==0)
			{
				// The centers share a Y, so the line is horizontal and runs from the right edge of
				// whichever rectangle starts further left.
				if((p2.X-p1.X)>0)
				{
					pt1 = new Point(rec1.Right,rec1.Top+rec1.Height/2);
					pt2 = new Point(rec2.Left,rec2.Top+rec2.Height/2);
				}
				else
				{
					pt1 = new Point(rec1.Left,rec1.Top+rec1.Height/2);
					pt2 = new Point(rec2.Right,rec2.Top+rec2.Height/2);
				}
				return;
			}
			// s is the slope of rec1's diagonal and k the slope between the centers. When -s < k <
			// s the center line leaves rec1 through a side, otherwise through the top or bottom.
			// k's denominator is never zero here, since equal center X values returned above.
			// Example: rec1 (0, 0, 100, 50) and rec2 (300, 100, 100, 50) give s = 0.5 and k = -100
			// / -300 = 0.33, so pt1 is rec1's right midpoint (100, 25).
			float s = (float)rec1.Height / (float)rec1.Width;
			
			float k = (float)((p1.Y+rec1.Height/2)-(p2.Y+rec2.Height/2) )/
						(float)((p1.X+rec1.Width/2)-(p2.X+rec2.Width/2));//傾き

			if((-s<k)&&(k<s))//左・右
			{
				if(((rec2.X+rec2.Width/2)-(rec1.X+rec1.Width/2))>0)
				{
					pt1 = new Point(rec1.Right,rec1.Top+rec1.Height/2);
				}
				else
				{
					pt1 = new Point(rec1.Left,rec1.Top+rec1.Height/2);
				}
			}
			else//上・下
			{
				if(((rec2.Y+rec2.Height/2)-(rec1.Y+rec1.Height/2))>0)
				{
					pt1 = new Point(rec1.Left+rec1.Width/2,rec1.Bottom);
				}
				else
				{
					pt1 = new Point(rec1.Left+rec1.Width/2,rec1.Top);
				}
			}

			// The same test from rec2's side, using rec2's own ratio; k keeps its value because
			// both differences are negated. In the example above, s = 0.5 and rec1 lies to the
			// left, so pt2 is rec2's left midpoint (300, 125).
			s = (float)rec2.Height / (float)rec2.Width;

			k = (float)((p2.Y+rec2.Height/2) - (p1.Y+rec1.Height/2) )/
					(float)((p2.X+rec2.Width/2) - (p1.X+rec1.Width/2));//傾き
			if((-s<k)&&(k<s))//左・右
			{
				if(((rec1.X+rec1.Width/2)-(rec2.X+rec2.Width/2))>0)
				{
					pt2 = new Point(rec2.Right,rec2.Top+rec2.Height/2);
				}
				else
				{
					pt2 = new Point(rec2.Left,rec2.Top+rec2.Height/2);
				}
			}
			else//上・下
			{
				if(((rec1.Y+rec1.Height/2)-(rec2.Y+rec2.Height/2))>0)
				{
					pt2 = new Point(rec2.Left+rec2.Width/2,rec2.Bottom);
				}
				else
				{
					pt2 = new Point(rec2.Left+rec2.Width/2,rec2.Top);
				}
			}			
		}

		/// <summary>
		/// Moves the stored endpoints along their edges by ConflictCount * 5 pixels so overlapping
		/// lines separate. Left-to-Bottom and Right-to-Top move the start in Y and the end in X
		/// with opposite signs; Bottom-to-Left and Top-to-Right do the reverse. Any other pair
		/// shifts each end alone, Top and Bottom ends in X and Left and Right ends in Y, plus for
		/// even counts and minus for odd. Example: count 1 on Left-to-Bottom moves the start down 5
		/// and the end left 5; count 2 moves them up 10 and right 10.
		/// </summary>
		private void slideConflictConnector()
		{
			if(conflictCount != 0)//ゼロは重複ではない
			{
				if( ( ConnectFromSide == ConnectionSide.Left && ConnectToSide == ConnectionSide.Bottom ) ||
					( ConnectFromSide == ConnectionSide.Right && ConnectToSide == ConnectionSide.Top) )
				{
					if(conflictCount%2==0)
					{
						connectFromPoint.Y = connectFromPoint.Y-(conflictCount*5);
						connectToPoint.X = connectToPoint.X+(conflictCount*5);
					}
					else
					{
						connectFromPoint.Y = connectFromPoint.Y+(conflictCount*5);
						connectToPoint.X = connectToPoint.X-(conflictCount*5);
					}
				}
				else if( ( ConnectFromSide == ConnectionSide.Bottom && ConnectToSide == ConnectionSide.Left) ||
					( ConnectFromSide == ConnectionSide.Top && ConnectToSide == ConnectionSide.Right) )
				{
					if(conflictCount%2==0)
					{
						connectFromPoint.X = connectFromPoint.X-(conflictCount*5);
						connectToPoint.Y = connectToPoint.Y+(conflictCount*5);
					}
					else
					{
						connectFromPoint.X = connectFromPoint.X+(conflictCount*5);
						connectToPoint.Y = connectToPoint.Y-(conflictCount*5);
					}
				}
				else
				{
					switch( ConnectFromSide )
					{
						case ConnectionSide.Bottom:
							if(conflictCount%2==0)
							{
								connectFromPoint.X = connectFromPoint.X+(conflictCount*5);
							}else
							{
								connectFromPoint.X = connectFromPoint.X-(conflictCount*5);
							}
							break;
						case ConnectionSide.Left:
							if(conflictCount%2==0)
							{
								connectFromPoint.Y = connectFromPoint.Y+(conflictCount*5);
							}else
							{
								connectFromPoint.Y = connectFromPoint.Y-(conflictCount*5);
							}
							break;
						case ConnectionSide.Right:
							if(conflictCount%2==0)
							{connectFromPoint.Y = connectFromPoint.Y+conflictCount*5;}else{connectFromPoint.Y = connectFromPoint.Y-conflictCount*5;}
							break;
						case ConnectionSide.Top:
							if(conflictCount%2==0)
							{connectFromPoint.X = connectFromPoint.X+conflictCount*5;}else{connectFromPoint.X = connectFromPoint.X-conflictCount*5;}
							break;
					}		
					switch( ConnectToSide )
					{
						case ConnectionSide.Bottom:
						{
							if(conflictCount%2==0)
							{connectToPoint.X = connectToPoint.X+conflictCount*5;}else{connectToPoint.X = connectToPoint.X-conflictCount*5;}
							break;
						}
						case ConnectionSide.Left:
						{
							if(conflictCount%2==0)
							{connectToPoint.Y = connectToPoint.Y+conflictCount*5;}else{connectToPoint.Y = connectToPoint.Y-conflictCount*5;}
							break;
						}
						case ConnectionSide.Right:
						{
							if(conflictCount%2==0)
							{connectToPoint.Y = connectToPoint.Y+conflictCount*5;}else{connectToPoint.Y = connectToPoint.Y-conflictCount*5;}
							break;
						}
						case ConnectionSide.Top:
						{
							if(conflictCount%2==0)
							{connectToPoint.X = connectToPoint.X+conflictCount*5;}else{connectToPoint.X = connectToPoint.X-conflictCount*5;}
							break;
						}
					}					
				}
			}
		}

		/// <summary>
		/// 直線と指定した座標との距離を「ピクセル」で返します。
		/// </summary>
		/// <param name="px">指定したx座標</param>
		/// <param name="py">指定したy座標</param>
		/// <returns>直線と指定座標との距離</returns>
		public float distFromPoint(float px, float py)
		{
			return distFromPoint( new Point( (int)px, (int)py) );
		}

		/// <summary>
		/// 直線と指定した座標との距離を「ピクセル」で返します。
		/// </summary>
		/// <param name="pt">指定したポイント</param>
		/// <returns>直線と指定座標との距離</returns>
		virtual public float distFromPoint(Point pt)
		{
			// figureConnectPt overwrites p1 and p2 with the unshifted edge midpoints, so the hit
			// line ignores the ConflictCount offset that Draw shows; the stored points survive
			// only when a node has zero width.
			Point p1 = connectFromPoint;
			Point p2 = ConnectToPoint;

			// Reads the from and to fields, so overrides of the virtual From and To are not used
			// here, unlike in initConnectPoint.
			Rectangle rec1 = new Rectangle( from.Location, from.Size);
			Rectangle rec2 = new Rectangle( to.Location, to.Size);

			figureConnectPt( rec1, rec2, ref p1, ref p2);

			return distFromPointToLine( p1, p2, pt);
		}

		/// <summary>
		///点と線分の距離
		/// </summary>
		/// <param name="p1">線分の一端の座標を渡します。</param>
		/// <param name="p2">線分の一端の座標を渡します。</param>
		/// <param name="p3">点Pの座標を渡します。</param>
		/// <returns>p3が線分外にあるときは1000を返します。</returns>
		static public float distFromPointToLine( System.Drawing.Point p1, System.Drawing.Point p2, System.Drawing.Point p3)
		{
			// 1000 is returned for a point outside the segment's bounding box widened by 10 pixels
			// on each side, and also when p1 equals p2, because then neither gap below is
			// computed.
			float dist = 1000.0f;//最小値を格納する変数
			float a = p1.X, b = p1.Y;//線分の一端の座標
			float c = p2.X, d = p2.Y;//線分の一端の座標
			float x = p3.X, y = p3.Y;//点Pの座標
			//点Pが線分の範囲になければ終了
			if( x < Math.Min( a, c) - 10 || 
				x > Math.Max( a, c) + 10 || 
				y < Math.Min( b, d) - 10 || 
				y > Math.Max( b, d) + 10)

				return 1000;//線分の範囲外にあったとき
		
			// The vertical gap to the line at x, measured for non-vertical lines. The next line takes
			// the horizontal gap for non-horizontal lines, and the smaller of the two is kept,
			// which avoids dividing by zero on a vertical or horizontal line. It is not the
			// perpendicular distance.
			if( a - c != 0)dist = Math.Abs( ( d - b) / ( c - a) * ( x - a) + ( b - y));
			if( b - d != 0)dist = Math.Min( dist, Math.Abs( ( c - a) / ( d - b) * ( y - b) + (a - x)));

			// Example: p1 (0, 0), p2 (100, 50) and p3 (50, 30) give a vertical gap of |0.5 * 50 -
			// 30| = 5 and a horizontal gap of |2 * 30 - 50| = 10, so 5 is returned.
			return dist;
		}


		/// <summary>node と逆に位置する Node を返します。</summary>
		public ElriBex.ChartControl.Nodes.Node getOtherNode( ElriBex.ChartControl.Nodes.Node node)
		{
			// Compares with Equals. A node that is neither end gives null, and a null node throws
			// NullReferenceException.
			if( node.Equals( from))return to;
			else if( node.Equals( to)) return from;
			else return null;
		}

		virtual public void resotreColors()
		{
				connectorColor = Color.FromArgb(connectorColorARGB);
		}

		/// <summary>connectFromPointなどを初期化します。</summary>
		virtual public void initConnectPoint()
		{
			Node fromNode = From;
			Node toNode = To;
			Rectangle recFrom = new Rectangle( fromNode.Location, fromNode.Size);
			Rectangle recTo = new Rectangle( toNode.Location, toNode.Size);
			// figureConnectPt overwrites these unless a node has zero width. The points are
			// therefore rebuilt on every call, and earlier ConflictCount offsets do not pile up
			// across DrawList's repeated calls.
			Point ptFrom = new Point( -1, -1);
			Point ptTo = new Point( -1, -1);

			figureConnectPt( recFrom, recTo, ref ptFrom, ref ptTo);
			
			ConnectFromPoint = ptFrom;
			ConnectToPoint = ptTo;
			
			//幅0のノードでは接続点が決まらないので、ずらさない
			if( recFrom.Width != 0 && recTo.Width != 0)
				slideConflictConnector();
		}

		
		/// <summary>
		/// ノードのどの辺に繋がっているか調べます。
		/// </summary>
		/// <param name="n">Node</param>
		/// <param name="pt">点線が繋がっている点</param>
		/// <returns>繋がっている辺</returns>
		private ConnectionSide getConnectSide( Node n, Point pt)
		{
			// Edges are tested top, bottom, left, then right, so a point on a corner counts as Top
			// or Bottom. Example: for a node at (0, 0) sized (100, 50), (50, 50) maps to Bottom
			// and (100, 25) to Right.
			if( pt.Y == n.Location.Y)//上
				return ConnectionSide.Top;
			else if( pt.Y == n.Location.Y + n.Size.Height)//下
				return ConnectionSide.Bottom;
			else if( pt.X == n.Location.X)//左
				return ConnectionSide.Left;
			else if( pt.X == n.Location.X + n.Size.Width)//右
				return ConnectionSide.Right;

			throw new InvalidOperationException( "接続辺が判定できません。");
		}

		/// <summary>
		/// connectorの判定をします。判定範囲はtrueを返します。
		/// </summary>
		/// <param name="point">判定の対象のポイント</param>
		/// <returns>判定範囲のポイントです。</returns>
		virtual public bool ConnectorContains( Point point)
		{
			//線の太さが4未満の場合は当たり判定は4固定にする
			if( lineWidth < 4.0f)
				return distFromPoint( point) < 4.0f;
			else
				return distFromPoint( point) < lineWidth * 0.8d;
		}


		/// <summary>Connectorがドラッグ中かどうかを取得します。</summary>
		virtual public bool IsDragging()
		{
			return dragging;
		}

		/// <summary>Connectorのドラッグ操作を開始します。</summary>
		virtual public void BeginDrag( Point pt)
		{
			// Only the flag is set and the point is not stored; ConnectorList.DraggingList and
			// EndDragList act on selected connectors with this flag.
			dragging = true;
		}

		/// <summary>Connectorのドラッグ操作を終了します。</summary>
		virtual public void EndDrag()
		{
			dragging = false;
		}

		/// <summary>Connectorをドラッグによって移動させます。</summary>
		virtual public void Drag( Point pt)
		{ 
		}

		#endregion


		#region 描画のためのメソッド

		/// <summary>Connectorを描画します。</summary>
		virtual public void Draw( Graphics g)
		{
			// A new Pen is created on every call and disposed after the line is drawn.
			Pen pen = new Pen( selected ? selectedColor : connectorColor, lineWidth);
			// Draws between the stored, possibly shifted endpoints that initConnectPoint set; a
			// selected connector uses selectedColor.
			g.DrawLine( pen, ConnectFromPoint, ConnectToPoint);
			pen.Dispose();
		}

		
		/// <summary>印刷をします。</summary>
		virtual public void Print( Graphics g)
		{
		}

		#endregion


		#region 削除のためのメソッド

		/// <summary>Connectorを削除するときに呼ばれます。</summary>
		virtual public void Destroy()
		{
		}
		#endregion
	}
}
