/*
 * Validates a database project by running a scenario validator and a model validator, adding a
 * critical error when the model has no wave forms, and collecting every error in this order: the
 * empty-list error, then the scenario errors, then the model errors.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Core.Resx;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Validators
{
    internal class DatabaseProjectValidator : Validator<Project>
    {
        private readonly DatabaseModelValidator m_modelValidator;
        private readonly ScenariosValidator m_scenariosValidator;

        internal DatabaseProjectValidator(Project project)
            : base(project)
        {
            m_modelValidator = new DatabaseModelValidator(project.Model);
            // With UseScenarios false an empty array is passed, and the scenario check then
            // reports no error.
            m_scenariosValidator = new ScenariosValidator(project.UseScenarios ? project.Scenarios : new Scenario[0]);
        }

        protected override void _DoValidate()
        {
            m_scenariosValidator.Validate();
            m_modelValidator.Validate();

            if (m_target.Model.WaveForms.Count == 0)
            {
                var errors = new List<Error>(1);
                errors.Add(new Error(eErrorLevel.Critical, Texts.msgWaveFormListCannotBeEmpty));
                _AddErrors(errors);
            }

            _AddErrors(m_scenariosValidator.ErrorList);
            _AddErrors(m_modelValidator.ErrorList);
        }
    }
}
