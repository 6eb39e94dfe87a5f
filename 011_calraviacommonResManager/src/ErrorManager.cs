/*
 * Turns an exception into a user-facing error message, looking texts up in one or two resource
 * dictionaries. GetErrorMessage returns a BTException's own message when it has one. It returns a
 * message-and-stack-trace dump for other exceptions or when no dictionary is given. Otherwise it
 * tries GetErrStringFromDictionary with the error's enum type, then falls back to a formatted
 * internal-error block. The lookup turns the error code into an enum member name, which is the
 * resource key, prefixed with "err." when the dictionary is a TxtResourceManager.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using calravia.common.Exceptions;

namespace calravia.common.ResManager
{
    public class ErrorManager
    {

        /// <summary>
        /// return error message from dictionary.
        /// </summary>
        public static string GetErrorMessage(Exception ex, BTResourceManager RM)
        {
            // Passes no second dictionary and no enum type, so a BTException without its own
            // ErrorEnumType skips the dictionary lookup and ends in the internal-error block.
            return GetErrorMessage(ex, RM, null, null);
        }

        public static string GetErrorMessage(Exception ex, BTResourceManager RM1, BTResourceManager RM2)
        {
            return GetErrorMessage(ex, RM1, RM2, null);
        }

        public static string GetErrorMessage(Exception ex, BTResourceManager RM, Type defaultErrorEnumType)
        {
            return GetErrorMessage(ex, RM, null, defaultErrorEnumType);
        }

        /// <summary>
        /// return error message from dictionary.
        /// </summary>
        /// <param name="ex">BTException with external enum (ex: var prova = new BTException(myEnumErrors.Invalid, myEnumErrors2))</param>
        /// <param name="RM1">the dictionary where search error</param>
        /// <param name="RM2">default dictionary</param>
        public static string GetErrorMessage(Exception ex, BTResourceManager RM1, BTResourceManager RM2, Type defaultErrorEnumType)
        {
            string errMessage = string.Empty;
            string defaultMessage = "Internal error.\n\n{0}";
            string resourceStr;
            string description;

            //exception --> BTException? --> message is not empty?
            if (ex is BTException && !string.IsNullOrEmpty(ex.Message))
            {
                // A BTException carrying text wins outright, before the dictionary arguments are
                // even validated.
                return ex.Message;
            }

            #region Error strings
            string unmanagedErrorFormat = "Message:\n{0}\n\nStackTrace:\n{1}";
            string BTErrorFormat = "Module:\n{0}\n\nError code:\n{1}\n\nMessage:\n{2}\n\nArguments:\n{3}";
            string unmanagedError = string.Format(unmanagedErrorFormat, ex.Message, ex.StackTrace);
            #endregion

            // RM2 is only a fallback for RM1, so it cannot be given alone.
            if (RM1 == null && RM2 != null)
            {
                throw new ArgumentException("RM1 must be not null if RM2 has been specified", "RM1");
            }

            // Both must be the same class because the key prefix is chosen from RM1's type alone
            // and then also used against RM2.
            if (RM1 != null && RM2 != null && RM1.GetType() != RM2.GetType())
            {
                throw new BTException("dictionaries must be of same type");
            }

            // no managed exception
            if (RM1 == null || !(ex is BTException))
            {
                errMessage = unmanagedError;
                return errMessage;
            }

            
            // The exception's own ErrorEnumType, when set, takes precedence over the caller's
            // default.
            Type errEnumType = defaultErrorEnumType;
            
            /* if ErrorEnumType is specified in BTException 
             * (this is used if there are BT exceptions with different types of ErrorEnumType)
             * than errEnumType is the enum type of BTException
             */ 
            if ((ex as BTException).ErrorEnumType != null && (ex as BTException).ErrorEnumType != defaultErrorEnumType)
            {
                errEnumType = (ex as BTException).ErrorEnumType;
            }

            //is BTException

            #region internal BTException
            if (errEnumType != null)
            {
                // An empty result means neither dictionary has the key, so the generic block below
                // is built instead.
                errMessage = GetErrStringFromDictionary(RM1, RM2, ex as BTException, errEnumType);
                if (!string.IsNullOrEmpty(errMessage))
                {
                    return errMessage;
                }
            }
            #endregion

            // Each argument is followed by a newline, e.g. Args {"a","b"} gives "a\nb\n"; with no
            // Args the column shows "-".
            string args = "-";

            if ((ex as BTException).Args != null)
            {
                args = string.Empty;
                
                for (int i = 0; i < (ex as BTException).Args.Length; i++)
                {
                    args += (ex as BTException).Args[i] + "\n";
                }
            }
            BTResourceManager rm = RM1;

            // Same "err." prefix rule as the coded lookups; the dictionary text, or
            // defaultMessage, is expected to hold a {0} where the formatted block goes.
            resourceStr = (rm is TxtResourceManager) ? "err." + "internalError" : "internalError";
            description = (rm.Contains(resourceStr)) ? rm.GetString(resourceStr) : defaultMessage;

            // The module column is the name of the assembly that defines the error enum.
            string message = string.Format(BTErrorFormat,
                                           (errEnumType == null) ? "-" : errEnumType.Assembly.GetName().Name,
                                           (ex as BTException).ErrorCode.ToString(),
                                           string.IsNullOrEmpty((ex as BTException).Message) ? "-" : (ex as BTException).Message,
                                           args);

            errMessage = string.Format(description, message);
            return errMessage;
        }

        /// <summary>
        /// return error message from dictionary.
        /// </summary>
        /// <param name="RM1">The resource manager.</param>
        /// <param name="RM2">The default resource manager.</param>
        /// <param name="errorCode">The error code to search in the dictionary.</param>
        /// <param name="errorEnumtype">The Enumeration type that defines the error code.</param>
        /// <returns>The error message</returns>
        public static string GetErrStringFromDictionary(BTResourceManager RM1, BTResourceManager RM2, int errorCode, Type errorEnumtype)
        {
            // Wraps a bare code in a BTException so both overloads share one lookup path.
            BTException btEx = new BTException(errorCode);
            return GetErrStringFromDictionary(RM1, RM2, btEx, errorEnumtype);
        }

        public static string GetErrStringFromDictionary(BTResourceManager RM1, BTResourceManager RM2, BTException btEx, Type errorEnumtype)
        {
            bool isTxtRM = (RM1 is TxtResourceManager);

            string errMessage = string.Empty;
            string errorEnumString = string.Empty;
            
            // Parsing the code's string form maps a numeric code to the member with that value,
            // e.g. code 3 gives Invalid if Invalid = 3. A code matching no member keeps its digits
            // as the name. A string that is neither name nor number makes Enum.Parse throw.
            Enum errorEnum = (Enum)Enum.Parse(errorEnumtype, btEx.ErrorCode.ToString(), true);

            #region 1)search error code in resourcemanager 2)search error code in default resourcemanager
            if (isTxtRM)
            {
                errorEnumString = "err." + errorEnum.ToString();
            }
            else
            {
                errorEnumString = errorEnum.ToString();
            }

            BTResourceManager RM = RM1;

            // RM2 (the default dictionary) is used only when RM1 lacks the key.
            if(RM2 != null && !RM1.Contains(errorEnumString))
            {
                RM = RM2; 
            }

            // When the chosen dictionary still lacks the key, an empty string tells the caller to
            // fall back.
            if (!RM.Contains(errorEnumString))
            {
                return string.Empty;
            }

            // For a TxtResourceManager this goes through its GetString(string) override, so a
            // TextID key prefix is already in the text before arguments are substituted.
            errMessage = RM.GetString(errorEnumString);

            if (btEx.Args != null)
            {
                // Args fill the {0}, {1}… placeholders of the dictionary text in order.
                errMessage = string.Format(errMessage, btEx.Args);
            }
            #endregion

            return errMessage;
        }

    }
}
