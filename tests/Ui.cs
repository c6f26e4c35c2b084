using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SkypeBing.Tests
{
    // Drives the program's windows as a person would; the modal dialogs are answered from a timer.
    static class Ui
    {
        public static string Dir => Path.GetDirectoryName(Application.ExecutablePath);
        public static string Backups => Path.Combine(Dir, "dbbackup");

        // Clears the files and windows of earlier tests, writes database.xml and the named backups,
        // then opens the dialog from the main window's button.
        public static BackUpDialog Start(string[] live, params string[] backups)
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                open.Dispose();
            if (Directory.Exists(Backups))
                Directory.Delete(Backups, true);
            Directory.CreateDirectory(Backups);
            Write(Path.Combine(Dir, "database.xml"), live);
            foreach (string name in backups)
                Write(Path.Combine(Backups, name), name);

            MainForm main = new MainForm();
            main.Show();
            ((Button)main.Controls["button_database"]).PerformClick();
            return Application.OpenForms.OfType<BackUpDialog>().Single();
        }

        public static void Write(string path, params string[] names)
        {
            DataSet data = new DataSet("Base");
            DataTable table = data.Tables.Add("Client");
            table.Columns.Add("Name");
            foreach (string name in names)
                table.Rows.Add(name);
            data.WriteXml(path);
        }

        public static string[] Names(string path)
        {
            Base data = new Base();
            data.ReadXml(path);
            return data.Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["Name"]).ToArray();
        }

        public static ListBox List(BackUpDialog dialog) => (ListBox)dialog.Controls["backupList"];

        // Clicks a button of the form; each modal dialog it opens is handed to the next answer.
        public static void Click(Form form, string button, params Action<Form>[] answers)
        {
            List<Form> answered = new List<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !answered.Contains(f));
                if (modal != null && answered.Count < answers.Length)
                {
                    answered.Add(modal);
                    answers[answered.Count - 1](modal);
                }
            };
            timer.Start();
            ((Button)form.Controls[button]).PerformClick();
            timer.Stop();
            Assert.Equal(answers.Length, answered.Count);
        }

        public static Action<Form> Press(string text) => form => All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

        // Types a path into a file dialog's empty file name box, then presses Save or Open.
        public static Action<Form> Choose(string path, string button) => form =>
        {
            form.Controls.OfType<ComboBox>().First(box => box.Text == "").Text = path;
            Press(button)(form);
        };

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
                foreach (Control control in All(child).Prepend(child))
                    yield return control;
        }
    }
}
