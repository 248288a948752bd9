using System.Drawing;

namespace ElriBex.ChartControl.Connectors
{
	/// <summary>
	/// コネクターの側面定義
	/// </summary>
	public enum ConnectionSide
	{
		/// <summary>
		/// 上
		/// </summary>
		Top,
		/// <summary>
		/// 下
		/// </summary>
		Bottom,
		/// <summary>
		/// 左
		/// </summary>
		Left,
		/// <summary>
		/// 右
		/// </summary>
		Right
	};

	/// <summary>
	/// 基本となるコネクターです。
	/// </summary>
	public interface ConnectorInterface
	{
		/// <summary>
		///　コネクターが存在する領域に座標が含まれるか
		/// </summary>
		bool ConnectorContains(Point point);
		/// <summary>
		/// ドラッグ中か
		/// </summary>
		bool IsDragging();
		/// <summary>
		/// ドラッグ開始ポインターに保管データ
		/// </summary>
		void BeginDrag(Point pt);
		/// <summary>
		/// ドラッグ終了ポインターに保管データ破棄
		/// </summary>
		void EndDrag();
		/// <summary>
		/// ドラック処理　呼び出し後、ドラッグ座標ポインターの位置が数値が上書きされます。
		/// </summary>
		void Drag(Point pt);
		/// <summary>
		/// コネクター描画処理
		/// </summary>
		void Draw(Graphics g);
		/// <summary>
		/// コネクター印刷描画処理
		/// </summary>
		void Print(Graphics g);
		/// <summary>
		/// コネクター破棄時に行う処理
		/// </summary>
		void Destroy();
		/// <summary>
		/// ポインタの座標とコネクターの始点から終点のストレートラインの距離
		/// </summary>
		float distFromPoint(Point pt);
	}
}
