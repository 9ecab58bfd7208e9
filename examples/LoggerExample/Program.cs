/*
 * Builds a small window that writes to the application event log. It creates the EventLogger
 * singleton with trace logging on. Each press of the write button sends one numbered Trace line
 * through Logger and the same line to the on-form LogControl. The settings button opens the
 * logger's configuration dialog and then shows the log file path again. When the window closes,
 * Application.Run returns and the logger is flushed.
 */
using System;
using System.Windows.Forms;
using Utils.FileSystem;
using Utils.Logging;
using Utils.Logging.Controls;

namespace LoggerExample
{
    /// <summary>
    /// A caller of the library: it starts the application event log, hosts a LogControl, writes
    /// lines through Logger and opens the logger's settings dialog.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            EventLogger logger = EventLogger.CreateInstance(new LoggerConfig { LogTraces = true });

            var form = new Form { Text = "Bravevik Utils example", Width = 420, Height = 160 };
            var log_control = new LogControl { Left = 10, Top = 10 };
            var write = new Button { Text = "Write to the event log", Left = 10, Top = 50, Width = 180 };
            var settings = new Button { Text = "Event log settings...", Left = 200, Top = 50, Width = 180 };
            var file = new Label { Left = 10, Top = 90, Width = 390, Text = logger.FilePath };

            int count = 0;
            write.Click += (s, e) =>
            {
                count++;
                Logger.Trace($"Button pressed {count} times");
                log_control.Trace("Button pressed {0} times", count);
            };
            settings.Click += (s, e) =>
            {
                // ShowDialog does not dispose the form when it closes, so the using statement
                // does.
                using var dialog = new FormLogDebugTracesConf();
                dialog.ShowDialog(form);
                file.Text = logger.FilePath;
            };

            form.Controls.AddRange(new Control[] { log_control, write, settings, file });
            Application.Run(form);
            logger.Flush();
        }
    }
}
