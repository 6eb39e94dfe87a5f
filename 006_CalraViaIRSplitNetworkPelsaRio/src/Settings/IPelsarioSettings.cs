/*
 * Exposes the read-only model, brand and line codes that a settings provider must supply.
 */
namespace CalraVia.IRSplit.Network.PelsaRio.Settings
{
	public interface IPelsarioSettings
	{
		ushort ObjectModel { get; }
		byte BrandCode { get; }
		byte LineCode { get; }
	}
}
