/*
 * Opens the main window only when DoseAssistantStarter.Start returns false and no other process
 * holds the named mutex; otherwise it shows a notice, and any exception is appended to a text file
 * and displayed.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Pult
{
    static class Program
    {
        /// <summary>
        /// The static field keeps the owned mutex referenced while Application.Run blocks.
        /// </summary>
        private static Mutex m_instance;
        private const string m_appName = "DoseAssistantMutex";

        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                if (!DoseAssistantStarter.Start())
                {
                    bool createdNew;
                    m_instance = new Mutex(true, m_appName, out createdNew);
                    // createdNew is false when another process already created a mutex with this
                    // name.
                    if (createdNew)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new MainForm());
                    }
                    else
                    {
                        MessageBox.Show("Appplication Has Started!");
                    }
                }
            }
            catch (Exception ex)
            {
                // The relative path resolves against the current working directory, and appending
                // keeps errors from earlier runs.
                File.AppendAllText("someErrText.txt", ex.ToString());
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
