/*
 * Brand entity that owns a list of models, loaded lazily from the current persistence provider the
 * first time Models is read. Adding, importing and removing a model update the in-memory list,
 * then the ModelPersister, then raise the EntityRepository event, in that sequence. Renaming
 * persists through BrandPersister and raises a changed event. A provider must be injected into
 * PersistenceProvider before any model or name operation runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities.Persistence;

namespace CalraVia.IRSplit.Entities
{
	public class Brand : Entity
	{
		#region Private members
		private string m_name;
		/// <summary>
		/// Set once Models has filled m_models from the persister; while false, the next read of
		/// Models clears the list and reloads it.
		/// </summary>
		private bool m_modelsLoaded;
		private readonly List<Model> m_models;
		private readonly eDatabaseType m_databaseType;
		#endregion

		#region Constructors
		public Brand(int id, Guid guid, string name, eDatabaseType databaseType) : base(id, guid)
		{
			m_name = name;
			m_databaseType = databaseType;
			m_models = new List<Model>();
		}
		#endregion

		#region Private functions
		/// <summary>
		/// Reads Models only for its side effect of triggering the lazy load.
		/// </summary>
		private void _ForceModelsLoading()
		{
			var models = Models;
		}

		/// <summary>
		/// Loads the models first, so a later first read of Models cannot Clear away the model
		/// added here; the id comes from ModelPersister before the in-memory add, database insert
		/// and added event.
		/// </summary>
		private Model _AddModel(Guid guid, string name)
		{
			// Force models loading
			_ForceModelsLoading();

			// Insert model in memory
			int id = PersistenceProvider.CurrentProvider.ModelPersister.GetNextId();
			Model model = new Model(id, guid, name, this);
			m_models.Add(model);

			// Insert model in database
			PersistenceProvider.CurrentProvider.ModelPersister.Insert(model, this);

			// Raise event
			Singleton<EntityRepository>.Instance.RaiseEntityAddedEvent(model);
			return model;
		}
		#endregion

		#region Public methods
		public Model TryGetModel(Guid modelGuid)
		{
			IEnumerable<Model> models = Models.Where(m => m.GUID == modelGuid);

			int count = models.Count();
			// More than one model with the same GUID breaks the invariant; zero matches fall
			// through to null.
			Check.ValidateInvariant(count <= 1);

			if(count == 1)
			{
				return models.First();
			}

			return null;
		}
		#endregion

		#region Properties
		public eDatabaseType DatabaseType 
		{
			get
			{
				return m_databaseType;
			}
		}

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				// Only a real change is persisted and announced; assigning the same name stores it
				// again and does nothing else.
				bool modified = m_name != value;

				m_name = value;

				if (modified)
				{
					PersistenceProvider.CurrentProvider.BrandPersister.Update(this);
					// Raise event
					Singleton<EntityRepository>.Instance.RaiseEntityChangedEvent(this);
				}
			}
		}

		public ReadOnlyCollection<Model> Models
		{
			get
			{
				// Laziness
				if (!m_modelsLoaded)
				{
					m_models.Clear();
					m_models.AddRange(PersistenceProvider.CurrentProvider.ModelPersister.Select(this));
					m_modelsLoaded = true;
				}

				// The wrapper reads the live list, so callers see later additions but cannot
				// modify it.
				return new ReadOnlyCollection<Model>(m_models);
			}
		}
		#endregion

		public Model AddModel(string name)
		{
			return _AddModel(Guid.NewGuid(), name);
		}

		public void RemoveModel(Model model)
		{
			m_models.Remove(model);

			PersistenceProvider.CurrentProvider.ModelPersister.Delete(model);
			// Raise event
			Singleton<EntityRepository>.Instance.RaiseEntityRemovedEvent(model);
		}

		public Model ImportModel(Guid guid, string name)
		{
			// Import keeps the given GUID, so it requires that the repository knows no model with
			// that GUID yet.
			Check.ValidatePrecondition(Singleton<EntityRepository>.Instance.TryGetModel(guid) == null);
			return _AddModel(guid, name);
		}

		public override string ToString()
		{
			return m_name;
		}

		#region Entity Members
		public override eEntityType EntityType
		{
			get { return eEntityType.Brand; }
		}
		#endregion
	}
}
