/*
 * Checks the backup dialog end to end against real files: each test rebuilds database.xml and the
 * dbbackup folder through Ui.Start, selects list entries, clicks the dialog's buttons and answers
 * the message and file boxes they open, then reads the resulting XML back with Ui.Names. Each fake
 * backup's only record is its own file name, so reading a file back shows which backup was copied.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SkypeBing.Tests
{
    public class BackUpDialogTests
    {
        /// <summary>
        /// Two names parse as dates and two do not, one of them holding an extra dot, so listing,
        /// ordering and extension stripping are all exercised.
        /// </summary>
        static readonly string[] Stored = { "05-3-2024.bkp", "12-11-2025.bkp", "my.backup.bkp", "manual.bkp" };

        static BackUpDialog Select(string entry)
        {
            BackUpDialog dialog = Ui.Start(new[] { "Live" }, Stored);
            // Setting SelectedItem to a value that is not in the list leaves nothing selected, so
            // the check below fails early on a wrong entry name.
            Ui.List(dialog).SelectedItem = entry;
            Assert.Equal(entry, Ui.List(dialog).SelectedItem);
            return dialog;
        }

        // Month first (invariant) and a Buddhist calendar (th-TH); 05-03-2024 parses but is written otherwise.
        [Theory]
        [InlineData("")]
        [InlineData("th-TH")]
        public void ListNamesEachBackupByItsFileDatesNewestFirst(string cultureName)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(cultureName);
            try
            {
                // The extra file parses as a date but is written unlike its parsed form, so it is
                // expected among the plain names rather than in the dated, newest-first run after
                // the live entry.
                string[] items = Ui.List(Ui.Start(new[] { "Live" }, Stored.Append("05-03-2024.bkp").ToArray())).Items.Cast<string>().ToArray();
                Assert.Equal(new[] { "Base de données en cours", "12-11-2025", "05-3-2024" }, items.Take(3));
                // The order of the undated names is not asserted, hence the sort before comparing;
                // entries lose only their final .bkp.
                Assert.Equal(new[] { "05-03-2024", "manual", "my.backup" }, items.Skip(3).OrderBy(item => item));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExportOfAStoredBackupWritesItsRecordsAndCancelWritesNothing()
        {
            BackUpDialog dialog = Select("05-3-2024");
            string target = Path.Combine(Ui.Dir, "export.bkp");
            File.Delete(target);

            Ui.Click(dialog, "button_export", Ui.Press("Cancel"));
            Assert.False(File.Exists(target));

            Ui.Click(dialog, "button_export", Ui.Choose(target, "Save"));
            Assert.Equal(new[] { "05-3-2024.bkp" }, Ui.Names(target));
        }

        [Fact]
        public void ImportCopiesTheChosenFileIntoTheBackupsUnderItsOwnName()
        {
            BackUpDialog dialog = Ui.Start(new[] { "Live" });
            string folder = Path.Combine(Ui.Dir, "elsewhere");
            Directory.CreateDirectory(folder);
            Ui.Write(Path.Combine(folder, "old.copy.bkp"), "Carol");

            Ui.Click(dialog, "button_import", Ui.Choose(Path.Combine(folder, "old.copy.bkp"), "Open"));
            Assert.Equal(new[] { "Carol" }, Ui.Names(Path.Combine(Ui.Backups, "old.copy.bkp")));
            Assert.Contains("old.copy", Ui.List(dialog).Items.Cast<string>());
        }

        [Fact]
        public void RestoreAnsweredYesOverwritesTheDatabaseAndClosesTheMainWindow()
        {
            BackUpDialog dialog = Select("my.backup");
            MainForm main = Application.OpenForms.OfType<MainForm>().Single();
            string database = Path.Combine(Ui.Dir, "database.xml");

            Ui.Click(dialog, "button_restore", Ui.Press("No"));
            Assert.Equal(new[] { "Live" }, Ui.Names(database));
            Assert.False(main.IsDisposed);

            // Yes is followed by an OK box; after it the database holds the backup's record and
            // the main window is disposed.
            Ui.Click(dialog, "button_restore", Ui.Press("Yes"), Ui.Press("OK"));
            Assert.Equal(new[] { "my.backup.bkp" }, Ui.Names(database));
            Assert.True(main.IsDisposed);
        }

        [Fact]
        public void DeleteRemovesTheFileAndItsEntry()
        {
            BackUpDialog dialog = Select("my.backup");

            Ui.Click(dialog, "deleteButton");
            Assert.False(File.Exists(Path.Combine(Ui.Backups, "my.backup.bkp")));
            Assert.DoesNotContain("my.backup", Ui.List(dialog).Items.Cast<string>());
            Assert.Contains("manual", Ui.List(dialog).Items.Cast<string>());
        }
    }
}
