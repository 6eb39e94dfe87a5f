/*
 * Validates a standalone project by running a model validator and a scenarios validator and
 * merging their error lists. When UseScenarios is false, the scenarios validator gets an empty
 * array, so the project's scenarios are ignored.
 */
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Validators
{
	internal class StandaloneProjectValidator : Validator<Project>
	{                
		private readonly StandaloneModelValidator m_modelValidator;
        private readonly ScenariosValidator m_scenariosValidator;

		internal StandaloneProjectValidator(Project project)
			: base(project)
		{	            
            m_modelValidator = new StandaloneModelValidator(project.Model);
            m_scenariosValidator = new ScenariosValidator(project.UseScenarios ? project.Scenarios : new Scenario[0]);
		}

		protected override void _DoValidate()
		{
            m_scenariosValidator.Validate();
            m_modelValidator.Validate();

            // Model errors are added before scenario errors, even though the scenarios are
            // validated first.
            _AddErrors(m_modelValidator.ErrorList);
            _AddErrors(m_scenariosValidator.ErrorList);
		}
	}
}
