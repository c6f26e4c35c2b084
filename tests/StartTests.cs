/*
 * Checks that the main window's button opens the dialog with the live database as its first entry,
 * and that restore and delete are enabled only while a stored backup is selected.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SkypeBing.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensTheDialogAndExportsTheLiveDatabase()
        {
            BackUpDialog dialog = Ui.Start(new[] { "Alice", "Bob" });
            Assert.Equal("Base de données en cours", Ui.List(dialog).Items[0]);

            string target = Path.Combine(Ui.Dir, "export.bkp");
            File.Delete(target);
            Ui.Click(dialog, "button_export", Ui.Choose(target, "Save"));
            Assert.Equal(new[] { "Alice", "Bob" }, Ui.Names(target));
        }

        [Fact]
        public void RestoreAndDeleteAreOnlyEnabledOnAStoredBackup()
        {
            // With no live rows the list still shows the live entry at index 0, and the one backup
            // sits at index 1.
            BackUpDialog dialog = Ui.Start(new string[0], "manual.bkp");
            Assert.False(dialog.Controls["button_restore"].Enabled);
            Assert.False(dialog.Controls["deleteButton"].Enabled);

            Ui.List(dialog).SelectedIndex = 1;
            Assert.True(dialog.Controls["button_restore"].Enabled);
            Assert.True(dialog.Controls["deleteButton"].Enabled);

            Ui.List(dialog).SelectedIndex = 0;
            Assert.False(dialog.Controls["button_restore"].Enabled);
        }
    }
}
