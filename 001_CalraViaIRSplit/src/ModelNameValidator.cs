/*
 * Checks a proposed model name against the other models of one brand, rejecting blank names and
 * names that differ from an existing one only in letter case or surrounding spaces. When renaming,
 * the model being renamed is left out of the comparison, so keeping its current name is still
 * valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;

namespace CalraVia.IRSplit
{
    internal class ModelNameValidator : TextValidator
    {
        internal enum eContext
        {
            CreatingNewModel = 0,
            RenamingExistingModel = 1
        }

        private readonly Brand m_ownerBrand;
        private readonly Model m_renamingModel;
        private readonly eContext m_context;

        #region Constructors

        internal ModelNameValidator(eContext context, Brand ownerBrand)
            : this(context, ownerBrand, null)
        {
        }

        /// <summary>
        /// renamingModel is required only when renaming; for a new model it may be null and is
        /// never read.
        /// </summary>
        internal ModelNameValidator(eContext context, Brand ownerBrand, Model renamingModel)
        {
            Check.ValidateNotNullPrecondition(ownerBrand);
            if(context == eContext.RenamingExistingModel)
            {
                Check.ValidateNotNullPrecondition(renamingModel);                
            }

            m_context = context;
            m_ownerBrand = ownerBrand;
            m_renamingModel = renamingModel;
        }

        #endregion
           
        protected override void _DoValidate(String text)
        {
            if (text == null || text.Trim() == String.Empty)
            {
                m_invalidMessage = Texts.msgModelNameIsMandatory;
                return;
            }
            text = text.Trim();
            
            // Both sides are upper-cased, so "  tv1 " is trimmed to "tv1" and matches an existing
            // "TV1" as a duplicate.
            List<Model> alikeModels = m_ownerBrand.Models.Where(m => m.Name.ToUpper() == text.ToUpper()).ToList();
            if (m_context == eContext.RenamingExistingModel)
            {
                alikeModels.Remove(m_renamingModel);
            }
            
            // On success only m_isValid is set; on failure only m_invalidMessage is set, with the
            // trimmed name formatted into it.
            if (alikeModels.Count == 0)
            {
                m_isValid = true;
            }
            else
            {
                m_invalidMessage = String.Format(Texts.msgModelNameAlreadyExists, text);
            }
        }
    }
}
