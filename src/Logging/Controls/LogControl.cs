/*
 * Lets the user pick a log file, appends messages to it through a Log instance, and keeps the
 * buttons, links and two indicator panels in step with that log's state. StartLog replaces the Log
 * and rewires its content-changed handler, and Stop disables logging. Both end with
 * SetStateDependantUi, and OnLogStarted and OnLogStopped report those transitions.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Utils.FileSystem;
using Utils.Gui;

namespace Utils.Logging.Controls
{
    public partial class LogControl : UserControl
    {
        /// <summary>
        /// Stays null until a file is chosen. Every member checks for null before using it, and a
        /// stopped log is kept so its file can still be opened.
        /// </summary>
        private Log _log = null;

        public LogControl()
        {
            InitializeComponent();
            this.VisibleChanged += LogControl_VisibleChanged;
        }

        /// <summary>
        /// Returns false when no log has been started; otherwise returns what Log.Append reports.
        /// </summary>
        public bool Trace(string msg)
        {
            bool ret = false;
            if (_log != null)
            {
                ret = _log.Append(msg);
            }
            return ret;
        }

        public bool Trace(string formatStr, params object[] arguments)
        {
            return Trace(String.Format(formatStr, arguments));
        }

        private void Stop()
        {
            // is_logging is read before disabling, so OnLogStopped fires only when a running log
            // was stopped, not on a second Stop.
            bool was_logging = false;
            if (_log != null)
            {
                was_logging = _log.is_logging;
                _log.DisableLogging();
            }
            SetStateDependantUi();
            if (was_logging)
            {
                OnLogStopped.SafeInvoke();
            }
        }

        private void OpenFile()
        {
            // The file may not exist yet or may have been removed, in which case nothing is
            // launched. Otherwise the shell opens it with its associated program.
            if (_log != null && File.Exists(_log.file_path))
            {
                Process.Start(new ProcessStartInfo(_log.file_path) { UseShellExecute = true });
            }
        }

        private void OpenFolder()
        {
            if (_log != null && File.Exists(_log.file_path))
            {
                string folder = Path.GetDirectoryName(_log.file_path);
                Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Suggests a name made of a 14-digit local timestamp followed by _log.txt. Logging
            // begins only when the dialog's FileOk fires.
            saveLogDialog.FileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_log.txt";
            saveLogDialog.ShowDialog();
        }

        private void saveLogDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StartLog(saveLogDialog.FileName);
        }

        private void StartLog(string file_name)
        {
            if (!string.IsNullOrEmpty(file_name))
            {
                // The old log's handler is removed first, so that log's later changes no longer
                // flash this control's panel.
                if (_log != null)
                {
                    _log.OnContentChanged -= _log_OnContentChanged;
                }
                _log = new Log(file_name);
                _log.OnContentChanged += _log_OnContentChanged;
                // OnLogStarted fires before the first trace line is written.
                OnLogStarted.SafeInvoke();
                Trace("Log started");
            }
            SetStateDependantUi();
        }

        private void _log_OnContentChanged()
        {
            // Flashes the panel for 500 ms and restores Transparent explicitly, so rapid changes
            // do not leave the flash color as the restored one.
            new BackgroundColorTemporaryChanger(panelContentChanged, Color.PaleTurquoise, Color.Transparent, 500);
        }

        private void linkLabelOpenFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenFile();
        }

        private void linkLabelOpenFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenFolder();
        }

        private void LogControl_VisibleChanged(object sender, EventArgs e)
        {
            SetStateDependantUi();
        }

        /// <summary>
        /// Save and Stop are kept mutually exclusive: exactly one of them is visible at any time.
        /// The Open links stay enabled once a log is started, so a stopped log can still be opened.
        /// </summary>
        private void SetStateDependantUi()
        {
            SetLoggingIndicator();
            GuiUtils.SetControlEnabledState(linkLabelOpenFile, _log != null);
            GuiUtils.SetControlEnabledState(linkLabelOpenFolder, _log != null);
            GuiUtils.SetControlVisibility(buttonSave, _log == null || !_log.is_logging);
            GuiUtils.SetControlVisibility(buttonStop, _log != null && _log.is_logging);
        }

        private void SetLoggingIndicator()
        {
            Color panelColor = Color.IndianRed;
            if (_log != null && _log.is_logging)
            {
                panelColor = Color.LightGreen;
            }
            GuiUtils.SetControlBackcolor(panelLoggingEnabled, panelColor);
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            Stop();
        }
    }
}
