/*
 * Runs MainForm only if no other process already holds the named mutex; otherwise it shows a
 * message and exits. An ObjectDisposedException escaping Application.Run is swallowed, so the
 * program ends quietly.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace SkypeBing
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool isNew;
            var instanceMutex = new System.Threading.Mutex(true, "SkypeChatBotAppInstance", out isNew);
            if (!isNew)
            {
                MessageBox.Show("L'aplication est déja Lancé.");
            } else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                try
                {
                    Application.Run(new MainForm());
                }
                catch (ObjectDisposedException)
                { }

                // Keeps the mutex reachable until Run returns, so it isn't collected while the
                // window is open, which would let a second instance start.
                GC.KeepAlive(instanceMutex);
            }            
        }
    }


}
