using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElriBex.ChartControl.DrawGraphics
{
	///<summary>チャート描画管理クラス</summary>
	/// 
	///<remarks>
	/// バッファダブルバッファリングする要素を描画する際、Galdero.Draw( Graphics g)で呼び出すとダブルバッファリングし描画します。
	/// 
	/// 使い方
	///1)ダブルバッファリングする場合は、要素描画処理の段階でGraphicsManagerクラスインスタンスを生成してください。
	///  GraphicsManager gmgr = new GraphicsManager();
	/// 
	///	2)Elemetクラスを継承していない場合はGraphics gmgr.CreateBuffer( Graphics g, int width, int height)を呼び出す
	/// GraphicsManagerクラスのCreateBufferメソッド
	/// このメソッドでは、引数で渡された画面のgraphicsと画面の幅と高さを指定して描画するバッファを作成しgraphicsで渡してください。
	/// 
	/// 
	///	2')Elemetクラスを継承して、gmgr.IsDrawAll()がfalse場合は今まで通りElemetのDrawメソッド
	/// 
	/// Drawメソッドの実体は内部描画メソッドDrawSelfで、Drawメソッドの最初に GraphicsManager#CreateBufferを呼びGraphicsManager#gにバッファを作成し、その後は常にGraphicsManager#gに描画する*
	/// 
	/// 
	/// 3)表示画面に描画するにはpublic void Draw( Graphics g)メソッドを呼びだすと自動的にダブルバッファリングし描画します。
	/// </remarks>
	public class GraphicsManager
	{
		#region private変数

		/// <summary>ダブルバッファリングに使用するグラフィクスのコピーです。</summary>
		private Graphics graphics = null;

		/// <summary>ダブルバッファリングに使用する描画バッファです。</summary>
		private Bitmap memoryBitmap = null;

		#endregion


		#region public変数

		/// <summary>バッファの幅のコピーです。</summary>
		public int width;

		/// <summary>バッファの高さのコピー。</summary>
		public int height;
		#endregion


		#region メソッド

		/// <summary>コンストラクタです。</summary>
		public GraphicsManager()
		{
			width = height = 0;
		}

		/// <summary>引数で渡されたウインドウの画面に描画するバッファーを作成します。</summary>
		/// <param name="g">画面のgraphics</param>
		/// <param name="width">画面の幅</param>
		/// <param name="height">画面の高さ</param>
		/// <returns>作成に成功したならtrue</returns>
		public bool CreateBuffer( Graphics g, int width, int height)
		{
			//引数の値が正しいか判定
			if( width == 0 || height == 0)
			{
				// A zero size leaves the existing buffer and the stored size untouched. Negative
				// sizes are not rejected here.
				return false;
			}

			//バッファが作成できていないか、サイズが変更された場合は、
			//バッファを作りなおす。
			if( width != this.width || height != this.height || memoryBitmap == null) 
			{ 
				//現在作成済みのバッファの解放と、サイズを設定
				if( memoryBitmap != null) 
				{ 
					memoryBitmap.Dispose(); 
					memoryBitmap = null;
				}
				if( graphics != null) 
				{ 
					graphics.Dispose(); 
					graphics = null;
				}
				this.width = width; 
				this.height = height;

				//画面のGraphicsに対応した描画バッファを作成する 
				memoryBitmap = new Bitmap( width, height); 
				// The Graphics wraps this bitmap and is disposed before the bitmap is replaced.
				graphics = Graphics.FromImage( memoryBitmap);
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;//スムージング(アンチエイリアス)有効

			}
			return true;
		}

		/// <summary>描画メソッドです。</summary>
		/// <param name="g">引数で渡されたGraphicsの画面にバッファを描画する</param>
		public void Draw( System.Drawing.Graphics g)
		{
			if( memoryBitmap != null)
			{
				g.DrawImage(
					memoryBitmap,
					new Rectangle(0, 0, width, height),	//描画先
					0, 0, width, height,				//描画元
					GraphicsUnit.Pixel);				//描画元の単位
			}
		}

		/// <summary>スクロール位置によって指定された範囲のみ描画</summary>
		/// <param name="g">引数で渡されたGraphicsの画面にバッファを描画する</param>
		/// <param name="drawRec">drawRecに指定された範囲内だけ画面に描画する</param>
		public void Draw( System.Drawing.Graphics g, Rectangle drawRec)
		{
			if( memoryBitmap != null)
			{
				// The same rectangle is used as source and destination, so the visible area is
				// copied from the buffer one to one.
				g.DrawImage( memoryBitmap, drawRec, drawRec, GraphicsUnit.Pixel);
			}
		}

		//*****************************************************
		//拡大表示時のスクロールバーのスルスル動きの対策
		//*****************************************************		
		/// <summary>描画メソッドです。</summary>
		/// <param name="g">引数で渡されたGraphicsの画面にバッファを描画する</param>
		/// <param name="drawSrcRec">描画元の範囲</param>
		/// <param name="drawScale">描画範囲のスケール(倍率)</param>
		/// <param name="drawDstRec">引数で渡されたdrawDstRecに指定された範囲内だけ画面表示するバッファを描画する</param>
		public void Draw( Graphics g, Rectangle drawDstRec, Rectangle drawSrcRec, float drawScale)
		{
			if( memoryBitmap != null)
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				// A source of width/scale pixels is stretched over drawDstRec, which zooms by
				// drawScale. For example, at scale 2 a 400-pixel wide area shows 200 buffer
				// pixels.
				g.DrawImage( 
					memoryBitmap,
					drawDstRec,							//描画先
					drawSrcRec.Left, drawSrcRec.Top, drawDstRec.Width / drawScale, drawDstRec.Height / drawScale, //描画元
					GraphicsUnit.Pixel);
				// Any part of the destination beyond the scaled image is filled light gray, so
				// stale pixels do not show at its right or bottom edge.
				if( drawDstRec.Width > drawSrcRec.Width * drawScale)g.FillRectangle( Brushes.LightGray, drawSrcRec.Width * drawScale, 0f,  drawDstRec.Width - drawSrcRec.Width * drawScale, drawDstRec.Height);
				if( drawDstRec.Height > drawSrcRec.Height * drawScale)g.FillRectangle( Brushes.LightGray, 0f, drawSrcRec.Height * drawScale,  drawSrcRec.Width * drawScale, drawDstRec.Height - drawSrcRec.Height * drawScale);
			}
		}


		/// <summary>バッファが作成できているかどうかを取得します。</summary>
		/// <returns>作成できていたらtrueを返す</returns>
		public bool IsDraw()
		{
			// This reports true once a buffer exists, even if nothing has been drawn into it.
			return graphics != null;
		}
		#endregion


		#region プロパティ

		/// <summary>バッファのコピーを取得します。</summary>
		public Graphics g
		{
			get{ return graphics;}
		}
		#endregion

		public void saveImageToFile(string file)
		{
			// Throws if no buffer has been created yet.
			memoryBitmap.Save(file);
		}

	}

}
