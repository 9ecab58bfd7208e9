/*
 * Drives a LogControl through one logging session on a shown form. Choosing a file is played by
 * setting the private saveLogDialog's file name and raising its OnFileOk. After that, Trace writes
 * lines, the save and stop buttons swap, the indicator turns green and the content panel flashes.
 * Clicking stop reverses all of this, and the file ends up with exactly the start line and the one
 * accepted trace.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Utils.Logging.Controls;
using Xunit;

namespace Utils.Tests
{
    public class LogControlTests
    {
        /// <summary>
        /// Plays the user choosing a file in the control's save dialog.
        /// </summary>
        private static void ChooseFileInSaveDialog(LogControl control, string file)
        {
            // Looks up the private field by name and calls FileDialog's protected OnFileOk, so the
            // control reacts as if the user had confirmed the dialog; renaming the field breaks
            // this helper.
            var dialog = (SaveFileDialog)typeof(LogControl).GetField("saveLogDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            dialog.FileName = file;
            typeof(FileDialog).GetMethod("OnFileOk", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { new CancelEventArgs() });
        }

        [Fact]
        public void LogControl_StartsTracesAndStopsALog()
        {
            using var folder = new TempFolder();
            string file = Path.Combine(folder.path, "session.txt");
            using var form = new Form();
            var control = new LogControl();
            form.Controls.Add(control);
            int started = 0, stopped = 0;
            control.OnLogStarted += () => started++;
            control.OnLogStopped += () => stopped++;
            form.Show();
            var save = Gui.Find<Button>(control, "buttonSave");
            var stop = Gui.Find<Button>(control, "buttonStop");
            var indicator = Gui.Find<Panel>(control, "panelLoggingEnabled");
            var content = Gui.Find<Panel>(control, "panelContentChanged");

            // With no file chosen, Trace returns false and nothing is written.
            Assert.False(control.Trace("before start"));
            Assert.True(save.Visible);
            Assert.False(stop.Visible);
            Assert.Equal(Color.IndianRed, indicator.BackColor);

            ChooseFileInSaveDialog(control, file);
            Assert.True(control.Trace("value {0}", 42));
            Assert.False(save.Visible);
            Assert.True(stop.Visible);
            Assert.Equal(Color.LightGreen, indicator.BackColor);
            // A write flashes the content panel PaleTurquoise and then returns it to Transparent;
            // both states are waited for by pumping.
            Assert.True(Gui.PumpUntil(() => content.BackColor == Color.PaleTurquoise));
            Assert.True(Gui.PumpUntil(() => content.BackColor == Color.Transparent));
            // The started event is checked only after pumping, so it may arrive later than the
            // trace call.
            Assert.True(Gui.PumpUntil(() => started == 1));

            stop.PerformClick();
            Assert.False(control.Trace("after stop"));
            Assert.True(save.Visible);
            Assert.False(stop.Visible);
            Assert.Equal(Color.IndianRed, indicator.BackColor);
            Assert.True(Gui.PumpUntil(() => stopped == 1));

            string[] lines = File.ReadAllLines(file);
            // Only two lines, because the traces refused before start and after stop never reach
            // the file.
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" Log started", lines[0]);
            Assert.EndsWith(" value 42", lines[1]);
        }
    }
}
