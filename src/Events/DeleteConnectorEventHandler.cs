namespace ElriBex.ChartControl.Events
{
	/// <summary>
	/// DeleteConnectorEventHandler
	/// </summary>
	public delegate void DeleteConnectorEventHandler(object sender, DeleteConnectorEventArgs e);
}
