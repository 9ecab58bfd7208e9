/*
 * Configures the shared EventLogger through a WinForms dialog. It reads the logger's event
 * switches, folder, file-name pattern and maximum size into the controls, and writes each user
 * edit straight back to EventLogger.Instance, with no separate apply step. Every refresh goes
 * through SetUiData, which detaches the control handlers, fills the controls and reattaches the
 * handlers, so filling the controls never writes values back. SetUiData runs when the form is
 * shown and whenever the logger reports a config change, moved onto the UI thread when needed. The
 * advanced file-pattern group starts hidden on Load, and a timer animates the window height when
 * the user toggles it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using ByteSizeLib;
using Utils.FileSystem;

namespace Utils.Logging.Controls;

public partial class FormLogDebugTracesConf : Form
{
    /// <summary>
    /// Text shown in labelPatternWarning whenever a pattern lacks the literal "{date:". It replaces
    /// the shorter text the designer puts there at first.
    /// </summary>
    private const string WarningNoDateToken = "⚠ Without {date}, the same file will be reused and may grow indefinitely.";
    /// <summary>
    /// The first preset in comboBoxFilePatternPreset and the designer's starting text for the
    /// manual pattern box. Hiding the advanced options resets the pattern to this value.
    /// </summary>
    private const string OriginalFileNamePattern = "event_log_{date:yyyyMMdd}.log";

    #region Fields

    /// <summary>
    /// Holds all five event checkboxes so the All and None links can set them in one loop.
    /// </summary>
    CheckBox[] _checkbox_events;
    /// <summary>
    /// Window height with the advanced group collapsed, measured in Load after subtracting the
    /// group's height.
    /// </summary>
    int _originalHeight;
    /// <summary>
    /// Drives the expand/collapse animation. It is created in Load, so toggling the advanced
    /// options needs Load to have run first.
    /// </summary>
    Timer _advancedToggleTimer;
    /// <summary>
    /// Height the animation moves toward. Each tick reads it until the window reaches it.
    /// </summary>
    int _targetHeight;
    /// <summary>
    /// Height of groupBoxAdvancedOptions, which is 140 from the designer. This is the amount the
    /// window grows when the options are shown.
    /// </summary>
    int _advancedGbHeight;

    #endregion

    #region Metodos

    public FormLogDebugTracesConf()
    {
        InitializeComponent();
        // The checkbox array is built after InitializeComponent because the controls are null
        // before it runs.
        Icon = Bravevik.Utils.Properties.Resources.W_transparent_bck;

        _checkbox_events = [checkBoxLogDebug, checkBoxLogExceptions, checkBoxLogInfo, checkBoxLogWarning, checkBoxLogTraces];

        // Data loading is tied to Shown rather than Load. WinForms raises Load first, so the
        // window is already collapsed and the advanced group is hidden when SetUiData first runs.
        Shown += FormLogDebugTracesConf_Shown;
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Detaches the logger events so a closed form no longer gets SetUiData or BeginInvoke
        // calls from logger notifications.
        if (EventLogger.InstanceAvailable)
        {
            EventLogger.Instance.OnConfigChanged -= EventLogger_OnConfigChanged;
            EventLogger.Instance.OnContentChanged -= EventLogger_OnContentChanged;
        }
        base.OnFormClosed(e);
    }

    private void FormLogDebugTracesConf_Shown(object sender, EventArgs e)
    {
        // Allow the dialog to be shown again, so clear events already attached
        if (EventLogger.InstanceAvailable)
        {
            // These removals come before the additions below, so a form shown more than once still
            // ends up with one subscription per logger event.
            EventLogger.Instance.OnConfigChanged -= EventLogger_OnConfigChanged;
            EventLogger.Instance.OnContentChanged -= EventLogger_OnContentChanged;
        }

        SetUiData();

        if (EventLogger.InstanceAvailable)
        {
            EventLogger.Instance.OnConfigChanged += EventLogger_OnConfigChanged;
            EventLogger.Instance.OnContentChanged += EventLogger_OnContentChanged;
        }
    }

    private void EventLogger_OnConfigChanged(LoggerConfig config)
    {
        if (InvokeRequired)
        {
            // The logger may raise this event from another thread. BeginInvoke queues the refresh
            // on the UI thread, and the config argument is ignored because SetUiData reads
            // everything from EventLogger.Instance again.
            BeginInvoke(() => SetUiData());
        }
        else
        {
            SetUiData();
        }
    }

    private void EventLogger_OnContentChanged()
    {
        if (InvokeRequired)
        {
            // Only the current-size label changes when content is written. The rest of the form is
            // left alone so frequent writes stay cheap.
            BeginInvoke(() => GuiUtils.SetText(labelActualCurrentSize, EventLogger.Instance.FileSize.ToString()));
        }
        else
        {
            GuiUtils.SetText(labelActualCurrentSize, EventLogger.Instance.FileSize.ToString());
        }
    }

    private void SetUiData()
    {
        // Handlers are detached while the controls are filled; otherwise each programmatic change
        // would run a handler that writes the same value back into the logger. The preset combo
        // and the advanced-pattern checkbox are not in this list, so their handlers stay active
        // during a refresh.
        UnsubscribeControlEvents();
        SetLogFileData();
        SyncCheckboxesFromEventLogger();
        SetStatusLabel();
        SubscribeControlEvents();
    }

    private void UnsubscribeControlEvents()
    {
        checkBoxLogTraces.CheckStateChanged -= checkBoxLog_CheckStateChanged;
        checkBoxLogDebug.CheckStateChanged -= checkBoxLog_CheckStateChanged;
        checkBoxLogExceptions.CheckStateChanged -= checkBoxLog_CheckStateChanged;
        checkBoxLogInfo.CheckStateChanged -= checkBoxLog_CheckStateChanged;
        checkBoxLogWarning.CheckStateChanged -= checkBoxLog_CheckStateChanged;
        textBoxLogFolder.TextChanged -= textBoxLogFolder_TextChanged;
        textBoxManualFilePattern.TextChanged -= textBoxManualFilePattern_TextChanged;
        numericUpDownMaxSize.ValueChanged -= numericUpDownMaxSize_ValueChanged;
        comboBoxUnits.SelectedIndexChanged -= comboBoxUnits_SelectedIndexChanged;
    }

    private void SubscribeControlEvents()
    {
        checkBoxLogTraces.CheckStateChanged += checkBoxLog_CheckStateChanged;
        checkBoxLogDebug.CheckStateChanged += checkBoxLog_CheckStateChanged;
        checkBoxLogExceptions.CheckStateChanged += checkBoxLog_CheckStateChanged;
        checkBoxLogInfo.CheckStateChanged += checkBoxLog_CheckStateChanged;
        checkBoxLogWarning.CheckStateChanged += checkBoxLog_CheckStateChanged;
        textBoxLogFolder.TextChanged += textBoxLogFolder_TextChanged;
        textBoxManualFilePattern.TextChanged += textBoxManualFilePattern_TextChanged;
        numericUpDownMaxSize.ValueChanged += numericUpDownMaxSize_ValueChanged;
        comboBoxUnits.SelectedIndexChanged += comboBoxUnits_SelectedIndexChanged;
    }

    private void SyncCheckboxesFromEventLogger()
    {
        if (!EventLogger.InstanceAvailable)
            return;

        // The instance check above comes first because these properties are read from
        // EventLogger.Instance.
        GuiUtils.SetControlCheckedState(checkBoxLogDebug, EventLogger.Instance.LogsDebug);
        GuiUtils.SetControlCheckedState(checkBoxLogExceptions, EventLogger.Instance.LogsExceptions);
        GuiUtils.SetControlCheckedState(checkBoxLogInfo, EventLogger.Instance.LogsInfo);
        GuiUtils.SetControlCheckedState(checkBoxLogWarning, EventLogger.Instance.LogsWarning);
        GuiUtils.SetControlCheckedState(checkBoxLogTraces, EventLogger.Instance.LogsTraces);
    }

    private void SetStatusLabel()
    {
        // Green "Running" when the logger is active, and OrangeRed "Stopped" otherwise, which
        // matches the designer's default look.
        if (EventLogger.Instance.IsLogging)
        {
            GuiUtils.SetControlBackcolor(labelLoggerStatus, Color.YellowGreen);
            GuiUtils.SetText(labelLoggerStatus, Bravevik.Utils.Properties.Resources.Running);
        }
        else
        {
            GuiUtils.SetControlBackcolor(labelLoggerStatus, Color.OrangeRed);
            GuiUtils.SetText(labelLoggerStatus, Bravevik.Utils.Properties.Resources.Stopped);
        }
    }

    private void SetLogFileData()
    {
        if (!EventLogger.InstanceAvailable)
            return;

        GuiUtils.SetText(textBoxLogFolder, EventLogger.Instance.LogsPath);
        GuiUtils.SetText(textBoxManualFilePattern, EventLogger.Instance.LogFileNamePattern);
        GuiUtils.SetText(labelActualCurrentSize, EventLogger.Instance.FileSize.ToString());

        ByteSize byteSize = EventLogger.Instance.MaxFileSize;

        // The unit is picked from the stored size. For example, 512 KiB is 0.5 MiB, so KiB is
        // selected and 512 is shown. 15 MiB selects MiB and shows 15. The int cast truncates, so
        // 1536 KiB is shown as 1 MiB.
        if (byteSize.MebiBytes >= 1)
        {
            GuiUtils.SetComboSelectedIndex(comboBoxUnits, 1);
            GuiUtils.SetUpDownValue(numericUpDownMaxSize, (int)byteSize.MebiBytes);
        }
        else
        {
            GuiUtils.SetComboSelectedIndex(comboBoxUnits, 0);
            GuiUtils.SetUpDownValue(numericUpDownMaxSize, (int)byteSize.KibiBytes);
        }

        // The open links are enabled only when the file or folder exists on disk right now.
        GuiUtils.SetControlEnabledState(linkLabelOpenLogFile, File.Exists(EventLogger.Instance.FilePath));
        GuiUtils.SetControlEnabledState(linkLabelOpenLogFolder, Directory.Exists(EventLogger.Instance.LogsPath));

        // Load advanced pattern settings
        string currentPattern = EventLogger.Instance.LogFileNamePattern;
        ReadOnlyCollection<object> presets = GuiUtils.GetComboItems(comboBoxFilePatternPreset);
        // The stored pattern is compared with the combo items to decide between preset mode and
        // manual mode.
        bool isPreset = presets.Contains(currentPattern);

        if (!isPreset)
        {
            // If not in presets, check advanced pattern and put it in the manual pattern field
            GuiUtils.SetControlCheckedState(checkBoxAdvancedPattern, true);
            GuiUtils.SetText(textBoxManualFilePattern, currentPattern);
            GuiUtils.SetControlVisibility(textBoxManualFilePattern, checkBoxAdvancedPattern.Checked);
            GuiUtils.SetControlVisibility(labelPatternHint, checkBoxAdvancedPattern.Checked);
            GuiUtils.SetControlEnabledState(comboBoxFilePatternPreset, !checkBoxAdvancedPattern.Checked);

            // The warning is only checked while the advanced group is visible. On the first Shown
            // the group is hidden, so this step is skipped.
            if (groupBoxAdvancedOptions.Visible)
            {
                ValidatePatternWarning();
            }
        }
        else
        {
            // If is in presets, just set the combo and keep advanced unchecked
            GuiUtils.SetComboSelectedItem(comboBoxFilePatternPreset, currentPattern);
            GuiUtils.SetControlCheckedState(checkBoxAdvancedPattern, false);
            GuiUtils.SetControlVisibility(textBoxManualFilePattern, false);
            GuiUtils.SetControlVisibility(labelPatternHint, false);
            GuiUtils.SetControlEnabledState(comboBoxFilePatternPreset, true);
            // The preset "event_log.log" has no "{date:", so the warning shows for it. The two
            // dated presets hide it.
            GuiUtils.SetControlVisibility(labelPatternWarning, !currentPattern.Contains("{date:"));
        }
    }

    private void SetEventCheckboxes(bool checkState)
    {
        // Handlers are detached so the five checkbox changes do not each push the logger. The
        // single sync call below writes all five switches at once.
        UnsubscribeControlEvents();

        foreach (CheckBox checkbox in _checkbox_events)
        {
            GuiUtils.SetControlCheckedState(checkbox, checkState);
        }

        SyncEventLoggerFromCheckboxes();

        SubscribeControlEvents();
    }

    private void SyncEventLoggerFromCheckboxes()
    {
        EventLogger.Instance.LogsTraces = checkBoxLogTraces.Checked;
        EventLogger.Instance.LogsDebug = checkBoxLogDebug.Checked;
        EventLogger.Instance.LogsExceptions = checkBoxLogExceptions.Checked;
        EventLogger.Instance.LogsInfo = checkBoxLogInfo.Checked;
        EventLogger.Instance.LogsWarning = checkBoxLogWarning.Checked;
    }

    /// <summary>
    /// Aktualisiert den Aktivierungszustand des Dateiöffnen-Links basierend auf der Existenz der EventLogger-Datei.
    /// </summary>
    private void UpdateOpenFileLink()
    {
        if (!EventLogger.InstanceAvailable)
        {
            linkLabelOpenLogFile.Enabled = false;

            return;
        }

        // FilePath depends on the folder and the pattern, so every handler that changes either one
        // calls this method afterward.
        string targetFilePath = EventLogger.Instance.FilePath;
        linkLabelOpenLogFile.Enabled = File.Exists(targetFilePath);
    }

    #endregion

    #region Eventos

    private void linkLabelEventsAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        => SetEventCheckboxes(true);

    private void linkLabelEventsNone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        => SetEventCheckboxes(false);

    private void linkLabelOpenLogFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Abrir el archivo del logger actual (se abrirá con la aplicación predeterminada)
        string targetFilePath = EventLogger.Instance.FilePath;
        // The file is checked again at click time because it may have been removed since the link
        // was enabled.
        if (File.Exists(targetFilePath))
        {
            ProcessStartInfo processInfo = new()
            {
                UseShellExecute = true,
                FileName = targetFilePath
            };
            Process.Start(processInfo);
        }
    }

    /// <summary>
    /// All five checkboxes share this handler. Any one change rewrites all five logger switches
    /// from the current check states.
    /// </summary>
    private void checkBoxLog_CheckStateChanged(object sender, EventArgs e)
            => SyncEventLoggerFromCheckboxes();

    private void buttonChooseFolder_Click(object sender, EventArgs e)
    {
        using FolderBrowserDialog folderDialog = new();
        // Set initial directory if it exists
        // An empty folder has no full path and falls back to My Documents like a missing one.
        string currentPath = string.IsNullOrWhiteSpace(EventLogger.Instance.LogsPath)
            ? string.Empty
            : EventLogger.Instance.Config.GetResolvedLogDirectory();
        // The resolved directory is used rather than the text box, because the text can contain
        // placeholders such as %LocalAppData% and {ProcessName} that are not real paths.
        if (Directory.Exists(currentPath))
            folderDialog.SelectedPath = currentPath;
        else
            folderDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        if (folderDialog.ShowDialog() == DialogResult.OK)
        {
            // While handlers are attached, assigning the text runs textBoxLogFolder_TextChanged,
            // which already stores the trimmed path. The next assignment then stores the path
            // exactly as the dialog returned it.
            textBoxLogFolder.Text = folderDialog.SelectedPath;

            if (EventLogger.InstanceAvailable)
                EventLogger.Instance.LogsPath = folderDialog.SelectedPath;
        }
    }

    private void textBoxLogFolder_TextChanged(object sender, EventArgs e)
    {
        if (!EventLogger.InstanceAvailable)
            return;

        // Every keystroke is written to the logger at once, including partial paths typed along
        // the way.
        EventLogger.Instance.LogsPath = textBoxLogFolder.Text?.Trim();
        UpdateOpenFileLink();
    }

    private void textBoxManualFilePattern_TextChanged(object sender, EventArgs e)
    {
        // Edits are forwarded only in manual mode. Text set while advanced is unchecked, as in
        // checkBoxShowAdvancedOptions_CheckedChanged, does not reach the logger.
        if (checkBoxAdvancedPattern.Checked)
        {
            string pattern = textBoxManualFilePattern.Text ?? string.Empty;
            EventLogger.Instance.LogFileNamePattern = pattern;

            UpdateOpenFileLink();

            // The check looks for the literal "{date:". So "app_{date}.log" shows the warning,
            // "app_{date:yyyy}.log" hides it, and an empty pattern also shows it.
            bool noDatePatterns = !pattern.Contains("{date:");
            GuiUtils.SetControlVisibility(labelPatternWarning, noDatePatterns);

            if (noDatePatterns)
            {
                GuiUtils.SetText(labelPatternWarning, WarningNoDateToken);
            }
        }
    }

    private void numericUpDownMaxSize_ValueChanged(object sender, EventArgs e)
    {
        ByteSize newSize;

        // Only the exact item "MiB" selects mebibytes. Any other value, including no selection
        // when the editable combo holds only its designer text, falls back to KiB. For example,
        // 512 with KiB gives 524288 bytes.
        if (comboBoxUnits.SelectedItem?.ToString() == "MiB")
        {
            newSize = ByteSize.FromMebiBytes((double)numericUpDownMaxSize.Value);
        }
        else // Default to KiB
        {
            newSize = ByteSize.FromKibiBytes((double)numericUpDownMaxSize.Value);
        }

        EventLogger.Instance.MaxFileSize = newSize;
    }

    private void linkLabelOpenLogFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        string logFolderPath = EventLogger.Instance.Config.GetResolvedLogDirectory();
        // The folder link opens the resolved directory, so placeholders in LogsPath are expanded
        // before the existence check.
        if (Directory.Exists(logFolderPath))
        {
            ProcessStartInfo processInfo = new()
            {
                UseShellExecute = true,
                FileName = logFolderPath
            };

            Process.Start(processInfo);
        }
    }

    private void FormLogDebugTracesConf_Load(object sender, EventArgs e)
    {
        // Guardar altura del GroupBox avanzado y de la ventana y luego ocultar
        _advancedGbHeight = groupBoxAdvancedOptions.Height;

        groupBoxAdvancedOptions.Visible = false;

        // The designer lays out the window with room for the advanced group. Subtracting that room
        // gives the collapsed height, which becomes the base for both animation targets.
        Height -= _advancedGbHeight;
        _originalHeight = Height;

        // Configurar el Timer para la animación
        _advancedToggleTimer = new Timer();
        // At 15 ms per tick, the animation runs at roughly 60 steps a second.
        _advancedToggleTimer.Interval = 15;
        _advancedToggleTimer.Tick += AdvancedToggleTimer_Tick;

        UpdateOpenFileLink();
    }

    private void AdvancedToggleTimer_Tick(object? sender, EventArgs e)
    {
        int difference = _targetHeight - Height;

        // Each tick moves a quarter of the remaining distance. For example, a difference of 140
        // gives steps of 35, 26, 19 and so on. Once the difference is within 3 the height snaps to
        // the target, and since a difference of 4 or more always gives a step of at least 1, the
        // loop cannot stall.
        if (Math.Abs(difference) <= 3)
        {
            Height = _targetHeight;
            _advancedToggleTimer!.Stop();

            // The group is hidden only after a collapse finishes, so it stays visible while the
            // window shrinks over it.
            if (_targetHeight == _originalHeight)
                groupBoxAdvancedOptions.Visible = false;
        }
        else
        {
            int step = (int)(difference * 0.25);
            Height += step;
        }
    }

    private void comboBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The same number is reinterpreted in the new unit, not converted. For example, 512 KiB
        // becomes 512 MiB when the unit switches to MiB.
        numericUpDownMaxSize_ValueChanged(sender, e);
    }

    private void comboBoxFilePatternPreset_SelectedIndexChanged(object sender, EventArgs e)
    {
        string? selectedPattern = GuiUtils.GetComboSelectedItem(comboBoxFilePatternPreset);
        // A null or empty selection is ignored, so the logger's pattern stays as it was.
        if (!string.IsNullOrEmpty(selectedPattern))
        {
            EventLogger.Instance.LogFileNamePattern = selectedPattern;
            UpdateOpenFileLink();

            bool noDatePatterns = !selectedPattern.Contains("{date:");
            GuiUtils.SetControlVisibility(labelPatternWarning, noDatePatterns);

            if (noDatePatterns)
            {
                GuiUtils.SetText(labelPatternWarning, WarningNoDateToken);
            }
        }
    }

    private void checkBoxAdvancedPattern_CheckedChanged(object sender, EventArgs e)
    {
        bool isAdvanced = checkBoxAdvancedPattern.Checked;

        // Show/hide according to checkbox
        GuiUtils.SetControlVisibility(textBoxManualFilePattern, isAdvanced);
        GuiUtils.SetControlVisibility(labelPatternHint, isAdvanced);
        GuiUtils.SetControlEnabledState(comboBoxFilePatternPreset, !isAdvanced);

        if (isAdvanced)
        {
            // When activating, copy current pattern
            string currentPattern = EventLogger.Instance.LogFileNamePattern;
            // While handlers are attached, setting this text runs
            // textBoxManualFilePattern_TextChanged. The box is already checked, so that handler
            // writes the same pattern back to the logger.
            GuiUtils.SetText(textBoxManualFilePattern, currentPattern);
            ValidatePatternWarning();
        }
        else
        {
            // When switching off, change pattern if the current one is a preset
            string currentPattern = EventLogger.Instance.LogFileNamePattern;
            ReadOnlyCollection<object> presets = GuiUtils.GetComboItems(comboBoxFilePatternPreset);

            // Leaving advanced mode with a preset pattern keeps it; a custom pattern is replaced
            // by the first preset, which is written to the logger.
            if (presets.Contains(currentPattern))
            {
                GuiUtils.SetComboSelectedItem(comboBoxFilePatternPreset, currentPattern);
            }
            else
            {
                // If it is not a preset, return to default preset
                if (comboBoxFilePatternPreset.Items.Count > 0)
                {
                    GuiUtils.SetComboSelectedIndex(comboBoxFilePatternPreset, 0); // OriginalFileNamePattern
                    // A combo already on index 0 raises no selection change, so the handler is
                    // called here.
                    comboBoxFilePatternPreset_SelectedIndexChanged(sender, e);
                }
            }

            // The warning is hidden after leaving manual mode even if the preset handler just
            // showed it.
            GuiUtils.SetControlVisibility(labelPatternWarning, false);
        }
    }

    private void ValidatePatternWarning()
    {
        string pattern = textBoxManualFilePattern.Text;

        // Unlike the change handlers, an empty pattern hides the warning here.
        if (!string.IsNullOrEmpty(pattern) && !pattern.Contains("{date:"))
        {
            GuiUtils.SetControlVisibility(labelPatternWarning, true);
            GuiUtils.SetText(labelPatternWarning, WarningNoDateToken);
        }
        else
        {
            GuiUtils.SetControlVisibility(labelPatternWarning, false);
        }
    }

    private void checkBoxShowAdvancedOptions_CheckedChanged(object sender, EventArgs e)
    {
        bool showAdvanced = checkBoxShowAdvancedOptions.Checked;
        // Hiding the options returns everything to the default preset. Unchecking manual mode runs
        // its handler, index 0 writes OriginalFileNamePattern through the preset handler when the
        // selection changes, and the text box reset is not forwarded because manual mode is then
        // off.
        if (!showAdvanced)
        {
            checkBoxAdvancedPattern.Checked = false;
            comboBoxFilePatternPreset.SelectedIndex = 0;
            textBoxManualFilePattern.Text = OriginalFileNamePattern;
        }

        // Make visible before animating so it can expand
        groupBoxAdvancedOptions.Visible = true;

        // The target is the collapsed height plus the group's height when showing, or the
        // collapsed height when hiding. AdvancedToggleTimer_Tick does the rest.
        _targetHeight = showAdvanced ? _originalHeight + _advancedGbHeight : _originalHeight;

        _advancedToggleTimer!.Start();
    }

    // Liberar recursos del Timer
    // Free Timer resources
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
            // The timer is stopped before disposal so no further Tick can change the window's
            // height.
            if (_advancedToggleTimer != null)
            {
                _advancedToggleTimer.Stop();
                _advancedToggleTimer.Dispose();
                _advancedToggleTimer = null;
            }
        }
        base.Dispose(disposing);
    }

    #endregion Eventos
}
