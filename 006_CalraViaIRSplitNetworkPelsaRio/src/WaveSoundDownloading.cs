using CalraVia.IRSplit.Network.PelsaRio.Settings;

namespace CalraVia.IRSplit.Network.PelsaRio
{
	/// <summary>
	/// Ok is 101 so success stays apart from the error codes 0 to 4.
	/// </summary>
	public enum eAcquisitionResult : ushort
	{
		/// <summary>
		/// IR file size is too big
		/// </summary>
		NotEnoughSpace = 0,
		/// <summary>
		/// IR code duration is too long
		/// </summary>
		SymbolTooLong = 1,
		/// <summary>
		/// IR code duration is too short
		/// </summary>
		SymbolTooShort = 2,
		/// <summary>
		/// Unexpected error
		/// </summary>
		UnexpectedError = 3,
		/// <summary>
		/// Acquisition timeout expired
		/// </summary>
		Timeout = 4,
		/// <summary>
		/// Acquisition has been completed successfully
		/// </summary>
		Ok = 101,
	}

	public enum eWavePlayBackPhase
	{
		TransferBack = 1,
		PlayBack = 2
	}

	/// <summary>
	/// Numbered from 1; OperationPhase reports these values as int.
	/// </summary>
	internal enum eWaveFormUploadPhase
	{
		StartWaveCapture = 1,
		CancelWaveCapture = 2,
		WaitForIrStreamAcquired = 3,
		WaveUploading = 4,
	}
}
