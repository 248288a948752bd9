/*
 * Keeps the chart's connectors in an ArrayList, together with an ID-keyed Hashtable for lookup and
 * a separate list of selected connectors; the add and remove overrides keep the three in step.
 * DrawList recomputes every endpoint before painting and paints selected connectors last, so they
 * sit on top. The hit tests scan the whole list and take the last match. A mouse drag runs through
 * ContainsDragList, which selects the hit connector and starts its drag, then DraggingList and
 * EndDragList, which act only on selected connectors that are dragging.
 */
using System;
using System.Collections;
using System.Drawing;
using ElriBex.ChartControl.Events;

namespace ElriBex.ChartControl.Connectors
{
	/// <summary>
	/// 全ての連結線は、
	/// </summary>
	public class ConnectorList : ArrayList
	{
		#region イベント
		/// <summary>連結線リストから連結線を削除した時に発生させます。</summary>
		public event DeleteConnectorEventHandler DeleteConnector;
		#endregion


		#region メンバ変数

		/// <summary>選択中の連結線のリストです。</summary>
		private ArrayList selectConnector;

		/// <summary>
		/// IDをキーにしたConnectorのハッシュです。
		/// </summary>
		protected Hashtable connectorHash;

		/// <summary>連結線が重複した場合の情報を記憶するメッセージハッシュです。</summary>
		private Hashtable conflictList;

		#endregion


		#region Addmethod

		/// <summary>Connectorを追加します。</summary>
		public override int Add( object obj)
		{
			if( !(obj is ConnectorInterface))throw new NotSupportedException( "Connectorクラス以外のオブジェクトを追加しようとしました。");

			// A second connector with the same ID replaces the first in the hash while both stay
			// in the list, so FindConnector returns the later one and removing either of them
			// drops the shared entry.
			connectorHash[((Connector)obj).ID] = obj;

			return base.Add( obj);
		}

		/// <summary>Connectorを削除します。</summary>
		public override void RemoveAt( int index)
		{
			Connector connector = (Connector)this[index];

			if( connector == null)
			{
				throw new NotSupportedException( "存在しないconnectorを削除しようとしました。");
			}

			//選択していたら選択リストから削除
			ClearSelectConnector( connector);

			connectorHash.Remove( connector.ID);

			// Handlers run before base.RemoveAt, so the connector is still in the list while they
			// run. Remove(object) raises the event too, as ArrayList.Remove calls RemoveAt.
			if( DeleteConnector != null)DeleteConnector( this, new DeleteConnectorEventArgs( connector));
			base.RemoveAt( index);
		}

		/// <summary>Connectorを削除します。</summary>
		public override void Remove( object obj)
		{
			// Anything other than a Connector throws NotSupportedException before the selection
			// list or hash is touched.
			if( !(obj is Connector))throw new NotSupportedException( "connectorクラス以外のオブジェクトを削除しようとしました。");

			Connector connector = (Connector)obj;

			//選択していたら選択リストから削除
			ClearSelectConnector( connector);

			connectorHash.Remove( connector.ID);
			// The hash entry for this ID has already been removed even if obj turns out not to be
			// in the list.
			base.Remove( connector);
		}

		/// <summary>全てのConnectorを削除します。</summary>
		public override void Clear()
		{
			// Clears the Selected flag on every connector first; unlike RemoveAt, this raises no
			// DeleteConnector event.
			AllClearSelectConnector();

			connectorHash.Clear();

			conflictList.Clear();
			
			base.Clear();
		}

		#endregion


		#region Find method

		/// <summary>IDからConnectorを探します。</summary>
		public Connector FindConnector( Connector connector)
		{
			return FindConnector( connector.ID);
		}

		/// <summary>IDからConnectorを探します。</summary>
		public Connector FindConnector( string ID)
		{
			// Hashtable returns null for a missing key, so an unknown ID gives null; a null ID
			// throws ArgumentNullException.
			return (Connector)connectorHash[ID];
		}

		#endregion


		#region 描画メソッド

		/// <summary>連結線を描画します。</summary>
		virtual public void DrawList( Graphics g)
		{
			// Endpoints are recomputed on every draw, so node moves and ConflictCount changes show
			// without a separate call.
			initConnectPointList();

			//描画順を決めるため、一時的にリストを作る
			ArrayList tmpArray = new ArrayList();

			//描画順を決める
			foreach( Connector connector in this)
			{
				if( connector.Selected)
				{
					// Held back and drawn after the others so selected lines paint over unselected
					// ones.
					tmpArray.Add( connector);
				}
				else
				{
					connector.Draw( g);
				}
			}

			//描画順のために理想したリストはここで描画
			foreach( Connector connector in tmpArray)
				connector.Draw( g);
		}

		/// <summary>印刷をします。</summary>
		virtual public void PrintList( Graphics g)
		{
			DrawList( g);			
		}

		/// <summary>
		/// Connectorの端を描く座標を初期化します。
		/// </summary>
		public void initConnectPointList()
		{
			foreach( Connector connector in this)
			{
				connector.initConnectPoint();
			}
		}

		/// <summary>指定された座標がConnectorの座標の判定内に入っているかどうか調べます。</summary>
		/// <returns>ヒットしたconnector</returns>
		public Connector ContainsList( Point pt)
		{
			Connector connector = null;
			foreach( Connector o in this)
			{
				//指定ポイントがconnectorに含まれているか
				if( o.ConnectorContains( pt))
				{
					// There is no break, so a later hit replaces an earlier one; null is returned
					// when nothing is in range.
					connector = o;
				}
			}
			return connector;
		}

		/// <summary>ドラッグ用コネクタ上の座標を含むかどうかを取得します。</summary>
		/// <returns>含んだノードの数を connectorの座標判定数を返す</returns>
		public int ContainsDragList( Point point)
		{
			int hitCount = 0;
			Connector resultConnector = null;
			//foreachはコレクション操作NG
			foreach( Connector o in this)
			{
				if( o.ConnectorContains( point))
				{
					resultConnector = o;
					hitCount++;
				}
			}
			// Only the last line hit is selected and starts dragging, but the count includes every
			// hit. It is added to selectConnector only if it is not listed already.
			if( resultConnector != null)
			{
				resultConnector.Selected = true;
				resultConnector.BeginDrag( point);
				if( !selectConnector.Contains( resultConnector))selectConnector.Add( resultConnector);
			}

			return hitCount;
		}

		/// <summary>ドラッグ中のコネクタを移動します。</summary>
		/// <returns>ドラッグ中のコネクタの数を返す</returns>
		public int DraggingList( Point point)
		{
			int draggingConnectorCount = 0;
			// Only the selection list is scanned, so a dragging connector that is not selected is
			// skipped.
			foreach( Connector o in selectConnector)
			{
				if( o.IsDragging())
				{
					o.Drag( point);
					draggingConnectorCount++;
				}
			}
			return draggingConnectorCount;
		}

		/// <summary>ドラッグ中のコネクタのドラッグを終了します。</summary>
		/// <returns>ドラッグ中のコネクタの数を返す</returns>
		public int EndDragList()
		{
			int draggingConnectorCount = 0;
			foreach( Connector o in selectConnector)
			{
				if( o.IsDragging())
				{
					o.EndDrag();
					draggingConnectorCount++;
				}
			}
			return draggingConnectorCount;
		}

		#endregion
		
		#region 選択用メソッド

		/// <summary>指定したconnectorの選択状態を切り替えます。</summary>
		public void toggleSelectConnector( Connector connector)
		{
			toggleSelectConnector( connector.ID);
		}

		/// <summary>指定した ID のconnectorの選択状態を切り替えます。</summary>
		public void toggleSelectConnector( string ID)
		{
			// An ID that is not in the hash is ignored.
			if( connectorHash.Contains( ID))
			{
				Connector connector = (Connector)connectorHash[ID];

				int isDeleted = 0;
				for( int i = 0; i < selectConnector.Count; i++)
				{
					//選択済みだったらリストから外して抜けます。
					if( ((Connector)selectConnector[i]).ID.Equals( connector.ID))
					{
						isDeleted = 1;
						connector.Selected = false;
						selectConnector.RemoveAt( i);
						break;
					}
				}
				
				//選択済みじゃなかった場合はリストに追加
				if( isDeleted == 0)
				{
					selectConnector.Add( connector);
					connector.Selected = true;
				}
			}
		}


		/// <summary>指定したconnectorが選択リストに含まれているかどうかを取得します。</summary>
		/// <returns>含まれていたらtrueの値を返す</returns>
		public bool FindSelectconnector( Connector connector)
		{
			return FindSelectconnector( connector.ID);
		}

		/// <summary>指定した ID が選択リストに含まれているかどうかを取得します。</summary>
		/// <returns>含まれていたらtrueの値を返す</returns>
		public bool FindSelectconnector( string ID)
		{
			foreach( Connector connector in selectConnector)
			{
				if( connector.ID.Equals( ID))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>指定した connectorを非選択にします。</summary>
		public void ClearSelectConnector( Connector connector)
		{
			ClearSelectConnector( connector.ID);
		}

		/// <summary>指定した ID の connectorを非選択にします。</summary>
		public void ClearSelectConnector( string ID)
		{
			// Matches by ID and stops at the first match, so only one entry is removed.
			for( int i = 0; i < selectConnector.Count; i++)
			{
				if( ((Connector)selectConnector[i]).ID.Equals( ID))
				{
					((Connector)selectConnector[i]).Selected = false;
					selectConnector.RemoveAt( i);
					return;
				}
			}
		}

		/// <summary>全てのconnectorを非選択にします。</summary>
		public void AllClearSelectConnector()
		{
			// Resets every connector in the list, not only the ones in the selection list.
			foreach( Connector o in this) o.Selected = false;
			selectConnector.Clear();
		}

		/// <summary>選択リストを取得します。</summary>
		/// <returns>選択リストを返す</returns>
		public ArrayList getSelectList()
		{
			// Returns the internal list itself, not a copy, so changes made through it change the
			// selection.
			return selectConnector;
		}
		#endregion
		
		#region コンストラク

		public ConnectorList()
		{
			// Every other member uses these collections, so they must exist before Add, Clear or
			// any selection method runs.
			selectConnector = new ArrayList();
			connectorHash = new Hashtable();
			conflictList = new Hashtable();
		}

		#endregion
	}
}
