/*
 * Turns entity ids into display text taken from the EntitiesTexts resources.
 * GetLocalizedText(TagType) maps a tag type id directly. GetLocalizedText(TagLiteral) checks the
 * literal's owning tag type and passes the literal to a helper for that type. Mode literals and
 * ModeCapability both use _GetModeText, so a mode gets the same text either way. Every switch ends
 * in a default that throws ArgumentOutOfRangeException, so an id with no mapped text fails rather
 * than producing a label.
 */
using System;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;

namespace CalraVia.IRSplit.Globalization
{
    public class EntitiesLocalizer : Singleton<EntitiesLocalizer>, IEntitiesLocalizer
    {
        /// <summary>
        /// Private, so the only instance comes through the Singleton base.
        /// </summary>
        private EntitiesLocalizer()
        {
        }

        private string _GetFanSpeedLiteralText(TagLiteral element)
        {
            string result;

            // Casting an int to an enum does not check the value. An id with no matching eFanSpeed
            // member reaches the default branch and throws.
            var id = (eFanSpeed)element.Id;
            switch (id)
            {
                case eFanSpeed.Auto:
                    result = EntitiesTexts.literalFanAuto;
                    break;
                case eFanSpeed.Low:
                    result = EntitiesTexts.literalFanLow;
                    break;
                case eFanSpeed.Medium:
                    result = EntitiesTexts.literalFanMedium;
                    break;
                case eFanSpeed.High:
                    result = EntitiesTexts.literalFanHigh;
                    break;
                case eFanSpeed.Silent:
                    result = EntitiesTexts.literalFanSilent;
                    break;
                case eFanSpeed.Off:
                    result = EntitiesTexts.literalFanOff;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        private string _GetSwingLiteralText(TagLiteral element)
        {
            string result;

            // Swing ids are plain numbers: 0 is off, 1 is on, and any other value, e.g. 2, throws.
            switch (element.Id)
            {
                case 0:
                    result = EntitiesTexts.literalSwingOff;
                    break;
                case 1:
                    result = EntitiesTexts.literalSwingOn;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        private string _GetModeLiteralText(TagLiteral element)
        {
            // Reuses _GetModeText, keeping a mode literal's text identical to a ModeCapability's
            // text for the same mode.
            var modeId = (eModeId)element.Id;
            var result = _GetModeText(modeId);
            return result;
        }

        private string _GetModeText(eModeId mode)
        {
            string result;

            switch (mode)
            {
                case eModeId.Heat:
                    result = EntitiesTexts.literalModeHeat;
                    break;
                case eModeId.Cool:
                    result = EntitiesTexts.literalModeCool;
                    break;
                case eModeId.NoFrost:
                    result = EntitiesTexts.literalModeNoFrost;
                    break;
                case eModeId.ThermalProtection:
                    result = EntitiesTexts.literalModeThermalProtection;
                    break;
                case eModeId.AutomaticProtection:
                    result = EntitiesTexts.literalModeAutomaticProtection;
                    break;
                case eModeId.FanOnly:
                    result = EntitiesTexts.literalModeFanOnly;
                    break;
                case eModeId.Dry:
                    result = EntitiesTexts.literalModeDry;
                    break;
                case eModeId.Automatic:
                    result = EntitiesTexts.literalModeAutomatic;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        private string _GetPowerLiteralText(TagLiteral element)
        {
            string result;

            // Uses the same 0/1 scheme as swing. Any other id throws.
            switch (element.Id)
            {
                case 0:
                    result = EntitiesTexts.literalPowerOff;
                    break;
                case 1:
                    result = EntitiesTexts.literalPowerOn;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        #region IEntitiesLocalizer Members

        public string GetLocalizedText(TagType element)
        {
            string result;

            // Temperature has a type name here but no branch in GetLocalizedText(TagLiteral), so a
            // literal owned by a Temperature tag throws there.
            switch ((eTagTypeId)element.Id)
            {
                case eTagTypeId.Temperature:
                    result = EntitiesTexts.tagTypeTemperature;
                    break;
                case eTagTypeId.FanSpeed:
                    result = EntitiesTexts.tagTypeFanSpeed;
                    break;
                case eTagTypeId.Swing:
                    result = EntitiesTexts.tagTypeSwing;
                    break;
                case eTagTypeId.Mode:
                    result = EntitiesTexts.tagTypeMode;
                    break;
                case eTagTypeId.Power:
                    result = EntitiesTexts.tagTypePower;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }


        public string GetLocalizedText(TagLiteral element)
        {
            string result;

            // The same literal Id means different things under different tag types, so the owner's
            // type picks the helper. Owner must be a TagType: any other type makes this cast throw
            // InvalidCastException, and a null owner fails on parentTag.Id with
            // NullReferenceException.
            var parentTag = (TagType)element.Owner;

            switch ((eTagTypeId)parentTag.Id)
            {
                case eTagTypeId.FanSpeed:
                    result = _GetFanSpeedLiteralText(element);
                    break;
                case eTagTypeId.Swing:
                    result = _GetSwingLiteralText(element);
                    break;
                case eTagTypeId.Mode:
                    result = _GetModeLiteralText(element);
                    break;
                case eTagTypeId.Power:
                    result = _GetPowerLiteralText(element);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        public string GetLocalizedText(ModeCapability element)
        {
            // ModeCapability.Id is already an eModeId, so it goes straight to the shared mode
            // mapping with no cast.
            return _GetModeText(element.Id);
        }

        #endregion
    }
}
