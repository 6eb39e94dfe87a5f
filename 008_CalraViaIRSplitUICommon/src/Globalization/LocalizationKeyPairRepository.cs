using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
	/// <summary>
	/// Singleton repository
	/// </summary>
	/// <remarks>This is a singleton since we want only one copy in memory, and all the associated controls will query it.</remarks>
	internal class LocalizationKeyPairRepository : Singleton<LocalizationKeyPairRepository>
	{
		/// <summary>
		/// Used as the initial capacity for both the group map and each group's list; it is only a
		/// sizing hint, and more groups or entries still fit.
		/// </summary>
		private const int k_mapSize = 13;
		private readonly Dictionary<string, List<LocalizationKeyPair>> m_keyGroupMap = new Dictionary<string, List<LocalizationKeyPair>>(k_mapSize);

		#region Constructors

		/// <summary>
		/// Private constructor.
		/// </summary>
		private LocalizationKeyPairRepository()
		{
			using (StringReader reader = new StringReader(Properties.Resources.LocalizationKeys))
			{
				string line = reader.ReadLine();

				// The loop ends at end of input and also at the first empty line, so any lines
				// after an empty line are never read.
				while (!string.IsNullOrEmpty(line))
				{
					// A line holding only whitespace is skipped without adding anything.
					if (line.Trim().Length > 0)
					{
						// Each line must hold at least three fields separated by ';', used in
						// order as the two parts of the resource key and then the unique id; fewer
						// fields throw IndexOutOfRangeException.
						string[] keyFields = line.Split(';');
						StandardResourceKey resourceKey = new StandardResourceKey(keyFields[0], keyFields[1]);
						string uniqueId = keyFields[2];
						LocalizationKeyPair keyPair = new LocalizationKeyPair(resourceKey, uniqueId);
						// Group names are lowercased here and in GetLocalizationKeyPairs, so a
						// lookup by type full name ignores case.
						string keyGroupName = keyPair.ResourceKey.TypeName.ToLower();
						if (!m_keyGroupMap.ContainsKey(keyGroupName))
						{
							m_keyGroupMap.Add(keyGroupName, new List<LocalizationKeyPair>(k_mapSize));
						}
						// Duplicate lines are not merged; each one adds another pair to its group.
						m_keyGroupMap[keyGroupName].Add(keyPair);
					}

					line = reader.ReadLine();
				}
			}
		}
		#endregion

		#region Public and internal methods

		/// <summary>
		/// Gets the list of localization key pairs associated to the given resource type.
		/// </summary>
		/// <param name="resourceType">Type of the resource.</param>
		/// <returns>A ReadOnlyCollection of LocalizationKeyPair associated to the given resource type.</returns>
		internal ReadOnlyCollection<LocalizationKeyPair> GetLocalizationKeyPairs(Type resourceType)
		{
			Check.ValidateNotNullPrecondition(resourceType);

			// Matches the lowercased type name used as the group key when the table was loaded.
			string groupName = resourceType.FullName.ToLower();
			if (!m_keyGroupMap.ContainsKey(groupName))
			{
				// An unknown type yields an empty collection rather than null or an exception.
				return new ReadOnlyCollection<LocalizationKeyPair>(new List<LocalizationKeyPair>());
			}

			// The read-only wrapper shows the stored list itself, so callers cannot change it.
			return new ReadOnlyCollection<LocalizationKeyPair>(m_keyGroupMap[groupName]);
		}

		/// <summary>
		/// Gets all the known keypairs.
		/// </summary>
		internal ReadOnlyCollection<LocalizationKeyPair> GetAllKeyPairs()
		{
			// Pairs come out grouped by type, in the order the dictionary enumerates its groups.
			List<LocalizationKeyPair> result = new List<LocalizationKeyPair>();

			foreach (List<LocalizationKeyPair> keyPairsList in m_keyGroupMap.Values)
			{
				result.AddRange(keyPairsList);
			}

			return new ReadOnlyCollection<LocalizationKeyPair>(result);
		}
		#endregion
	}
}
