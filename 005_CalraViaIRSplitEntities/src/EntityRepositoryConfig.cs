/*
 * Holds an entities settings object and a localizer, both null-checked on construction and exposed
 * read-only.
 */
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
	public class EntityRepositoryConfig
	{
		private readonly IEntitiesSettings m_settings;
		private readonly IEntitiesLocalizer m_localizer;

		public EntityRepositoryConfig(IEntitiesSettings settings, IEntitiesLocalizer localizer)
		{
			Check.ValidateNotNullPrecondition(settings);
			Check.ValidateNotNullPrecondition(localizer);

			m_localizer = localizer;
			m_settings = settings;
		}

		/// <summary>
		/// Chains to the main constructor, so settings still gets its null check and each instance
		/// gets its own DefaultLocalizer.
		/// </summary>
		public EntityRepositoryConfig(IEntitiesSettings settings) : this(settings, new DefaultLocalizer())
		{
		}

		public IEntitiesSettings Settings
		{
			get { return m_settings; }
		}

		public IEntitiesLocalizer Localizer
		{
			get { return m_localizer; }
		}
	}
}
