/*
 * Storage operations for brands: id allocation, insert, delete, update and loading all brands.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities.Persistence
{
	public interface IBrandPersister
	{
		int GetNextId();
		void Insert(Brand brand);
		void Delete(Brand brand);
		IEnumerable<Brand> Select();
		void Update(Brand brand);
	}
}
