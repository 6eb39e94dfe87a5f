/*
 * Categories of persistence failures, from generic errors to missing entities and uniqueness
 * violations.
 */
namespace CalraVia.IRSplit.Entities.Persistence
{
	public enum ePersistenceExceptionType : int
	{
		Generic = 0,
		TableKeysExcpetion,
		BrandNotFound,
		ModelNotFound,
		WaveFormNotFound,
		PersistenceError,
		UniqueKeyViolation,
		UniqueViolation,
		ModelAlreadyExist,
		Unknown
	}
}
