/*
 * Base for validators that collect critical errors and warnings into one list, plus factories that
 * choose a model or project validator by type. Callers run Validate, which clears the list and
 * calls the subclass's _DoValidate, before reading IsValid or ErrorList. Reading either one first
 * fails the invariant check.
 */
namespace CalraVia.IRSplit.Core.Validators
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Common.Diagnostics;
    using Entities;

    public abstract class Validator
    {
        #region private fields

        private readonly List<Error> m_errorList = new List<Error>();
        protected bool m_validated;

        #endregion

        #region public static methods

        public static Validator CreateModelValidator(IModel model)
        {
            Check.ValidateNotNullPrecondition(model);
            Validator validator = null;
            // Database models get the database validator; every other type gets the standalone one.
            if (model.Type == eModelType.Database)
            {
                validator = new DatabaseModelValidator(model);
            }
            else
            {
                validator = new StandaloneModelValidator(model);
            }

            return validator;
        }

        /// <summary>
        /// Database projects get the database validator; every other project type gets the
        /// standalone one.
        /// </summary>
        public static Validator CreateProjectValidator(Project project)
        {
            Check.ValidateNotNullPrecondition(project);

            Validator validator = null;
            if (project.Type == eProjectType.Database)
            {
                validator = new DatabaseProjectValidator(project);
            }
            else
            {
                validator = new StandaloneProjectValidator(project);
            }
            return validator;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Re-running clears earlier results, so the list always reflects only the latest pass.
        /// </summary>
        public void Validate()
        {
            m_errorList.Clear();
            m_validated = true;
            _DoValidate();
        }

        #endregion

        #region object model

        #region public properties

        public bool IsValid
        {
            get
            {
                Check.ValidateInvariant(m_validated);
                // Warnings are not counted, so a target with only warnings is valid.
                return m_errorList.Count(err => err.Level == eErrorLevel.Critical) == 0;
            }
        }

        public ReadOnlyCollection<Error> ErrorList
        {
            get
            {
                Check.ValidateInvariant(m_validated);
                // The wrapper is a live read-only view of the list, so a later Validate changes
                // what an earlier returned collection shows.
                return new ReadOnlyCollection<Error>(m_errorList);
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Added entries keep their own levels, whereas _AddError and _AddWarning fix the level to
        /// Critical and Warning.
        /// </summary>
        protected void _AddErrors(IEnumerable<Error> errorList)
        {
            m_errorList.AddRange(errorList);
        }

        protected void _AddError(string desc)
        {
            m_errorList.Add(new Error(eErrorLevel.Critical, desc));
        }

        protected void _AddWarning(string desc)
        {
            m_errorList.Add(new Error(eErrorLevel.Warning, desc));
        }

        protected abstract void _DoValidate();

        #endregion

        #endregion
    }
}
