/*
 * Loads every stored tag type; no write operations are exposed.
 */
using System.Collections.Generic;

namespace CalraVia.IRSplit.Entities.Persistence
{
	public interface ITagTypePersister
	{
		IEnumerable<TagType> SelectAll();
	}
}
