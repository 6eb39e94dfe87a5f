/*
 * Guard methods that throw a diagnostic exception when a condition fails, grouped as precondition,
 * invariant and postcondition checks, each with and without a message. Every public method builds
 * its exception first and hands it to _Validate, which throws it only when the condition is false.
 * The not-null checks treat strings specially: an empty string fails just as null does, so they
 * also serve as non-empty string checks.
 */
using System;

namespace CalraVia.IRSplit.Common.Diagnostics
{
    public static class Check
    {
        #region Private Routines

        /// <summary>
        /// Returns silently on true; otherwise throws the given exception, which the caller created
        /// beforehand whether or not it is needed.
        /// </summary>
        private static void _Validate(bool condition, Exception exceptionToThrow)
        {
            if (condition)
                return;

            throw exceptionToThrow;
        }        
        #endregion
        #region Public routines

        public static void ValidatePrecondition(bool condition)
        {
            _Validate(condition, new ViolatedPreconditionException());
        }

        public static void ValidatePrecondition(bool condition, string msg)
        {
            _Validate(condition, new ViolatedPreconditionException(msg));
        }

        /// <summary>
        /// A string passes only if it has at least one character; any other value passes if the
        /// reference is non-null. A null argument does not match the string test, so it fails the
        /// null check in the else branch.
        /// </summary>
        public static void ValidateNotNullPrecondition(object value)
        {
            DiagnosticException ex = new ViolatedPreconditionException();
            if (value is string)
                _Validate(!string.IsNullOrEmpty((string)value), ex);
            else
                _Validate(value != null, ex);
        }

        public static void ValidateNotNullPrecondition(object value, string msg)
        {
            DiagnosticException ex = new ViolatedPreconditionException(msg);
            if (value is string)
                _Validate(!string.IsNullOrEmpty((string)value), ex);
            else
                _Validate(value != null, ex);
            
        }

        public static void ValidateInvariant(bool condition)
        {
            _Validate(condition, new ViolatedInvariantException());
        }

        public static void ValidateInvariant(bool condition, string msg)
        {
            _Validate(condition, new ViolatedInvariantException(msg));
        }

        public static void ValidateNotNullInvariant(object value)
        {
            DiagnosticException ex = new ViolatedPreconditionException();

            if (value is string)
                _Validate(!string.IsNullOrEmpty((string)value), ex);
            else
                _Validate(value != null, ex);
        }

        public static void ValidateNotNullInvariant(object value, string msg)
        {
            DiagnosticException ex = new ViolatedPreconditionException(msg);

            if (value is string)
                _Validate(!string.IsNullOrEmpty((string)value), ex);
            else
                _Validate(value != null, ex);
        }

        public static void ValidatePostcondition(bool condition)
        {
            _Validate(condition, new ViolatedPostconditionException());
        }

        public static void ValidatePostcondition(bool condition, string msg)
        {
            _Validate(condition, new ViolatedPostconditionException(msg));
        }

        /// <summary>
        /// Not-empty check on results; CmdLineReader.GetSwitchValue uses it, so a missing or empty
        /// switch value throws.
        /// </summary>
        public static void ValidateNotNullPostcondition(object value)
        {
            DiagnosticException ex = new ViolatedPreconditionException();
            if (value is string)
                _Validate(!string.IsNullOrEmpty((string)value), ex);
            else
                _Validate(value != null, ex);
        }

        public static void ValidateNotNullPostcondition(object value, string msg)
        {
            DiagnosticException ex = new ViolatedPreconditionException(msg);
            if (value is string)
                _Validate(!string.IsNullOrEmpty((string)value), ex);
            else
                _Validate(value != null, ex);

        }
        #endregion

    }
}
