/*
 * Storage operations for models, scoped by owning brand; Brand.Models loads through Select and new
 * models take ids from GetNextId.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities.Persistence
{
	public interface IModelPersister
	{
		int GetNextId();
		void Insert(Model model, Brand owner);
		void Delete(Model model);
		IEnumerable<Model> Select(Brand owner);
		void UpdateModeCapability(IModel model, ModeCapability modeCapability);
		void Update(IModel model);
	}
}
