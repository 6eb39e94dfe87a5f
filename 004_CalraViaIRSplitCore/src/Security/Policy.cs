using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Core.Security
{
    /// <summary>
    /// Represents a permission specification.
    /// </summary>
    public abstract class Policy
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Policy"/> class.
        /// </summary>
        protected Policy()
        {
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Gets the identifier of the policy.
        /// </summary>
        public abstract ePolicyId Id { get; }

        #endregion // Public Properties
    }
}
