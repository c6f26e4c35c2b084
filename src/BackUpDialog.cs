/*
 * Shows a fixed-size dialog that lists database backups kept as .bkp files in a dbbackup folder
 * beside the executable, and lets the user export, import, restore or delete them. Index 0 of the
 * list is always the live database, followed by dated names newest first, then any other names.
 * Export, restore and delete turn the selected entry's text plus ".bkp" back into a file path, so
 * the list text must match the file names. Import and delete reload the list afterwards. Restore
 * overwrites database.xml and disposes the parent window, so the restored data is only loaded
 * after a restart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SkypeBing
{
    public class BackUpDialog : Form
    {
        /// <summary>
        /// The live data, read only when index 0 is exported.
        /// </summary>
        private Base database;
        /// <summary>
        /// Disposed after a restore, which ends the running application.
        /// </summary>
        private MainForm parentWindow;

        private ListBox backupList;
        private Label label1;
        private Button button_export;
        private Button button_restore;
        private Button button_import;
        private Button deleteButton;

        //Required for the database
        public BackUpDialog(Base database, MainForm parent)
        {
            this.database = database;
            this.parentWindow = parent;
            // Must run before loadBackUpFiles, which uses the backupList it creates.
            InitializeComponent(); 
            
            loadBackUpFiles();
        }
        
        //lookup previous backups and load them into the listbox
        private void loadBackUpFiles()
        {
            string[] files = new string[0];

            // On a first run the folder is missing, so it is created and listed again, giving no
            // files.
            try
            {
                files = Directory.GetFiles(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\dbbackup", "*.bkp");
            }
            catch (DirectoryNotFoundException)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\dbbackup");
                files = Directory.GetFiles(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\dbbackup", "*.bkp");
            }

            // Cleared so that reloading after an import or delete doesn't duplicate entries.
            backupList.Items.Clear();
            List<DateTime> dates = new List<DateTime>();
            List<string> other = new List<string>();
            //Get a list of all the dates 
            foreach (string filename in files)
            {
                // The list entry is the file name without its .bkp. Names in the listed date form
                // are shown newest first, the rest follow in folder order.
                string date = Path.GetFileNameWithoutExtension(filename);
                try
                {
                    // A name that parses but is written otherwise (05-03-2024) keeps its own text.
                    DateTime parsed = DateTime.ParseExact(date, "dd-M-yyyy", CultureInfo.InvariantCulture);
                    if (string.Format(CultureInfo.InvariantCulture, "{0:dd-M-yyyy}", parsed) == date)
                    {
                        dates.Add(parsed);
                    }
                    else
                    {
                        other.Add(date);
                    }
                }
                catch (System.Exception)
                {
                    other.Add(date);
                }
            }

            // Sorting ascending and then reversing puts the newest first, e.g. 01-1-2024 before
            // 15-6-2023.
            dates.Sort();
            dates.Reverse();
            // This entry has no file behind it, and each handler tests for index 0 instead of
            // building a path from it.
            backupList.Items.Add("Base de données en cours");
            for (int i = 0; i < dates.Count; i++)
            {
                // The listed text is reused as the file name, so this format must match how dated
                // backups are named, e.g. 5 March 2024 becomes 05-3-2024 whatever the culture's calendar.
                backupList.Items.Add(string.Format(CultureInfo.InvariantCulture, "{0:dd-M-yyyy}", dates[i]));
            }
            for (int i = 0; i < other.Count; i++)
            {
                backupList.Items.Add(other[i]);   
            }            
            // Moving the selection to index 0 fires UpdateRestoreButton, so restore and delete
            // stay disabled after every reload until another entry is picked.
            backupList.SelectedIndex = 0;

        }

        //Export the existing database
        private void button_export_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "DataBase BackUp File|*.bkp";
            saveDialog.Title = "Exporter la base de données";

            saveDialog.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is written.
            if (saveDialog.FileName != "")
            {
                // Index 0 saves the in-memory data; any other entry is read from its .bkp into a
                // fresh Base and written out again, not copied byte for byte.
                if (backupList.SelectedIndex == 0)
                {
                    BackUpDataBase(saveDialog.FileName);
                }
                else
                { 
                    Base backup = new Base();
                    backup.ReadXml(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\dbbackup\\" + backupList.Items[backupList.SelectedIndex] + ".bkp");
                    backup.WriteXml(saveDialog.FileName);
            
                }
            }
        }

        //Toggle the restore and delete buttons
        private void UpdateRestoreButton(object sender, EventArgs e)
        {
            // The live database can't be restored over itself or deleted, so both buttons follow
            // whether index 0 is selected.
            if (backupList.SelectedIndex == 0)
            {
                button_restore.Enabled = false;
                deleteButton.Enabled = false;
            }
            else
            {
                button_restore.Enabled = true;
                deleteButton.Enabled = true;
            }
        }

        //Import a file into the backup list
        private void button_import_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = "DataBase BackUp File|*.bkp";
            openDialog.Title = "Importer la base de données";
            openDialog.ShowDialog();
            Base import = new Base();

            //If the user actually selected a file, import it and add it to the backups
            if (openDialog.FileName != "")
            {
                import.ReadXml(openDialog.FileName);
                import.WriteXml(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\dbbackup\\" + Path.GetFileName(openDialog.FileName));
                // Reloading makes the imported entry appear and resets the selection to index 0.
                loadBackUpFiles(); 
            }
        }

        //Write out the xml database with the file name specified
        private void BackUpDataBase(string fileName)
        {
            try
            {
                // A write failure is reported in a message box rather than thrown, so the export
                // handler goes on normally.
                database.WriteXml(fileName);
            }
            catch (Exception)
            {
                MessageBox.Show("Cannot Write DataBase , Please Contact your Software Provider Immediately !");
            }
        }

        //Restore the selected database backup
        private void button_restore_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is read or written unless the user confirms with Yes.
                if (MessageBox.Show("Cela va écraser votre base de données courante\nVoulez vous vraiment continuer ?", "Réstauration", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Base restore = new Base();
                    restore.ReadXml(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\dbbackup\\" + backupList.Items[backupList.SelectedIndex] + ".bkp");
                    // The backup passes through a Base and is written over database.xml.
                    restore.WriteXml(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\database.xml");
                    MessageBox.Show("L'application va se terminer\nVeillez Relancer l'application afin de charger la nouvelle base de données");
                    // The running application keeps its old data, so the user is told to relaunch
                    // to load the restored database.
                    parentWindow.Dispose();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Cannot Read DataBase , Please Contact your Software Provider Immediately !");
            }
        }

        //Delete the selected backup
        private void deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The path is rebuilt from the list text plus .bkp.
                File.Delete(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\dbbackup\\" + backupList.Items[backupList.SelectedIndex] + ".bkp");
                // Reloading drops the deleted entry and returns the selection to index 0,
                // disabling restore and delete again.
                loadBackUpFiles();
            }
            catch (Exception)
            {

                MessageBox.Show("Cannot delete backup file , Please verfy you have the appropriate permissions !");
            }
        }

        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.backupList = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button_export = new System.Windows.Forms.Button();
            this.button_restore = new System.Windows.Forms.Button();
            this.button_import = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // backupList
            // 
            this.backupList.FormattingEnabled = true;
            this.backupList.Location = new System.Drawing.Point(12, 25);
            this.backupList.Name = "backupList";
            this.backupList.Size = new System.Drawing.Size(433, 121);
            this.backupList.TabIndex = 0;
            this.backupList.SelectedIndexChanged += new System.EventHandler(this.UpdateRestoreButton);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Database Image";
            // 
            // button_export
            // 
            this.button_export.Location = new System.Drawing.Point(12, 181);
            this.button_export.Name = "button_export";
            this.button_export.Size = new System.Drawing.Size(213, 23);
            this.button_export.TabIndex = 2;
            this.button_export.Text = "Export to File";
            this.button_export.UseVisualStyleBackColor = true;
            this.button_export.Click += new System.EventHandler(this.button_export_Click);
            // 
            // button_restore
            // 
            this.button_restore.Enabled = false;
            this.button_restore.Location = new System.Drawing.Point(12, 152);
            this.button_restore.Name = "button_restore";
            this.button_restore.Size = new System.Drawing.Size(213, 23);
            this.button_restore.TabIndex = 2;
            this.button_restore.Text = "Restore Selected Image";
            this.button_restore.UseVisualStyleBackColor = true;
            this.button_restore.Click += new System.EventHandler(this.button_restore_Click);
            // 
            // button_import
            // 
            this.button_import.Location = new System.Drawing.Point(231, 181);
            this.button_import.Name = "button_import";
            this.button_import.Size = new System.Drawing.Size(214, 23);
            this.button_import.TabIndex = 2;
            this.button_import.Text = "Import File";
            this.button_import.UseVisualStyleBackColor = true;
            this.button_import.Click += new System.EventHandler(this.button_import_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Enabled = false;
            this.deleteButton.Location = new System.Drawing.Point(231, 152);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(214, 23);
            this.deleteButton.TabIndex = 2;
            this.deleteButton.Text = "Delete Selected Image";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // BackUpDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(457, 207);
            this.Controls.Add(this.button_import);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.button_restore);
            this.Controls.Add(this.button_export);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.backupList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackUpDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import / Export Database";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
