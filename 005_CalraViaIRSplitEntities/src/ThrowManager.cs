/*
 * Maps an error kind from the persistence or entity layer to an exception that carries a message
 * from Texts and the original exception as its inner exception. Neither Throw method returns
 * normally, because every branch throws.
 */
using System;
using CalraVia.IRSplit.Entities.Persistence;
using CalraVia.IRSplit.Entities.Resx;

namespace CalraVia.IRSplit.Entities
{
    /// <summary>
    /// This static class translates DataAccess exceptions to module exceptions
    /// </summary>
    public static class ThrowManager
    {
        /// <summary>
        /// Throws the exception that corresponds to
        /// the specified exception type.
        /// </summary>
        public static void Throw(ePersistenceExceptionType type, Exception ex)
        {
            switch (type)
            {
                case ePersistenceExceptionType.BrandNotFound:
                    throw new PersistenceException(type,
                        Texts.K_BRAND_NOT_FOUND_MSG, ex);

                case ePersistenceExceptionType.ModelNotFound:
                    throw new PersistenceException(type, 
                        Texts.K_MODEL_NOT_FOUND_MSG, ex);

                case ePersistenceExceptionType.WaveFormNotFound:
                    throw new PersistenceException(type,
                        Texts.K_WAVEFORM_NOT_FOUND_MSG, ex);

                case ePersistenceExceptionType.TableKeysExcpetion:
                    // Only this case appends the original message to the fixed text, separated by
                    // a space.
                    throw new PersistenceException(type,
                                                   Texts.K_PRIMARY_FOREIGN_KEY_MSG + " " + ex.Message, ex);
                default:
                    // Persistence kinds not listed above are reported as Generic, reusing the
                    // original message.
                    throw new PersistenceException(
                        ePersistenceExceptionType.Generic,
                        ex.Message, ex);

            }
        }

        /// <summary>
        /// Throws the exception that corresponds to
        /// the specified exception type.
        /// </summary>
        public static void Throw(eEntitiesExceptionType type, Exception ex)
        {
            switch (type)
            {
                case eEntitiesExceptionType.WaveFormExist:
                    throw new EntityException(type, Texts.K_WAVEFORM_EXISTS_MSG, ex);
                case eEntitiesExceptionType.ProjectParsingError:
                    throw new EntityException(type, Texts.K_PROJECT_PARSING_ERR_MSG, ex);
                default:
                    // Entity kinds not listed above rethrow the original exception itself, without
                    // wrapping it.
                    throw ex;

            }
        }
    }
}
