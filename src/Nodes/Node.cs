using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ElriBex.ChartControl.Nodes
{
	/// <summary>
	/// Nodeの基本クラス
	/// </summary>
	public class Node : NodeInterface, ICloneable
	{
		/// <summary>
		/// リサイズイベントで指定できる定数
		/// </summary>
		public const int RESIZE_SIDE_N = 0x1;
		/// <summary>
		/// リサイズイベントで指定できる定数
		/// </summary>
		public const int RESIZE_SIDE_E = 0x2;
		/// <summary>
		/// リサイズイベントで指定できる定数
		/// </summary>
		public const int RESIZE_SIDE_W = 0x4;
		/// <summary>
		/// リサイズイベントで指定できる定数
		/// </summary>
		public const int RESIZE_SIDE_S = 0x8;

		/// <summary>
		/// 描画の時にキャッシュさせるイメージ
		/// </summary>
		protected Image image = null;
		
		/// <summary>
		/// Empty until set; AddChild rejects a child whose ID is empty, and NodeList keys its
		/// lookup table by this value.
		/// </summary>
		string id = "";
		private Node	parent;
		private Point	point;
		private Size	size;
		protected Point	dragPoint;
		private bool	dragging;
		private bool	selected;
		private Color	foreColor;
		private bool	visible = true;
		/// <summary>
		/// The public ARGB ints are what XmlSerializer writes, since the Color properties are
		/// XmlIgnore; resotreColors rebuilds the Color fields from them after a load.
		/// </summary>
		public int		backColorARGB;
		public int		foreColorARGB;
		private Color	backColor;
		private Color	selectedColor;
		public int		selectedColorARGB;
		private NodeList	child;
		/// <summary>
		/// When false, resize, _resize, changeResizeCursor and resizeAreaContains all do nothing.
		/// </summary>
		private bool	isResize = true;

		private Size	minimumSize = new Size(20, 10);
		/// <summary>
		/// Nothing in this class reads this value.
		/// </summary>
		private Size	maximumSize = new Size(0,  0);
		/// <summary>
		/// Bit mask of RESIZE_SIDE_* values whose edges resizeAreaContains skips.
		/// </summary>
		private int		resizeIgnoreSide = 0;


		/// <summary>
		/// 最小のサイズを取得・設定します。
		/// </summary>
		public virtual Size minimumsize
		{
			get
			{
				return minimumSize;
			}
			set
			{
				minimumSize = value;
			}
		}

		/// <summary>
		/// Nodeの座標を取得・設定します。
		/// </summary>
		public virtual Point Location
		{
			get{return point;}
			set{point = value;}
		}

		/// <summary>
		/// ノードの大きさを取得・設定します。
		/// </summary>
		public virtual Size Size
		{
			get{return size;}
			set
			{
				// Each axis is clamped separately against MinimumSize, so a 5x50 request with the
				// default 20x10 minimum becomes 20x50.
				if(value.Height >= MinimumSize.Height)
				{
					size.Height = value.Height;
				}
				else
				{
					size.Height = MinimumSize.Height;
				}

				if(value.Width >= MinimumSize.Width)
				{
					size.Width = value.Width;
				}
				else
				{
					size.Width = MinimumSize.Width;
				}
			}
		}

		/// <summary>
		/// このインスタンスに付けられた固有のIDを取得・設定します。
		/// </summary>
		public virtual string ID
		{
			get{return this.id;}
			set{this.id = value;}
		}

		/// <summary>
		/// Nodeが選択されたか取得・設定します。
		/// </summary>
		[XmlIgnore()]
		public virtual bool Selected
		{
			get{return selected;}
			set{selected = value;}
		}
		
		/// <summary>
		/// 子Nodeを取得・設定します。
		/// </summary>
		public virtual NodeList Child
		{
			get{return child;}
			set{child = value;}
		}

		/// <summary>
		/// 親Nodeを取得・設定します。
		/// </summary>
		[XmlIgnore()]
		public virtual Node Parent
		{
			get{return parent;}
			set{parent = value;}
		}

		/// <summary>
		/// Nodeの文字色を取得・設定します。
		/// </summary>
		[XmlIgnore()]
		public virtual Color ForeColor
		{
			get{return foreColor;}
			set
			{
				// Dropping the cached image makes the next draw pick up the new color.
				Invalidate();
				foreColor = value;
				// An empty color leaves the stored ARGB unchanged, so a later resotreColors brings
				// back the previous color.
				if(foreColor.IsEmpty == false)foreColorARGB = foreColor.ToArgb();
			}
		}

		/// <summary>
		/// Nodeの背景色を取得・設定します。
		/// </summary>
		[XmlIgnore()]
		public virtual Color BackColor
		{
			get{return backColor;}
			set
			{
				Invalidate();
				backColor = value;
				if(backColor.IsEmpty == false)backColorARGB = backColor.ToArgb();
			}
		}

		/// <summary>
		/// ノードの選択色を取得・設定します。
		/// </summary>
		[XmlIgnore()]
		public virtual Color SelectedColor
		{
			get{return selectedColor;}
			set
			{
				Invalidate();
				selectedColor = value;
				if(selectedColor.IsEmpty == false)selectedColorARGB = selectedColor.ToArgb();
			}
		}

		/// <summary>
		/// ノードの表示状態を取得・設定します。
		/// </summary>
		public virtual bool Visible
		{
			get{return visible;}
			set
			{
				// Hiding cascades to all descendants, but showing does not, so children stay
				// hidden until set visible one by one.
				if(!value)
				{
					foreach(Node tmp in Child)
					{
						tmp.Visible = false;
					}
				}
				visible =value;
			}
		}

		/// <summary>
		/// NodeのX座標を取得します。
		/// </summary>
		public int Left		{get{return this.Location.X;}}
		/// <summary>
		/// NodeのX座標+幅の値を取得します。
		/// </summary>
		public int Right	{get{return this.Location.X + this.Size.Width;}}
		/// <summary>
		/// NodeのY座標の値を取得します
		/// </summary>
		public int Top		{get{return this.Location.Y;}}
		/// <summary>
		/// NodeのY座標+高さの値を取得します。
		/// </summary>
		public int Bottom	{get{return this.Location.Y + this.Size.Height;}}
		/// <summary>
		/// Nodeの幅を取得します。
		/// </summary>
		public int Width	{get{return this.Size.Width;}}
		/// <summary>
		/// Nodeの高さを取得します。
		/// </summary>
		public int Height	{get{return this.Size.Height;}}

		/// <summary>
		/// Nodeはリサイズの対象になるか取得・設定します。
		/// </summary>
		[XmlIgnore()]
		public bool IsResize
		{
			get{return isResize;}
			set{isResize = value;}
		}

		/// <summary>
		/// Nodeの最小のサイズを取得・設定します。
		/// </summary>
		public Size MinimumSize
		{
			get{return minimumSize;}
			set
			{
				// A value with a zero or negative side is ignored without an error.
				if(value.Height > 0 && value.Width > 0) minimumSize = value;
			}
		}

		/// <summary>
		/// リサイズの対象から外す辺を取得・設定します。
		/// </summary>
		public int ResizeIgnoreSide
		{
			get{return resizeIgnoreSide;}
			set
			{
				// Accepts 0 to 16, so 16, which is no RESIZE_SIDE_* bit, is accepted as well.
				if(0 <= value && value <= 16)
					resizeIgnoreSide = value;
				else
					throw new Exception("不正な値です。\nIgnoreSideは0～16をNode.RESIZE_SIDE_　定数で指定してください。");
			}
		}

		/// <summary>
		/// Nodeクラスの新しいインスタンスを初期化します。
		/// </summary>
		public Node(){
			// (-1, -1) marks a node that has not been placed yet.
			point = new Point(-1, -1);
			dragPoint = new Point(-1, -1);
			// Assigns the field directly, so this 1x1 size skips the MinimumSize clamp in the Size
			// setter.
			size = new Size(1, 1);
			dragging = false;
			selected = false;
			foreColor = Color.Black;
			backColor = Color.LightGray;
			selectedColor = Color.FromArgb(255, 255, 123);
			foreColorARGB = foreColor.ToArgb();
			backColorARGB = backColor.ToArgb();
			selectedColorARGB = selectedColor.ToArgb();
			visible = true;
			child = new NodeList();

			id = "";
		}
		/// <summary>
		/// Nodeクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="id_">固有ID</param>
		public Node(string id_) : this()
		{
			id = id_;
		}

		/// <summary>
		/// ARGBの色のデータを色のデータに直します。
		/// </summary>
		public void resotreColors()
		{
			// Must run after deserializing, because only the ARGB ints survive XML; recurses
			// through children.
			foreColor = Color.FromArgb(foreColorARGB);
			backColor = Color.FromArgb(backColorARGB);
			selectedColor = Color.FromArgb(selectedColorARGB);

			foreach(Node tmp in child)
				tmp.resotreColors();
		}

		/// <summary>
		/// 一時的に子Nodeをキャッシュさせている場所に直します。（高速化のため）
		/// </summary>
		public virtual void replaceChildNode()
		{
		}

		/// <summary>
		/// pointの値が自分がリサイズできる箇所の領域と重なっているか確かめます。
		/// </summary>
		/// <param name="pt">指定する座標</param>
		/// <returns>重なってる辺の数。 N,E=0x1,0x2,0x4,0x8 右上は0xA</returns>
		public int resizeAreaContains(Point pt)
		{
			if(IsResize == false)return 0;
			int ret = 0;
			// Each edge band is 5 pixels deep.
			Rectangle rect = new Rectangle(this.Location ,new Size(this.Size.Width,5));

			//上を重ならないように
			if(rect.Contains(pt) && (this.ResizeIgnoreSide & RESIZE_SIDE_N) == 0)
			{
				ret += Node.RESIZE_SIDE_N;
			}
			//下を重ならないように
			rect.Location = new Point(this.Left, this.Bottom - 5);
			// Bands overlap at corners, so a point near the bottom-right gives S|E = 0xA.
			if(rect.Contains(pt) && (this.ResizeIgnoreSide & RESIZE_SIDE_S) == 0)
			{
				ret += Node.RESIZE_SIDE_S;
			}
			//左を重ならないように
			rect.Location = this.Location;
			rect.Size = new Size(5, this.Size.Height);
			if(rect.Contains(pt) && (this.ResizeIgnoreSide & RESIZE_SIDE_W) == 0)
			{
				ret += Node.RESIZE_SIDE_W;
			}
			//右を重ならないように
			rect.Location = new Point(this.Right - 5, this.Top);
			if(rect.Contains(pt) && (this.ResizeIgnoreSide & RESIZE_SIDE_E) == 0)
			{
				ret += Node.RESIZE_SIDE_E;
			}

			return ret;			 
		}

		/// <summary>
		/// 指定した辺と座標でリサイズします。
		/// このメソッド経由でリサイズすると親、子でリサイズを調節します。
		/// 親が任意で動かしたNodeでもリサイズのイベントは同じです。
		/// </summary>
		/// <param name="side">リサイズするときに割りあてられている定数</param>
		/// <param name="pt">リサイズ時のマウス座標</param>
		public virtual void resize(int side,Point pt)
		{
			if(isResize == false) return;

			// Any resize is passed up to the root, which resizes itself and its direct children
			// with the same side and point; grandchildren are not resized.
			if(parent != null)
			{
				//親にリサイズをゆだねる
				parent.resize(side,pt);
			}
			else
			{
				//自分のノードをリサイズ
				this._resize(side,pt);
				//子ノードをリサイズ
				foreach(Node tmp in child)
				{
					// Children get the same absolute mouse point, so each child's right or bottom
					// edge moves to that point rather than by the parent's delta.
					tmp._resize(side,pt);
				}
			}
			changeResizeCursor(side);

		}

		/// <summary>
		/// 指定した辺と座標でリサイズします。
		/// </summary>
		/// <param name="side">リサイズするときに割りあてられている定数</param>
		/// <param name="pt">リサイズ時のマウス座標</param>
		public virtual void _resize(int side,Point pt)
		{
			if(isResize == false) return;

			switch(side)
			{
				case RESIZE_SIDE_E:
					//幅を変更
					this.Size = new Size(this.Size.Width + (pt.X - this.Right), this.Size.Height);
					break;
				case RESIZE_SIDE_S:
					//高さを変更
					this.Size = new Size(this.Size.Width, this.Size.Height + (pt.Y - this.Bottom));
					break;
				case RESIZE_SIDE_E | RESIZE_SIDE_S:
					//右下
					//高さ幅を変更
					this.Size = new Size(this.Size.Width + (pt.X - this.Right), this.Size.Height + (pt.Y - this.Bottom));
					break;
				// N, W and these combinations make no size change; only E, S and E|S resize.
				case RESIZE_SIDE_N:
					break;
				case RESIZE_SIDE_N | RESIZE_SIDE_E | RESIZE_SIDE_S:
					break;
				case RESIZE_SIDE_W | RESIZE_SIDE_S:
					break;
			}
			changeResizeCursor(side);
		}

		/// <summary>
		/// pointの値に応じてカーソルの形を変更します。
		/// </summary>
		/// <param name="pt">指定する座標</param>
		public void changeResizeCursor(Point pt)
		{
			changeResizeCursor(resizeAreaContains(pt));
		}

		/// <summary>
		/// 重なっている辺に応じてカーソルの形を変更します。
		/// </summary>
		/// <param name="side">辺</param>
		public void changeResizeCursor(int side)
		{
			if(isResize == false) return;
			// Only E, S and E|S change the cursor; other sides leave it as it is.
			switch(side)
			{
				case Node.RESIZE_SIDE_E:
					Cursor.Current = Cursors.SizeWE;
					break;
				case Node.RESIZE_SIDE_S:
					Cursor.Current = Cursors.SizeNS;
					break;
				case Node.RESIZE_SIDE_S | Node.RESIZE_SIDE_E:
					Cursor.Current = Cursors.SizeNWSE;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// pointの値がNodeの領域と重なっているか確かめます。
		/// </summary>
		/// <param name="point">指定する座標</param>
		/// <returns>重なっているならTrue</returns>
		public virtual bool NodeContains(Point point)
		{
			// Hidden nodes are never hit, so clicks pass through to whatever lies beneath.
			if(visible)
			{
				Rectangle rect = new Rectangle(this.Location, this.Size);
				return rect.Contains(point);
			}
			return false;
		}

		/// <summary>
		/// recの値がNodeの領域と重なっているか確かめます。
		/// </summary>
		/// <param name="rec">指定する矩形</param>
		/// <returns>重なっているならTrue</returns>
		public virtual bool NodeIntersectsWith(Rectangle rec)
		{
			if(visible)
			{
				Rectangle rect = new Rectangle(this.Location, this.Size);
				return rect.IntersectsWith(rec);
			}
			return false;
		}

		/// <summary>
		/// ドラッグされているか調べます。
		/// </summary>
		/// <returns>ドラッグならTrue</returns>
		public bool IsDragging()
		{
			return dragging;
		}

		/// <summary>
		/// 指定した座標でドラッグを開始します。
		/// このメソッド経由でドラッグすると親、子でドラッグを調節します。
		/// 親が任意で動かしたNodeでもドラッグのイベントは同じです。
		/// このメソッドを使用後は必ずEndDragメソッドを呼んでください。
		/// </summary>
		/// <param name="pt">指定する座標</param>
		public virtual void BeginDrag(Point pt)
		{
			// As with resize, dragging goes to the root, and only the root and its direct children
			// get _BeginDrag and _Drag.
			if(parent != null)
			{
				//親にドラッグをゆだねる
				parent.BeginDrag(pt);
			}
			else
			{
				//自分のノードをドラッグ
				this._BeginDrag(pt);
				//子ノードをドラッグ
				foreach(Node tmp in child)
				{
					tmp._BeginDrag(pt);
				}
			}
		}

		/// <summary>
		/// 指定した座標でドラッグを開始します。
		/// このメソッドを使用後は必ずEndDragメソッドを呼んでください。
		/// </summary>
		/// <param name="pt">指定する座標</param>
		public void _BeginDrag(Point pt)
		{
			// Stores the grab offset from the top-left, so with the node at (100,50) and a grab at
			// (110,60) the offset is (10,10) and _Drag keeps it.
			dragPoint.X = pt.X - point.X;
			dragPoint.Y = pt.Y - point.Y;
			dragging = true;
		}

		/// <summary>
		/// ドラッグを終了します。
		/// このメソッド経由でドラッグを終了すると親、子でドラッグの終了を調節します。
		/// 親が任意で動かしたNodeでもドラッグのイベントは同じです。
		/// </summary>
		public void EndDrag()
		{
			if(parent != null)
			{
				//親にドラッグをゆだねる
				parent.EndDrag();
			}
			else
			{
				//自分のノードをドラッグ
				this._EndDrag();
			}
		}

		/// <summary>
		/// ドラッグを終了します。
		/// </summary>
		public void _EndDrag()
		{
			dragging = false;
			dragPoint = new Point(-1, -1);
			// Unlike BeginDrag, ending recurses through all descendants.
			foreach(Node tmp in child) tmp._EndDrag();
		}

		/// <summary>
		/// 指定した座標にドラッグします。
		/// このメソッド経由でドラッグすると親、子でドラッグを調節します。
		/// 親が任意で動かしたNodeでもドラッグのイベントは同じです。
		/// </summary>
		/// <param name="pt">指定する座標</param>
		public virtual void Drag(Point pt)
		{
			if(parent != null)
			{
				//親にドラッグをゆだねる
				parent.Drag(pt);
			}
			else
			{
				//自分のノードをドラッグ
				this._Drag(pt);
				//子ノードをドラッグ
				foreach(Node tmp in child)
				{
					tmp._Drag(pt);
				}
			}
		}

		/// <summary>
		/// ドラッグします。
		/// </summary>
		public void _Drag(Point pt)
		{
			// Uses the offset from _BeginDrag; calling this without _BeginDrag uses the (-1,-1)
			// offset.
			point.X = pt.X - dragPoint.X;
			point.Y = pt.Y - dragPoint.Y;
			return ;
		}

		/// <summary>
		/// Nodeの描画をします。
		/// </summary>
		/// <param name="g"></param>
		public virtual void Draw(System.Drawing.Graphics g)
		{
			// Base drawing only recurses; derived nodes draw themselves and can call this for
			// children.
			if(this.Visible)
			{
				foreach(Node tmp in this.Child)
				{
					tmp.Draw(g);
				}
			}
			return ;
		}

		/// <summary>
		/// Nodeの印刷をします。
		/// </summary>
		/// <param name="g"></param>
		/// <param name="magnification">拡大率</param>
		public virtual void Print(Graphics g, float magnification)
		{
			if(this.Visible)
			{
				foreach(Node tmp in this.Child)
				{
					tmp.Print(g, magnification);
				}
			}
			return ;
		}

		/// <summary>
		/// Nodeの後始末をします。
		/// </summary>
		public virtual void Destroy()
		{}


		/// <summary>
		/// Nodeの子を増やします。
		/// </summary>
		/// <param name="child_"></param>
		public virtual void AddChild(Node child_)
		{
			// The ID is the NodeList lookup key, so an empty one is refused.
			if(child_.ID == "")throw new ArgumentException("IDが空です。");
			child_.Parent = this;
			// Parent is set before Add so the child's drag and resize calls go up to this node.
			child.Add(child_);
		}

		/// <summary>
		/// Nodeの子を削除します。
		/// </summary>
		/// <param name="child_"></param>
		public virtual void RemoveChild(Node child_)
		{
			child_.Parent = null;
			Child.Remove(child_);
		}

		/// <summary>
		/// Nodeの描画情報をリセットします。
		/// </summary>
		public virtual void Invalidate()
		{
			if(image != null)
			{
				// The color setters call this too, so a new color disposes the cached image.
				image.Dispose();
				image = null;
			}
		}

		/// <summary>
		/// ディープコピーを行います。
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// The copy keeps ID, location, size, children and colors; children are cloned with
			// their IDs, so AddChild accepts them.
			Node node = new Node();
			node.ID = this.ID;
			node.Location = this.Location;
			node.Size = this.Size;
			foreach(Node tmp in this.Child)
				node.AddChild((Node)tmp.Clone());

			node.ForeColor = this.ForeColor;
			node.BackColor = this.BackColor;
			node.SelectedColor = this.SelectedColor;

			return node;
		}
	}
}
