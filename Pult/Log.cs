/*
 * Keeps an event log both as an in-memory list and as lines appended to a text file, and calls
 * DisplayAction after each entry so a view can refresh.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;

namespace Pult
{
    public class Log
    {
        public static string pathToLogFile = "log.txt";
        public static Action DisplayAction = () => { };
        public static List<LogItem> Items = new List<LogItem>();

        static object locker = null;
        /// <summary>
        /// Runs once before the first use of Log, so the file is emptied at startup and holds only
        /// this run's entries. The path is relative to the current working directory.
        /// </summary>
        static Log()  //статический конструктор вызывается ОДИН раз при вызове любого метода класса
        { 
            locker = new object();
            if (File.Exists(pathToLogFile))
                File.Delete(pathToLogFile);
        }
        /// <summary>
        /// Calls are serialized twice, by the Synchronized attribute and by the lock, and
        /// DisplayAction runs while both are held. DateTime.Now is read separately for the list and
        /// for the file line, so the two timestamps can differ slightly.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]    //метод синхронизированный, чтоб все потоки не обращались одновременно
        public static void Add(TypeOfAction type, string message)
        {
            lock (locker)
            {
                try  //try-catch для выявления возможных ошибок
                {
                    Items.Add(new LogItem(DateTime.Now, type, message));
                    //add new string with message to log file
                    File.AppendAllText(pathToLogFile, string.Format("{0} - {1} : {2}{3}", DateTime.Now, type, message, Environment.NewLine));
                    DisplayAction();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "; "+ex.TargetSite);
                }
            }
        }
    }

    public class LogItem
    {
        /// <summary>
        /// These defaults are always overwritten by the only constructor.
        /// </summary>
        public DateTime DateTime = DateTime.Now;
        public TypeOfAction Type = TypeOfAction.Other;
        public string Message = string.Empty;

        public LogItem(DateTime dt, TypeOfAction type, string msg)
        {
            DateTime = dt;
            Type = type;
            Message = msg;
        }
    }
}
