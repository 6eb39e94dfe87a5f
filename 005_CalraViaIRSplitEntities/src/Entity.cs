using System;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
	/// <summary>
	/// Base class for the entity pattern, containing the Id property
	/// </summary>
	abstract public class Entity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Entity"/> class.
		/// </summary>
		/// <remarks>Contracts asserted are Preconditions</remarks>
		/// <param name="id">Identifier of the entity, greater than zero.</param>
		/// <param name="guid">Global unique identifier of the entity, not empty.</param>
		public Entity(int id, Guid guid)
		{
			// Ids must be positive and the Guid non-empty.
			Check.ValidatePrecondition(id > 0);
			Check.ValidateNotNullPrecondition(guid);
			Check.ValidatePrecondition(guid != System.Guid.Empty);

			m_id = id;
			m_guid = guid;
		}

		public abstract eEntityType EntityType { get; }

		#region Properties
		/// <summary>
		/// Gets the unique identifier of the entity.
		/// </summary>
		public int Id
		{
			get
			{
				return m_id;
			}
		}

		/// <summary>
		/// Returns the Global Unique Identificator of this entity (legacy of CacheModel)
		/// </summary>
		public Guid GUID
		{
			get { return m_guid; }
		}
		#endregion

		#region Private Fields

		readonly protected int m_id;
		readonly protected Guid m_guid;
		#endregion
	}
}
