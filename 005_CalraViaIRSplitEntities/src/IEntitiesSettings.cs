/*
 * Settings read by entities, including whether StandaloneModel.AddWaveForm rejects duplicates.
 */
namespace CalraVia.IRSplit.Entities
{
	public interface IEntitiesSettings
	{
		double WaveMatchTolerancePerc { get; }

		bool CheckWaveUniquenessOnAdding { get; }
	}
}
