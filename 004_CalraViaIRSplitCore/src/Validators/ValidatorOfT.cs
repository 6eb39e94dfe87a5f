/*
 * Adds a non-null target, checked at construction, that subclasses inspect through m_target when
 * _DoValidate runs.
 */
namespace CalraVia.IRSplit.Core.Validators
{
    using Common.Diagnostics;

    internal abstract class Validator<T>:Validator
    {
        #region protected fields

        protected readonly T m_target;

        #endregion

        #region protected constructors

        protected Validator(T target)
        {
            Check.ValidateNotNullPrecondition(target);
            m_target = target;
        }

        #endregion
    }
}
