using System.Drawing;

namespace ElriBex.ChartControl.Nodes
{
	/// <summary>
	/// 基本となるノードです。
	/// </summary>
	public interface NodeInterface
	{
		/// <summary>
		/// ノードが存在する領域に座標が含まれるか
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		bool NodeContains(Point point);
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
		/// ノード描画処理
		/// </summary>
		/// <param name="g"></param>
		void Draw(Graphics g);
		/// <summary>
		/// ノード破棄時に行う処理
		/// </summary>
		void Destroy();
		/// <summary>
		/// 子ノードの追加
		/// </summary>
		void AddChild(Node node);
		/// <summary>
		/// 子ノードの削除
		/// </summary>
		void RemoveChild(Node node);
		/// <summary>
		/// ノードの描画リセット
		/// </summary>
		void Invalidate();
	}
}
