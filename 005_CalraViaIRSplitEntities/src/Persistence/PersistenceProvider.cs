/*
 * Static holder for the single IPersistenceProvider that entities use for storage.
 */
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities.Persistence
{
	public static class PersistenceProvider
	{
		#region Private members
		private static IPersistenceProvider m_provider;
		#endregion

		#region Public functions
		/// <summary>
		/// Must run before any entity reads CurrentProvider; a later call replaces the provider for
		/// every caller.
		/// </summary>
		public static void Inject(IPersistenceProvider provider)
		{
			m_provider = provider;
		}

		public static IPersistenceProvider CurrentProvider
		{
			get
			{
				// Fails the precondition check while no provider has been injected.
				Check.ValidateNotNullPrecondition(m_provider, "Persistent provider not initialized");
				return m_provider;
			}
		}
		#endregion
	}
}
