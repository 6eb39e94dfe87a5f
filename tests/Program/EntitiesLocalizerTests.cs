/*
 * Resolves tag types, enumerated tag literals and mode capabilities through the program's
 * EntitiesLocalizer singleton and compares them with its English texts. A fresh database is
 * injected first because the mode capabilities come from a model added through the entity
 * repository.
 */
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Globalization;
using CalraVia.IRSplit.Tests.Entities;
using Xunit;

namespace CalraVia.IRSplit.Tests.MainProgram
{
    /// <summary>
    /// The localizer the program hands to the entity repository at start: tag types, their
    /// literals and the modes read as the program's English texts.
    /// </summary>
    [Collection("Database")]
    public class EntitiesLocalizerTests
    {
        static string Literal(eTagTypeId type, int id)
        {
            // The value made for the id is cast to EnumTagValue, so the cast throws for a tag type
            // whose values are of another kind.
            var value = (EnumTagValue)TagTypeRepository.Instance[type].CreateValue(id);
            return Singleton<EntitiesLocalizer>.Instance.GetLocalizedText(value.TagLiteral);
        }

        [Fact]
        public void TagTypesLiteralsAndModes_GetTheProgramTexts()
        {
            TestDatabase.InjectFresh();
            EntitiesLocalizer localizer = Singleton<EntitiesLocalizer>.Instance;

            Assert.Equal("Fan speed", localizer.GetLocalizedText(TagTypeRepository.Instance[eTagTypeId.FanSpeed]));
            Assert.Equal("Temperature", localizer.GetLocalizedText(TagTypeRepository.Instance[eTagTypeId.Temperature]));
            Assert.Equal("Low", Literal(eTagTypeId.FanSpeed, (int)eFanSpeed.Low));
            Assert.Equal("Silent", Literal(eTagTypeId.FanSpeed, (int)eFanSpeed.Silent));
            Assert.Equal("On", Literal(eTagTypeId.Power, (int)ePowerState.On));
            Assert.Equal("Off", Literal(eTagTypeId.Swing, (int)eSwingStatus.Off));
            Assert.Equal("Dry", Literal(eTagTypeId.Mode, (int)eModeId.Dry));

            // Capabilities exist only on a stored model, so a brand and model are added first.
            Model model = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.InstallerPersonal).AddModel("AC-100");
            // The Automatic mode reads "Auto", and NoFrost reads "No frost", not their enum names.
            Assert.Equal("Auto", localizer.GetLocalizedText(model.ModeCapabilities[eModeId.Automatic]));
            Assert.Equal("No frost", localizer.GetLocalizedText(model.ModeCapabilities[eModeId.NoFrost]));
        }
    }
}
