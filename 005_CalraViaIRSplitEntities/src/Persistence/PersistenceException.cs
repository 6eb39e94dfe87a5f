using System;

namespace CalraVia.IRSplit.Entities.Persistence
{
#if DUPLICATE_ENUM // ePersistenceExceptionType is built from ePersistenceExceptionType.cs
	#region Public Types

	/// <summary>
	/// Defines the possible persistence exception types.
	/// </summary>
	public enum ePersistenceExceptionType
	{
		/// <summary>
		/// Callers can use Type to tell these failure cases apart without parsing the message.
		/// </summary>
		EModelNameIsAlreadyUsed,
		EProjectNameIsAlreadyUsed,
		EWrongPassword,
		ERemoteModelAlreadyExist
	}

	#endregion Public Types
#endif

	#region PersistenceException

	/// <summary>
	/// Represents the exception that may occur when using persistence providers.
	/// </summary>
	public class PersistenceException : Exception
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PersistenceException"/> class.
		/// </summary>
		/// <remarks>Use this constructor when there is no other exception caught inside.</remarks>
		/// <param name="type">The exception type.</param>
		/// <param name="msg">The exception message.</param>
		public PersistenceException(ePersistenceExceptionType type, string msg)
			: base(msg)
		{
			// Kept so handlers can branch on the failure kind rather than on the message text.
			m_type = type;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PersistenceException"/> class.
		/// </summary>
		/// <param name="type">The exception type.</param>
		/// <param name="msg">The exception message.</param>
		/// <param name="innerException">The internal exception.</param>
		/// <remarks>Use this constructor when there is another exception inside.</remarks>
		public PersistenceException(ePersistenceExceptionType type, string msg, Exception innerException)
			: base(msg, innerException)
		{
			m_type = type;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the persistence exception type.
		/// </summary>
		public ePersistenceExceptionType Type
		{
			get { return m_type; }
		}

		#endregion Properties

		#region Private Fields
		readonly ePersistenceExceptionType m_type;
		#endregion Private Fields
	}

	#endregion PersistenceException
}
