/*
 * Checks a model headed for a permanent database and records problems through the ModelValidator
 * base. A null target, or a model whose brand uses a temporary database, is skipped entirely.
 * Errors cover the power-off wave count and waves sharing identical search tags. Warnings cover
 * waves that do not fit their mode's capabilities, and tag combinations of enabled modes that
 * MultiCaptureGroupsFactory lists as having no wave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Core.Resx;
using CalraVia.IRSplit.Core.WaveCapture;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Validators
{
    internal class DatabaseModelValidator : ModelValidator
    {
        internal DatabaseModelValidator(IModel model)
            : base(model)
        {
        }

        protected override void _DoValidate()
        {
            if (m_target.IsNull)
            {
                return;
            }
            // Model is needed for Brand and for MultiCaptureGroupsFactory; the cast throws if the
            // target is some other IModel implementation.
            var model = (Model)m_target;
            if (model.Brand.DatabaseType == eDatabaseType.Temporary)
            {
                return;
            }
            // Exactly one power-off command is expected: none and more than one are both errors.
            int powerOffCount = m_target.WaveForms.Count(w => w.IsPowerOff());
            if (powerOffCount == 0) { _AddError(Texts.msgMissingPowerOffWave); }
            if (powerOffCount > 1) { _AddError(Texts.msgMoreThanOnePowerOffWaveExists); }

            _SearchForDuplicatedWaves();
            /// adesso verifico: 
            /// per tutti le onde non power off - quindi tutti i valori di tempDeg, fanSpeed, swing, mode
            /// deve esistere la combinazione e una sola nella tabella delle possibili

            /// verifica mode capability ( la onda valida in base alle mode capability )
            var rawMap = new Dictionary<SearchTags, List<WaveForm>>();
            // Groups waves by SearchTags, relying on SearchTags equality and hashing to treat
            // equal tag sets as one key; each group with more than one wave yields one error
            // listing all of its wave ids.
            foreach (var waveForm in m_target.WaveForms)
            {
                SearchTags sTags = waveForm.SearchTags;
                if (!rawMap.ContainsKey(sTags))
                {
                    rawMap.Add(sTags, new List<WaveForm>());
                }
                rawMap[sTags].Add(waveForm);
            }
            foreach (var duplicates in rawMap.Values)
            {
                if (duplicates.Count > 1)
                {
                    string msg = Texts.msgFoundWavesWithTheSameSearchTags;
                    msg = String.Format(msg, _GetCommaDelimitedWaveIds(duplicates));
                    _AddError(msg);
                }
            }

            foreach (var waveForm in m_target.WaveForms)
            {
                if (!waveForm.IsPowerOff())
                {
                    // Each non-power-off wave is read as carrying a Mode tag with an EnumTagValue;
                    // its literal id, cast to eModeId, indexes the model's mode capabilities.
                    var mTV = (EnumTagValue)waveForm.SearchTags.GetTag(eTagTypeId.Mode).Value;
                    var modeCap = m_target.ModeCapabilities[(eModeId)mTV.TagLiteral.Id];
                    // A disabled or deprecated mode gets one warning and skips the fan speed,
                    // swing and temperature checks, so such a wave reports only that warning.
                    if (!modeCap.IsEnabled || modeCap.IsDeprecated)
                    {
                        _AddWarning(String.Format(Texts.msgWaveNotConsistentWithModeCaps, waveForm.Id));
                        continue;
                    }
                    if (!modeCap.CheckFanSpeed(waveForm))
                    {
                        _AddWarning(String.Format(Texts.msgWaveNotConsistentWithModeCapsFanSpeed, waveForm.Id));
                    }
                    if (!modeCap.CheckSwing(waveForm))
                    {
                        _AddWarning(String.Format(Texts.msgWaveNotConsistentWithModeCapsSwing, waveForm.Id));
                    }
                    if (!modeCap.CheckTemperatureSetpoint(waveForm))
                    {
                        _AddWarning(String.Format(Texts.msgWaveNotConsistentWithModeCapsTemperature, waveForm.Id));
                    }
                }
            }

            {   // solo se Database permanente, verifico le waveCapture....
                // The factory builds groups only from combinations for which the model returned no
                // wave; here each one that no wave's SearchTags matches becomes a missing-command
                // warning, formatted with the tags' ToString.
                var capture = MultiCaptureGroupsFactory.CreateMultiCaptureGroups(model);
                var modelTags = new Dictionary<SearchTags, WaveForm>(model.WaveForms.Count);
                foreach (var wave in model.WaveForms)
                {
                    // Only the first wave for a given SearchTags is kept, so the duplicates
                    // already reported as errors do not make Add throw.
                    if (!modelTags.ContainsKey(wave.SearchTags))
                    {
                        modelTags.Add(wave.SearchTags, wave);
                    }
                }
                foreach (var tags in capture)
                {
                    foreach (var sTags in tags)
                    {
                        if (!modelTags.ContainsKey(sTags))
                        {
                            _AddWarning(string.Format(Texts.msgMissingCommand, sTags));
                        }
                    }
                }
            }
        }
    }
}
