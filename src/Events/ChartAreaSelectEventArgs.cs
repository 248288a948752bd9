using System.Drawing;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// mouseのどラッグにより図を囲んで選択した場合に使用
	/// </summary>
	public class ChartAreaSelectEventArgs
	{
		/// <summary>
		/// The rectangle dragged out with the mouse, kept exactly as it was passed in.
		/// </summary>
		Rectangle rec;

		/// <summary>
		/// 囲んで選択したRectangleを取得
		/// </summary>
		/// <returns>囲んで選択したRectangle</returns>
		public Rectangle SelectArea { get { return rec; } }

		/// <summary>
		/// ChartAreaSelectEventArgs クラスのコンストラクタです。
		/// </summary>
		/// <param name="rec_">囲んで選択したRectangleを設定</param>
		public ChartAreaSelectEventArgs( System.Drawing.Rectangle rec_)
		{
			rec = rec_;
		}
	}
}
