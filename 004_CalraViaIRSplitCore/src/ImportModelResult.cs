/*
 * Carries the outcome of a model import together with an exported model, which is checked for null
 * only when the outcome is ModelAlreadyExists.
 */
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Core.Exporting;
namespace CalraVia.IRSplit.Core
{
    public class ImportModelResult
    {
        private readonly eImportModelResult m_result;
        private readonly ExportedModel m_importingModel;

        /// <summary>
        /// Supplies null for the model, since other outcomes don't check for one.
        /// </summary>
        internal ImportModelResult(eImportModelResult result)
            : this(result, null)
        { }

        internal ImportModelResult(eImportModelResult result, ExportedModel importingModel)
        {
            m_result = result;

            // Only this outcome checks the model; for every other outcome a null model is stored
            // as given.
            if (result == eImportModelResult.ModelAlreadyExists)
            {
                Check.ValidateNotNullPrecondition(importingModel);
            }

            m_importingModel = importingModel;
        }
        public eImportModelResult Result
        {
            get { return m_result; }
        }

        /// <summary>
        /// May be null for outcomes other than ModelAlreadyExists.
        /// </summary>
        public ExportedModel ImportingModel 
        {
            get 
            {
                return m_importingModel; 
            }
        }
    }
}
