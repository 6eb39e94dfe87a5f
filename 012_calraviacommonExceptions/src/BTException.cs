/*
 * Carries an integer error code, optionally the enum type that code belongs to and string
 * arguments, alongside the usual message and inner exception. Each constructor fills only what its
 * caller supplies; those taking a code but no message pass an empty message, and unset fields keep
 * code 0, type and args null.
 */
using System;

namespace calravia.common.Exceptions
{
    public class BTException : Exception
    {
        /// <summary>
        /// Codes of a failed product upgrade (the application folders could not be copied).
        /// </summary>
        public enum ProductUpgradeError
        {
            /// <summary>
            /// The enum value is the code, so (int)FAIL_TO_UPGRADE_PRODUCT gives 11000, with
            /// typeof(ProductUpgradeError) as the enum type.
            /// </summary>
            FAIL_TO_UPGRADE_PRODUCT = 11000
        }

        /// <summary>
        /// Can only be set by a constructor, as ErrorEnumType has no setter.
        /// </summary>
        private Type _errorEnumType;
        private int _errorCode;
        private string[] _args;

        public Type ErrorEnumType
        {
            get { return _errorEnumType; }
        }

        public int ErrorCode
        {
            get
            {
                return _errorCode;
            }
            set
            {
                _errorCode = value;
            }
        }

        /// <summary>
        /// The array is stored as given, not copied, so later changes by the caller show through.
        /// </summary>
        public string[] Args
        {
            get { return _args; }
            set { _args = value; }
        }

        public BTException() : base() { }

        public BTException(int errCode)
            : base(string.Empty)
        {
            _errorCode = errCode;
        }

        public BTException(int errCode, Type errorEnumType)
            : base(string.Empty)
        {
            _errorCode = errCode;
            _errorEnumType = errorEnumType;
        }


        public BTException(int errCode, string[] args)
            : base(string.Empty)
        {
            _errorCode = errCode;
            _args = args;
        }

        public BTException(int errCode, string[] args, Type errorEnumType)
            : base(string.Empty)
        {
            _errorCode = errCode;
            _args = args;
            _errorEnumType = errorEnumType;
        }

        public BTException(string msg) : base(msg) { }

        public BTException(int errCode, string msg) : base(msg)
        {
            _errorCode = errCode;
        }
        
        public BTException(int errCode, string msg, Type errorEnumType) : base(msg)
        {
            _errorCode = errCode;
            _errorEnumType = errorEnumType;
        }
        
        public BTException(string msg, Exception innerException) : base(msg, innerException) { }
        public BTException(int errCode, Exception innerException) : base(string.Empty, innerException)
        {
            _errorCode = errCode;
        }
    }
}
