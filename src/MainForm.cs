using System;
using System.IO;
using System.Windows.Forms;

namespace SkypeBing
{
    public class MainForm : Form
    {
        private Base database = new Base();

        private Button button_database;

        public MainForm()
        {
            InitializeComponent();

            // The live database is database.xml beside the executable, the file a restore writes;
            // without it the data set stays empty.
            string fileName = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\database.xml";
            if (File.Exists(fileName))
            {
                database.ReadXml(fileName);
            }
        }

        //Open the import / export dialog over the live database
        private void button_database_Click(object sender, EventArgs e)
        {
            // Show, not ShowDialog: a restore disposes this window, and that must end Application.Run.
            new BackUpDialog(database, this).Show();
        }

        private void InitializeComponent()
        {
            this.button_database = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_database
            // 
            this.button_database.Location = new System.Drawing.Point(12, 12);
            this.button_database.Name = "button_database";
            this.button_database.Size = new System.Drawing.Size(213, 23);
            this.button_database.TabIndex = 0;
            this.button_database.Text = "Import / Export Database";
            this.button_database.UseVisualStyleBackColor = true;
            this.button_database.Click += new System.EventHandler(this.button_database_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(237, 47);
            this.Controls.Add(this.button_database);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Back end";
            this.ResumeLayout(false);

        }
    }
}
