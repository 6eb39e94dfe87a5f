/*
 * Holds a user name and its policies, keyed by each policy's Id, so callers test a role with
 * HasRole before fetching it with GetPolicy.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Core.Security
{
    public class User
    {
        private readonly string m_name;
        private readonly Dictionary<ePolicyId, Policy> m_roleMap = new Dictionary<ePolicyId, Policy>();

        internal User(string name, IEnumerable<Policy> roles)
        {
            Check.ValidateNotNullPrecondition(name);
            Check.ValidateNotNullPrecondition(roles);

            m_name = name;
            foreach (var policy in roles)
            {
                // Dictionary.Add throws ArgumentException if two policies share an Id.
                m_roleMap.Add(policy.Id, policy);
            }
        }

        public string Name
        {
            get { return m_name; }
        }

        public bool HasRole(ePolicyId policyId)
        {
            return m_roleMap.ContainsKey(policyId);
        }

        public Policy GetPolicy(ePolicyId policyId)
        {
            // The indexer throws KeyNotFoundException when the user lacks this policy, so check
            // HasRole first.
            return m_roleMap[policyId];
        }
    }
}
