/*
 * Carries an eEntitiesExceptionType along with the message, so callers can branch on the kind of
 * entity failure; it can also wrap the underlying exception.
 */
using System;

namespace CalraVia.IRSplit.Entities
{
    public class EntityException : Exception
    {
        #region fields

        private eEntitiesExceptionType m_type;

        #endregion

        #region ctor

        public EntityException(eEntitiesExceptionType type, string msg) :
            base (msg)
        {
            m_type = type;
        }

        public EntityException(eEntitiesExceptionType type, string msg, Exception innerException) :
            base (msg, innerException)
        {
            m_type = type;
        }

        #endregion

        #region properties

        /// <summary>
        /// Set once by either constructor and never changed afterwards.
        /// </summary>
        public eEntitiesExceptionType Type
        {
            get
            {
                return m_type;
            }
        }

        #endregion
    }
}
