namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Device type byte of a ThermoInfo frame.
	/// </summary>
	public enum DeviceTypeEnum : byte
	{
	}
}
