using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using CalraVia.IRSplit.UI.Common.Globalization;
using Xunit;

namespace CalraVia.IRSplit.Tests.UICommon
{
    /// <summary>
    /// The LocalizationKeys lines of 008 (type full name; resource name; unique id) drive the texts
    /// a CustomComponentResourceManager applies: the unique id in identifier mode, and as the
    /// fallback when no translation assembly can be loaded.
    /// </summary>
    [Collection(UICommonCollection.Name)]
    public class LocalizationTests : IDisposable
    {
        private static readonly Assembly ms_fakeAssembly = _DefineAssembly("CalraVia.IRSplit.Dialogs.ImportModelProgressDialog", "CalraVia.IRSplit.Dialogs.NotListedDialog");
        private static readonly Type ms_dialogType = ms_fakeAssembly.GetType("CalraVia.IRSplit.Dialogs.ImportModelProgressDialog");
        private static readonly Type ms_unlistedType = ms_fakeAssembly.GetType("CalraVia.IRSplit.Dialogs.NotListedDialog");

        /// <summary>
        /// Types with the full names the keys name (the program's own ones are internal to 001),
        /// in an assembly loaded from disk as the program's are.
        /// </summary>
        private static Assembly _DefineAssembly(params string[] fullNames)
        {
            string directory = Path.Combine(Path.GetTempPath(), "uicommon-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            AssemblyName name = new AssemblyName("FakeDialogs");
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, directory);
            ModuleBuilder module = assembly.DefineDynamicModule(name.Name, name.Name + ".dll");
            foreach (string fullName in fullNames)
            {
                module.DefineType(fullName, TypeAttributes.Public, typeof(Form)).CreateType();
            }
            assembly.Save(name.Name + ".dll");
            return Assembly.LoadFile(Path.Combine(directory, name.Name + ".dll"));
        }

        public void Dispose()
        {
            CustomComponentResourceManager.ShowTextIdentifier = false;
            CustomComponentResourceManager.ResourceAssemblyNamePrefix = null;
        }

        [Fact]
        public void IdentifierMode_ShowsTheUniqueIdsOfTheListedKeys()
        {
            CustomComponentResourceManager.ShowTextIdentifier = true;
            var resources = new CustomComponentResourceManager(ms_dialogType);
            var button = new Button { Text = "Close" };
            var form = new Form { Text = "Import" };
            var label = new Label { Text = "unchanged" };

            resources.ApplyResources(button, "btnClose");
            resources.ApplyResources(form, "$this");
            resources.ApplyResources(label, "lbMessage");
            new CustomComponentResourceManager(ms_unlistedType).ApplyResources(label, "btnClose");

            Assert.Equal("ImportModelProgressDialog.btnClose.Text", button.Text);
            Assert.Equal("ImportModelProgressDialog.Text", form.Text);
            Assert.Equal("unchanged", label.Text);
        }

        [Fact]
        public void MissingTranslationAssembly_FallsBackToTheUniqueId()
        {
            CustomComponentResourceManager.ResourceAssemblyNamePrefix = "NoSuchTranslations";
            var button = new Button { Text = "Close" };

            new CustomComponentResourceManager(ms_dialogType).ApplyResources(button, "btnClose", new CultureInfo("it-IT"));

            Assert.Equal("ImportModelProgressDialog.btnClose.Text", button.Text);
        }

        [Fact]
        public void LocalizationHelper_IdentifierMode_RetextsTheFieldsAndTheTitleOfAProgramDialog()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            CustomComponentResourceManager.ShowTextIdentifier = true;
            // A culture of its own: for the invariant one the compiled resources come before the keys.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
            try
            {
                // The dialog localizes itself with a LocalizationHelper after InitializeComponent.
                using (var dialog = new CalraVia.IRSplit.Dialogs.ImportModelProgressDialog())
                {
                    Assert.Equal("ImportModelProgressDialog.Text", dialog.Text);
                    Assert.Equal("ImportModelProgressDialog.btnClose.Text", dialog.Controls.Find("btnClose", true).Single().Text);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
