/*
 * Validates a standalone model: an empty waveform list is a critical error, while duplicated
 * waveforms only add warnings.
 */
namespace CalraVia.IRSplit.Core.Validators
{
    using Entities;
    using Resx;

    internal class StandaloneModelValidator : ModelValidator
    {

        #region internal constructors

        internal StandaloneModelValidator(IModel model)
            : base(model)
        {
        }

        #endregion

        #region internal methods

        protected override void _DoValidate()
        {
            // The duplicate search still runs after this error and finds nothing in an empty list.
            if (m_target.WaveForms.Count == 0)
            {
                _AddError(Texts.msgWaveFormListCannotBeEmpty);
            }

            _SearchForDuplicatedWaves();
        }

        #endregion
    }
}
