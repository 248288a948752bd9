using System;
using System.Windows.Forms;

namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// I/F ConnectorのmouseClickイベントハンドラーの引数
	/// </summary>
	public class ConnectorClickEventArgs : System.EventArgs
	{
		/// <summary>
		/// The connector that was clicked and the mouse state of the click. Either may be null.
		/// </summary>
		ElriBex.ChartControl.Connectors.Connector con;
		MouseEventArgs e;

		/// <summary>
		/// ConnectorClickEventArgs（クリックしたのコネクタ,マウス状態）を取得
		/// </summary>
		/// <remarks>
		/// クラスのコンストラクタです。
		/// </remarks>
		public ConnectorClickEventArgs( Connectors.Connector con_, MouseEventArgs e_)
		{
			con = con_;
			e = e_;
		}
	
		/// <summary>
		/// マウス状態
		/// </summary>
		/// <returns>それに当たるマウス状態</returns>
		public MouseEventArgs MouseEvent{ get { return e; } }
	
		/// <summary>
		/// クリックしたのコネクタ
		/// </summary>
		/// <returns>クリックしたのコネクタ</returns>
		public Connectors.Connector Connector{ get{ return con; } }
	}
}
