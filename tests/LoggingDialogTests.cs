/*
 * Tests the logging configuration dialog against the shared EventLogger, which UseLogger points at
 * a temporary folder. The first test checks that the shown form mirrors the logger's folder, level
 * switches, size limit and unit. It also checks that the check boxes, the None and All links, the
 * size box and the unit combo write straight back to the logger, and that reopening the form keeps
 * the limit. The second test walks the file name presets and the advanced free-text pattern; the
 * warning label shows for the patterns here that lack a {date:...} part.
 */
using System.Windows.Forms;
using ByteSizeLib;
using Utils.FileSystem;
using Utils.Logging.Controls;
using Xunit;

namespace Utils.Tests
{
    public class FormLogDebugTracesConfTests
    {
        [Fact]
        public void Dialog_ReflectsLoggerAndWritesChangesBack()
        {
            using var folder = new TempFolder();
            EventLogger logger = EventLoggerTests.UseLogger(folder.path);
            using var form = new FormLogDebugTracesConf();
            form.Show();
            Assert.NotNull(form.Icon);
            Assert.NotNull(Gui.Find<PictureBox>(form, "pictureBoxPackage").Image);

            var status = Gui.Find<Label>(form, "labelLoggerStatus");
            // The folder box fills after the form is shown, so it is waited for before the other
            // fields are read.
            Assert.True(Gui.PumpUntil(() => Gui.Find<TextBox>(form, "textBoxLogFolder").Text == logger.LogsPath));
            var traces = Gui.Find<CheckBox>(form, "checkBoxLogTraces");
            var size = Gui.Find<NumericUpDown>(form, "numericUpDownMaxSize");
            var units = Gui.Find<ComboBox>(form, "comboBoxUnits");
            Assert.Equal("Running", status.Text);
            // UseLogger turns traces on and debug off by default, which is what these two check
            // boxes reflect.
            Assert.True(traces.Checked);
            Assert.False(Gui.Find<CheckBox>(form, "checkBoxLogDebug").Checked);
            Assert.Equal(logger.FileSize.ToString(), Gui.Find<Label>(form, "labelActualCurrentSize").Text);
            // The logger's starting limit is shown as 512 in the KiB unit.
            Assert.Equal(512, size.Value);
            Assert.Equal("KiB", units.SelectedItem);

            // One by one, then None and All.
            Gui.Click(traces);
            // Unchecking traces turns LogsTraces off at once, with no apply step.
            Assert.False(logger.LogsTraces);
            // None turns every level off, so the logger stops; the status label catches up only
            // after pumping.
            Gui.ClickLink(Gui.Find<LinkLabel>(form, "linkLabelEventsNone"));
            Assert.False(logger.IsLogging);
            Assert.True(Gui.PumpUntil(() => status.Text == "Stopped"));
            // All turns every level back on, and the status returns to Running.
            Gui.ClickLink(Gui.Find<LinkLabel>(form, "linkLabelEventsAll"));
            Assert.True(logger.LogsDebug && logger.LogsInfo && logger.LogsWarning && logger.LogsTraces && logger.LogsExceptions);
            Assert.True(Gui.PumpUntil(() => status.Text == "Running"));

            // Size and units: the same number is read again in the new unit.
            size.Value = 3;
            // 3 in the KiB unit means a 3 KiB limit.
            Assert.Equal(ByteSize.FromKibiBytes(3), logger.MaxFileSize);
            units.SelectedIndex = 1;
            // Index 1 is MiB here, and the unchanged 3 is read again as 3 MiB.
            Assert.Equal(ByteSize.FromMebiBytes(3), logger.MaxFileSize);

            // With the folder box emptied, "Choose folder..." still opens the folder browser.
            Gui.Find<TextBox>(form, "textBoxLogFolder").Text = "";
            // The click on Choose folder returns only once the browser has closed, so a timer
            // ticking every 200 ms finds a second open form and presses its Cancel button.
            Form browser = null;
            using var timer = new Timer { Interval = 200, Enabled = true };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open != form)
                        browser = open;
                if (browser == null) return;
                // Stopped as soon as the browser is found, so Cancel is pressed once.
                timer.Stop();
                foreach (Control button in browser.Controls)
                    if (button.Text == "Cancel")
                        Gui.Click(button);
            };
            Gui.Click(Gui.Find<Button>(form, "buttonChooseFolder"));
            Assert.NotNull(browser);
            form.Close();

            // Opening the dialog again shows the limit and leaves it as it is.
            using var again = new FormLogDebugTracesConf();
            again.Show();
            Assert.True(Gui.PumpUntil(() => Gui.Find<NumericUpDown>(again, "numericUpDownMaxSize").Value == 3));
            Assert.Equal(ByteSize.FromMebiBytes(3), logger.MaxFileSize);
            again.Close();
        }

        [Fact]
        public void Dialog_PatternPresetsAndAdvancedPatternWithWarning()
        {
            using var folder = new TempFolder();
            EventLogger logger = EventLoggerTests.UseLogger(folder.path);
            using var form = new FormLogDebugTracesConf();
            form.Show();
            var presets = Gui.Find<ComboBox>(form, "comboBoxFilePatternPreset");
            var warning = Gui.Find<Label>(form, "labelPatternWarning");
            var advanced = Gui.Find<CheckBox>(form, "checkBoxAdvancedPattern");
            var manual = Gui.Find<TextBox>(form, "textBoxManualFilePattern");
            // The logger starts on the daily pattern, which is the first preset, and the combo is
            // waited for until it shows it.
            Assert.True(Gui.PumpUntil(() => "event_log_{date:yyyyMMdd}.log".Equals(presets.SelectedItem)));
            Gui.Find<CheckBox>(form, "checkBoxShowAdvancedOptions").Checked = true;

            presets.SelectedItem = "event_log_{date:yyyyMMdd_HH}.log";
            // Picking a preset writes it straight to the logger as the file name pattern; this
            // hourly pattern has a date part, so no warning shows.
            Assert.Equal("event_log_{date:yyyyMMdd_HH}.log", logger.LogFileNamePattern);
            Assert.False(warning.Visible);
            presets.SelectedItem = "event_log.log";
            // With no placeholders, the file path is the folder, a forward slash and the pattern
            // itself.
            Assert.Equal(folder.path + "/event_log.log", logger.FilePath);
            Assert.True(warning.Visible);
            // The logger's change notice refills the dialog, and the warning stays.
            Assert.True(Gui.PumpUntil(() => manual.Text == "event_log.log"));
            Assert.True(warning.Visible);

            advanced.Checked = true;
            // Advanced mode disables the preset combo and shows the manual box, which writes each
            // edit to the logger.
            Assert.False(presets.Enabled);
            Assert.True(manual.Visible);
            manual.Text = "custom_{date:yyyy}.txt";
            Assert.Equal("custom_{date:yyyy}.txt", logger.LogFileNamePattern);
            Assert.False(warning.Visible);
            manual.Text = "custom.txt";
            Assert.True(warning.Visible);

            // Leaving advanced mode with a custom pattern goes back to the first preset.
            advanced.Checked = false;
            Assert.Equal("event_log_{date:yyyyMMdd}.log", logger.LogFileNamePattern);
            Assert.False(warning.Visible);

            // With the combo already on the first preset, hiding the advanced options writes it.
            advanced.Checked = true;
            manual.Text = "bar.txt";
            Gui.Find<CheckBox>(form, "checkBoxShowAdvancedOptions").Checked = false;
            Assert.Equal("event_log_{date:yyyyMMdd}.log", logger.LogFileNamePattern);
            form.Close();
        }
    }
}
