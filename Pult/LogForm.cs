/*
 * Shows the program's log, Log.Items, in a list that follows new entries: while the window is open
 * Log.DisplayAction brings the list up to date.
 */
using System;
using System.Windows.Forms;

namespace Pult
{
    public class LogForm : Form
    {
        private readonly ListBox lbxLog;
        private int shownCount;

        public LogForm()
        {
            Text = "Log";
            Width = 900;
            Height = 500;
            lbxLog = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true, IntegralHeight = false };
            Controls.Add(lbxLog);
            Shown += (s, e) => { RefreshItems(); Log.DisplayAction = OnLogAdded; };
            FormClosed += (s, e) => Log.DisplayAction = () => { };
        }

        private void OnLogAdded()
        {
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke(new MethodInvoker(RefreshItems));
        }

        private void RefreshItems()
        {
            LogItem[] items;
            // Log.Add is synchronized on the Log type, so this lock keeps the list still while it is copied.
            lock (typeof(Log))
                items = Log.Items.ToArray();
            lbxLog.BeginUpdate();
            for (; shownCount < items.Length; shownCount++)
                lbxLog.Items.Add(string.Format("{0} - {1} : {2}", items[shownCount].DateTime, items[shownCount].Type, items[shownCount].Message));
            lbxLog.EndUpdate();
            lbxLog.TopIndex = Math.Max(0, lbxLog.Items.Count - 1);
        }
    }
}
