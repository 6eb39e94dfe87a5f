using System;
using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;

namespace CalraVia.IRSplit
{
    /// <summary>
    /// Checks a brand name against the brands of one database: it must not be empty and must not
    /// repeat another brand's name there.
    /// </summary>
    internal class BrandNameValidator : TextValidator
    {
        internal enum eContext
        {
            CreatingNewBrand = 0,
            RenamingExistingBrand = 1
        }

        private readonly eDatabaseType m_databaseType;
        private readonly Brand m_renamingBrand;
        private readonly eContext m_context;

        #region Constructors

        internal BrandNameValidator(eContext context, eDatabaseType databaseType)
            : this(context, databaseType, null)
        {
        }

        internal BrandNameValidator(eContext context, eDatabaseType databaseType, Brand renamingBrand)
        {
            // A brand to rename is required only in the renaming context.
            if (context == eContext.RenamingExistingBrand)
            {
                Check.ValidateNotNullPrecondition(renamingBrand);
            }

            m_context = context;
            m_databaseType = databaseType;
            m_renamingBrand = renamingBrand;
        }

        #endregion

        protected override void _DoValidate(String text)
        {
            if (text == null || text.Trim() == String.Empty)
            {
                m_invalidMessage = Texts.msgBrandNameIsMandatory;
                return;
            }
            text = text.Trim();

            // Same rule as model names: trimmed and case-insensitive, within the one database.
            List<Brand> alikeBrands = Singleton<EntityRepository>.Instance.Brands
                .Where(b => b.DatabaseType == m_databaseType && b.Name.ToUpper() == text.ToUpper()).ToList();
            if (m_context == eContext.RenamingExistingBrand)
            {
                alikeBrands.Remove(m_renamingBrand);
            }

            if (alikeBrands.Count == 0)
            {
                m_isValid = true;
            }
            else
            {
                m_invalidMessage = String.Format(Texts.msgBrandNameAlreadyExists, text);
            }
        }
    }
}
