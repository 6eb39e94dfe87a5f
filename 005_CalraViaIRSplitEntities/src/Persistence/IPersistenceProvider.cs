/*
 * Groups the persisters for models, brands, waveforms and tag types behind one injectable object.
 */
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities.Persistence
{
	public interface IPersistenceProvider
	{
		IModelPersister ModelPersister { get; }
		IBrandPersister BrandPersister { get; }
		IWaveFormPersister WaveFormPersister { get; }
		ITagTypePersister TagTypePersister { get; }
	}
}
