/*
 * Carries the connector being removed to DeleteConnector handlers; ConnectorList.RemoveAt raises
 * the event while the connector is still in the list.
 */
using System;
using ElriBex.ChartControl.Connectors;

namespace ElriBex.ChartControl.Events
{
	public class DeleteConnectorEventArgs : EventArgs
	{
		private readonly Connector con;
		public Connector DeleteConnector
		{ get{ return con; } }

		/// <summary>
		/// DeleteConnectorEventHandler のコンストラクタです。
		/// </summary>
		public DeleteConnectorEventArgs( Connector con)
		{
			this.con = con;
		}

	}
}
