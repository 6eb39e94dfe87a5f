namespace CalraVia.IRSplit.Network.PelsaRio
{
	/// <summary>
	/// Phases of the connect check; the first state (TryConnectState) reports 0.
	/// </summary>
	internal enum eTryConnectPhase
	{
		ObjectModelRequest = 1,
	}
}
