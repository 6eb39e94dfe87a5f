/*
 * Runs the brand and model name validators in their creating and renaming contexts against names
 * stored in a fresh database. Names are compared after trimming and without regard to case. Brand
 * names clash only within the same database type, and model names only within their brand.
 * Validate sets IsValid and InvalidMessage for the last name it was given.
 */
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Tests.Entities;
using Xunit;

namespace CalraVia.IRSplit.Tests.MainProgram
{
    /// <summary>
    /// The rules the rename dialog applies when the explorer adds or renames a brand or a model.
    /// </summary>
    [Collection("Database")]
    public class NameValidatorTests
    {
        [Fact]
        public void BrandName_EmptyOrTakenInTheSameDatabase_IsRefused_ElsewhereOrOwnNameIsAccepted()
        {
            TestDatabase.InjectFresh();
            Brand acme = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.InstallerPersonal);
            EntityRepository.Instance.AddBrand("Polar", eDatabaseType.CalraViaPublic);

            var creating = new BrandNameValidator(BrandNameValidator.eContext.CreatingNewBrand, eDatabaseType.InstallerPersonal);
            // Whitespace alone counts as empty and gets the mandatory-name message.
            creating.Validate("   ");
            Assert.False(creating.IsValid);
            Assert.Equal(Resx.Texts.msgBrandNameIsMandatory, creating.InvalidMessage);

            // " ACME " matches the stored Acme once trimmed and compared without case, and the
            // message quotes the name.
            creating.Validate(" ACME ");
            Assert.False(creating.IsValid);
            Assert.Contains("ACME", creating.InvalidMessage);

            // A name used only in another database is free here.
            creating.Validate("Polar");
            Assert.True(creating.IsValid);

            // Naming acme as the brand being renamed lets its own name through in any case. A
            // valid result leaves InvalidMessage empty.
            var renaming = new BrandNameValidator(BrandNameValidator.eContext.RenamingExistingBrand, eDatabaseType.InstallerPersonal, acme);
            renaming.Validate("acme");
            Assert.True(renaming.IsValid);
            Assert.Equal(string.Empty, renaming.InvalidMessage);
        }

        [Fact]
        public void ModelName_EmptyOrTakenInTheBrand_IsRefused_OwnNameIsAccepted()
        {
            TestDatabase.InjectFresh();
            Brand brand = EntityRepository.Instance.AddBrand("Acme", eDatabaseType.InstallerPersonal);
            Model model = brand.AddModel("AC-100");

            var creating = new ModelNameValidator(ModelNameValidator.eContext.CreatingNewModel, brand);
            creating.Validate("");
            Assert.False(creating.IsValid);
            Assert.Equal(Resx.Texts.msgModelNameIsMandatory, creating.InvalidMessage);

            // "ac-100" clashes with the stored AC-100 despite the different case.
            creating.Validate("ac-100");
            Assert.False(creating.IsValid);
            Assert.Contains("ac-100", creating.InvalidMessage);

            creating.Validate("AC-200");
            Assert.True(creating.IsValid);

            var renaming = new ModelNameValidator(ModelNameValidator.eContext.RenamingExistingModel, brand, model);
            // The model's own name with a trailing space is still accepted when renaming it.
            renaming.Validate("AC-100 ");
            Assert.True(renaming.IsValid);
        }
    }
}
