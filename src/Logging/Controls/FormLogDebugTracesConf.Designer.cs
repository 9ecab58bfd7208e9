using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Utils.Logging.Controls;

partial class FormLogDebugTracesConf
{
    private IContainer components = null;

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLogDebugTracesConf));
        groupBoxAdvancedOptions = new GroupBox();
        labelFilePattern = new Label();
        comboBoxFilePatternPreset = new ComboBox();
        checkBoxAdvancedPattern = new CheckBox();
        textBoxManualFilePattern = new TextBox();
        labelPatternHint = new Label();
        labelPatternWarning = new Label();
        pictureBoxPackage = new PictureBox();
        labelTitle = new Label();
        textBoxExplanation = new TextBox();
        labelLoggerStatus = new Label();
        groupBoxLogDestination = new GroupBox();
        labelFile = new Label();
        textBoxLogFolder = new TextBox();
        buttonChooseFolder = new Button();
        linkLabelOpenLogFolder = new LinkLabel();
        groupBoxFileSize = new GroupBox();
        labelActualCurrentSize = new Label();
        labelMaxFileSize = new Label();
        numericUpDownMaxSize = new NumericUpDown();
        comboBoxUnits = new ComboBox();
        labelCurrentFileSize = new Label();
        linkLabelOpenLogFile = new LinkLabel();
        groupBoxEvents = new GroupBox();
        checkBoxLogTraces = new CheckBox();
        checkBoxLogInfo = new CheckBox();
        checkBoxLogWarning = new CheckBox();
        checkBoxLogExceptions = new CheckBox();
        checkBoxLogDebug = new CheckBox();
        linkLabelEventsAll = new LinkLabel();
        linkLabelEventsNone = new LinkLabel();
        checkBoxShowAdvancedOptions = new CheckBox();
        groupBoxAdvancedOptions.SuspendLayout();
        ((ISupportInitialize)pictureBoxPackage).BeginInit();
        groupBoxLogDestination.SuspendLayout();
        groupBoxFileSize.SuspendLayout();
        ((ISupportInitialize)numericUpDownMaxSize).BeginInit();
        groupBoxEvents.SuspendLayout();
        SuspendLayout();
        // 
        // groupBoxAdvancedOptions
        // 
        groupBoxAdvancedOptions.Controls.Add(labelFilePattern);
        groupBoxAdvancedOptions.Controls.Add(comboBoxFilePatternPreset);
        groupBoxAdvancedOptions.Controls.Add(checkBoxAdvancedPattern);
        groupBoxAdvancedOptions.Controls.Add(textBoxManualFilePattern);
        groupBoxAdvancedOptions.Controls.Add(labelPatternHint);
        groupBoxAdvancedOptions.Controls.Add(labelPatternWarning);
        groupBoxAdvancedOptions.Location = new Point(15, 333);
        groupBoxAdvancedOptions.Name = "groupBoxAdvancedOptions";
        groupBoxAdvancedOptions.Size = new Size(520, 140);
        groupBoxAdvancedOptions.TabIndex = 11;
        groupBoxAdvancedOptions.TabStop = false;
        groupBoxAdvancedOptions.Text = "Log File Pattern (Advanced)";
        groupBoxAdvancedOptions.Visible = false;
        // 
        // labelFilePattern
        // 
        labelFilePattern.AutoSize = true;
        labelFilePattern.Location = new Point(10, 25);
        labelFilePattern.Name = "labelFilePattern";
        labelFilePattern.Size = new Size(63, 13);
        labelFilePattern.TabIndex = 4;
        labelFilePattern.Text = "File Pattern:";
        // 
        // comboBoxFilePatternPreset
        // 
        comboBoxFilePatternPreset.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxFilePatternPreset.FormattingEnabled = true;
        comboBoxFilePatternPreset.Items.AddRange(new object[] { OriginalFileNamePattern, "event_log_{date:yyyyMMdd_HH}.log", "event_log.log" });
        comboBoxFilePatternPreset.Location = new Point(79, 22);
        comboBoxFilePatternPreset.Name = "comboBoxFilePatternPreset";
        comboBoxFilePatternPreset.Size = new Size(250, 21);
        comboBoxFilePatternPreset.TabIndex = 5;
        comboBoxFilePatternPreset.SelectedIndexChanged += comboBoxFilePatternPreset_SelectedIndexChanged;
        // 
        // checkBoxAdvancedPattern
        // 
        checkBoxAdvancedPattern.AutoSize = true;
        checkBoxAdvancedPattern.Location = new Point(79, 49);
        checkBoxAdvancedPattern.Name = "checkBoxAdvancedPattern";
        checkBoxAdvancedPattern.Size = new Size(145, 17);
        checkBoxAdvancedPattern.TabIndex = 6;
        checkBoxAdvancedPattern.Text = "Advanced (edit manually)";
        checkBoxAdvancedPattern.UseVisualStyleBackColor = true;
        checkBoxAdvancedPattern.CheckedChanged += checkBoxAdvancedPattern_CheckedChanged;
        // 
        // textBoxManualFilePattern
        // 
        textBoxManualFilePattern.Location = new Point(79, 72);
        textBoxManualFilePattern.Name = "textBoxManualFilePattern";
        textBoxManualFilePattern.Size = new Size(250, 20);
        textBoxManualFilePattern.TabIndex = 7;
        textBoxManualFilePattern.Text = OriginalFileNamePattern;
        textBoxManualFilePattern.Visible = false;
        textBoxManualFilePattern.TextChanged += textBoxManualFilePattern_TextChanged;
        // 
        // labelPatternHint
        // 
        labelPatternHint.AutoSize = true;
        labelPatternHint.Location = new Point(79, 97);
        labelPatternHint.Name = "labelPatternHint";
        labelPatternHint.Size = new Size(237, 13);
        labelPatternHint.TabIndex = 8;
        labelPatternHint.Text = "Use {date:yyyyMMdd} etc. for automatic rotation.";
        labelPatternHint.Visible = false;
        // 
        // labelPatternWarning
        // 
        labelPatternWarning.AutoSize = true;
        labelPatternWarning.ForeColor = Color.Red;
        labelPatternWarning.Location = new Point(79, 117);
        labelPatternWarning.Name = "labelPatternWarning";
        labelPatternWarning.Size = new Size(226, 13);
        labelPatternWarning.TabIndex = 9;
        labelPatternWarning.Text = "⚠ Without {date}, the same file will be reused.";
        labelPatternWarning.Visible = false;
        // 
        // pictureBoxPackage
        // 
        pictureBoxPackage.Image = (Image)resources.GetObject("pictureBoxPackage.Image");
        pictureBoxPackage.Location = new Point(15, 12);
        pictureBoxPackage.Name = "pictureBoxPackage";
        pictureBoxPackage.Size = new Size(64, 64);
        pictureBoxPackage.SizeMode = PictureBoxSizeMode.StretchImage;
        pictureBoxPackage.TabIndex = 19;
        pictureBoxPackage.TabStop = false;
        // 
        // labelTitle
        // 
        labelTitle.AutoSize = true;
        labelTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
        labelTitle.Location = new Point(95, 20);
        labelTitle.Name = "labelTitle";
        labelTitle.Size = new Size(116, 20);
        labelTitle.TabIndex = 20;
        labelTitle.Text = "Event Logger";
        // 
        // textBoxExplanation
        // 
        textBoxExplanation.BackColor = SystemColors.Control;
        textBoxExplanation.BorderStyle = BorderStyle.None;
        textBoxExplanation.Font = new Font("Microsoft Sans Serif", 8.25F);
        textBoxExplanation.Location = new Point(95, 45);
        textBoxExplanation.Multiline = true;
        textBoxExplanation.Name = "textBoxExplanation";
        textBoxExplanation.ReadOnly = true;
        textBoxExplanation.Size = new Size(445, 35);
        textBoxExplanation.TabIndex = 22;
        textBoxExplanation.TabStop = false;
        textBoxExplanation.Text = "Select the type of events you want to record, the folder where logs will be stored and some other advanced options (optional).";
        // 
        // labelLoggerStatus
        // 
        labelLoggerStatus.BackColor = Color.OrangeRed;
        labelLoggerStatus.Font = new Font("Microsoft Sans Serif", 9.75F);
        labelLoggerStatus.Location = new Point(15, 83);
        labelLoggerStatus.Name = "labelLoggerStatus";
        labelLoggerStatus.Size = new Size(64, 20);
        labelLoggerStatus.TabIndex = 21;
        labelLoggerStatus.Text = "Stopped";
        labelLoggerStatus.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // groupBoxLogDestination
        // 
        groupBoxLogDestination.Controls.Add(labelFile);
        groupBoxLogDestination.Controls.Add(textBoxLogFolder);
        groupBoxLogDestination.Controls.Add(buttonChooseFolder);
        groupBoxLogDestination.Controls.Add(linkLabelOpenLogFolder);
        groupBoxLogDestination.Location = new Point(15, 106);
        groupBoxLogDestination.Name = "groupBoxLogDestination";
        groupBoxLogDestination.Size = new Size(520, 51);
        groupBoxLogDestination.TabIndex = 23;
        groupBoxLogDestination.TabStop = false;
        groupBoxLogDestination.Text = "Log Destination";
        // 
        // labelFile
        // 
        labelFile.AutoSize = true;
        labelFile.Location = new Point(10, 25);
        labelFile.Name = "labelFile";
        labelFile.Size = new Size(39, 13);
        labelFile.TabIndex = 0;
        labelFile.Text = "Folder:";
        // 
        // textBoxLogFolder
        // 
        textBoxLogFolder.Location = new Point(68, 22);
        textBoxLogFolder.Name = "textBoxLogFolder";
        textBoxLogFolder.Size = new Size(375, 20);
        textBoxLogFolder.TabIndex = 1;
        textBoxLogFolder.Text = "%LocalAppData%\\Bravevik\\{ProcessName}\\Logs";
        // 
        // buttonChooseFolder
        // 
        buttonChooseFolder.Location = new Point(449, 19);
        buttonChooseFolder.Name = "buttonChooseFolder";
        buttonChooseFolder.Size = new Size(26, 23);
        buttonChooseFolder.TabIndex = 2;
        buttonChooseFolder.Text = "...";
        buttonChooseFolder.Click += buttonChooseFolder_Click;
        // 
        // linkLabelOpenLogFolder
        // 
        linkLabelOpenLogFolder.AutoSize = true;
        linkLabelOpenLogFolder.Location = new Point(481, 25);
        linkLabelOpenLogFolder.Name = "linkLabelOpenLogFolder";
        linkLabelOpenLogFolder.Size = new Size(33, 13);
        linkLabelOpenLogFolder.TabIndex = 3;
        linkLabelOpenLogFolder.TabStop = true;
        linkLabelOpenLogFolder.Text = "Open";
        linkLabelOpenLogFolder.LinkClicked += linkLabelOpenLogFolder_LinkClicked;
        // 
        // groupBoxFileSize
        // 
        groupBoxFileSize.Controls.Add(labelActualCurrentSize);
        groupBoxFileSize.Controls.Add(labelMaxFileSize);
        groupBoxFileSize.Controls.Add(numericUpDownMaxSize);
        groupBoxFileSize.Controls.Add(comboBoxUnits);
        groupBoxFileSize.Controls.Add(labelCurrentFileSize);
        groupBoxFileSize.Controls.Add(linkLabelOpenLogFile);
        groupBoxFileSize.Location = new Point(15, 163);
        groupBoxFileSize.Name = "groupBoxFileSize";
        groupBoxFileSize.Size = new Size(520, 60);
        groupBoxFileSize.TabIndex = 24;
        groupBoxFileSize.TabStop = false;
        groupBoxFileSize.Text = "File Size";
        // 
        // labelActualCurrentSize
        // 
        labelActualCurrentSize.AutoSize = true;
        labelActualCurrentSize.Location = new Point(340, 26);
        labelActualCurrentSize.Name = "labelActualCurrentSize";
        labelActualCurrentSize.Size = new Size(37, 13);
        labelActualCurrentSize.TabIndex = 5;
        labelActualCurrentSize.Text = "15MiB";
        // 
        // labelMaxFileSize
        // 
        labelMaxFileSize.AutoSize = true;
        labelMaxFileSize.Location = new Point(10, 25);
        labelMaxFileSize.Name = "labelMaxFileSize";
        labelMaxFileSize.Size = new Size(53, 13);
        labelMaxFileSize.TabIndex = 0;
        labelMaxFileSize.Text = "Max Size:";
        // 
        // numericUpDownMaxSize
        // 
        numericUpDownMaxSize.Location = new Point(68, 23);
        numericUpDownMaxSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
        numericUpDownMaxSize.Name = "numericUpDownMaxSize";
        numericUpDownMaxSize.Size = new Size(112, 20);
        numericUpDownMaxSize.TabIndex = 1;
        numericUpDownMaxSize.Value = new decimal(new int[] { 512, 0, 0, 0 });
        // 
        // comboBoxUnits
        // 
        comboBoxUnits.Items.AddRange(new object[] { "KiB", "MiB" });
        comboBoxUnits.Location = new Point(189, 23);
        comboBoxUnits.Name = "comboBoxUnits";
        comboBoxUnits.Size = new Size(57, 21);
        comboBoxUnits.TabIndex = 2;
        comboBoxUnits.Text = "KiB";
        comboBoxUnits.SelectedIndexChanged += comboBoxUnits_SelectedIndexChanged;
        // 
        // labelCurrentFileSize
        // 
        labelCurrentFileSize.AutoSize = true;
        labelCurrentFileSize.Location = new Point(269, 26);
        labelCurrentFileSize.Name = "labelCurrentFileSize";
        labelCurrentFileSize.Size = new Size(65, 13);
        labelCurrentFileSize.TabIndex = 3;
        labelCurrentFileSize.Text = "Current size:";
        // 
        // linkLabelOpenLogFile
        // 
        linkLabelOpenLogFile.AutoSize = true;
        linkLabelOpenLogFile.Location = new Point(481, 25);
        linkLabelOpenLogFile.Name = "linkLabelOpenLogFile";
        linkLabelOpenLogFile.Size = new Size(33, 13);
        linkLabelOpenLogFile.TabIndex = 4;
        linkLabelOpenLogFile.TabStop = true;
        linkLabelOpenLogFile.Text = "Open";
        linkLabelOpenLogFile.LinkClicked += linkLabelOpenLogFile_LinkClicked;
        // 
        // groupBoxEvents
        // 
        groupBoxEvents.Controls.Add(checkBoxLogTraces);
        groupBoxEvents.Controls.Add(checkBoxLogInfo);
        groupBoxEvents.Controls.Add(checkBoxLogWarning);
        groupBoxEvents.Controls.Add(checkBoxLogExceptions);
        groupBoxEvents.Controls.Add(checkBoxLogDebug);
        groupBoxEvents.Controls.Add(linkLabelEventsAll);
        groupBoxEvents.Controls.Add(linkLabelEventsNone);
        groupBoxEvents.Location = new Point(15, 229);
        groupBoxEvents.Name = "groupBoxEvents";
        groupBoxEvents.Size = new Size(520, 75);
        groupBoxEvents.TabIndex = 25;
        groupBoxEvents.TabStop = false;
        groupBoxEvents.Text = "Events to Log";
        // 
        // checkBoxLogTraces
        // 
        checkBoxLogTraces.AutoSize = true;
        checkBoxLogTraces.Location = new Point(434, 25);
        checkBoxLogTraces.Name = "checkBoxLogTraces";
        checkBoxLogTraces.Size = new Size(80, 17);
        checkBoxLogTraces.TabIndex = 6;
        checkBoxLogTraces.Text = "Log Traces";
        // 
        // checkBoxLogInfo
        // 
        checkBoxLogInfo.AutoSize = true;
        checkBoxLogInfo.Location = new Point(243, 25);
        checkBoxLogInfo.Name = "checkBoxLogInfo";
        checkBoxLogInfo.Size = new Size(65, 17);
        checkBoxLogInfo.TabIndex = 2;
        checkBoxLogInfo.Text = "Log Info";
        // 
        // checkBoxLogWarning
        // 
        checkBoxLogWarning.AutoSize = true;
        checkBoxLogWarning.Location = new Point(130, 25);
        checkBoxLogWarning.Name = "checkBoxLogWarning";
        checkBoxLogWarning.Size = new Size(92, 17);
        checkBoxLogWarning.TabIndex = 1;
        checkBoxLogWarning.Text = "Log Warnings";
        // 
        // checkBoxLogExceptions
        // 
        checkBoxLogExceptions.AutoSize = true;
        checkBoxLogExceptions.Location = new Point(15, 25);
        checkBoxLogExceptions.Name = "checkBoxLogExceptions";
        checkBoxLogExceptions.Size = new Size(99, 17);
        checkBoxLogExceptions.TabIndex = 0;
        checkBoxLogExceptions.Text = "Log Exceptions";
        // 
        // checkBoxLogDebug
        // 
        checkBoxLogDebug.AutoSize = true;
        checkBoxLogDebug.Location = new Point(333, 25);
        checkBoxLogDebug.Name = "checkBoxLogDebug";
        checkBoxLogDebug.Size = new Size(79, 17);
        checkBoxLogDebug.TabIndex = 3;
        checkBoxLogDebug.Text = "Log Debug";
        // 
        // linkLabelEventsAll
        // 
        linkLabelEventsAll.AutoSize = true;
        linkLabelEventsAll.Location = new Point(12, 52);
        linkLabelEventsAll.Name = "linkLabelEventsAll";
        linkLabelEventsAll.Size = new Size(18, 13);
        linkLabelEventsAll.TabIndex = 4;
        linkLabelEventsAll.TabStop = true;
        linkLabelEventsAll.Text = "All";
        linkLabelEventsAll.LinkClicked += linkLabelEventsAll_LinkClicked;
        // 
        // linkLabelEventsNone
        // 
        linkLabelEventsNone.AutoSize = true;
        linkLabelEventsNone.Location = new Point(40, 52);
        linkLabelEventsNone.Name = "linkLabelEventsNone";
        linkLabelEventsNone.Size = new Size(33, 13);
        linkLabelEventsNone.TabIndex = 5;
        linkLabelEventsNone.TabStop = true;
        linkLabelEventsNone.Text = "None";
        linkLabelEventsNone.LinkClicked += linkLabelEventsNone_LinkClicked;
        // 
        // checkBoxShowAdvancedOptions
        // 
        checkBoxShowAdvancedOptions.AutoSize = true;
        checkBoxShowAdvancedOptions.Location = new Point(15, 310);
        checkBoxShowAdvancedOptions.Name = "checkBoxShowAdvancedOptions";
        checkBoxShowAdvancedOptions.Size = new Size(179, 17);
        checkBoxShowAdvancedOptions.TabIndex = 10;
        checkBoxShowAdvancedOptions.Text = "Use advanced options (optional)";
        checkBoxShowAdvancedOptions.UseVisualStyleBackColor = true;
        checkBoxShowAdvancedOptions.CheckedChanged += checkBoxShowAdvancedOptions_CheckedChanged;
        // 
        // FormLogDebugTracesConf
        // 
        ClientSize = new Size(560, 509);
        Controls.Add(pictureBoxPackage);
        Controls.Add(labelTitle);
        Controls.Add(labelLoggerStatus);
        Controls.Add(textBoxExplanation);
        Controls.Add(checkBoxShowAdvancedOptions);
        Controls.Add(groupBoxAdvancedOptions);
        Controls.Add(groupBoxEvents);
        Controls.Add(groupBoxFileSize);
        Controls.Add(groupBoxLogDestination);
        Name = "FormLogDebugTracesConf";
        Text = "Event Logger Configuration";
        Load += FormLogDebugTracesConf_Load;
        groupBoxAdvancedOptions.ResumeLayout(false);
        groupBoxAdvancedOptions.PerformLayout();
        ((ISupportInitialize)pictureBoxPackage).EndInit();
        groupBoxLogDestination.ResumeLayout(false);
        groupBoxLogDestination.PerformLayout();
        groupBoxFileSize.ResumeLayout(false);
        groupBoxFileSize.PerformLayout();
        ((ISupportInitialize)numericUpDownMaxSize).EndInit();
        groupBoxEvents.ResumeLayout(false);
        groupBoxEvents.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private PictureBox pictureBoxPackage;
    private Label labelTitle;
    private TextBox textBoxExplanation;
    private Label labelLoggerStatus;
    private CheckBox checkBoxShowAdvancedOptions;
    private GroupBox groupBoxLogDestination;
    private Label labelFile;
    private TextBox textBoxLogFolder;
    private Button buttonChooseFolder;
    private LinkLabel linkLabelOpenLogFolder;
    private GroupBox groupBoxFileSize;
    private Label labelMaxFileSize;
    private NumericUpDown numericUpDownMaxSize;
    private ComboBox comboBoxUnits;
    private Label labelCurrentFileSize;
    private LinkLabel linkLabelOpenLogFile;
    private GroupBox groupBoxEvents;
    private CheckBox checkBoxLogInfo;
    private CheckBox checkBoxLogWarning;
    private CheckBox checkBoxLogExceptions;
    private CheckBox checkBoxLogDebug;
    private LinkLabel linkLabelEventsAll;
    private LinkLabel linkLabelEventsNone;
    private Label labelActualCurrentSize;
    private GroupBox groupBoxAdvancedOptions;
    private TextBox textBoxManualFilePattern;
    private Label labelFilePattern;
    private Label labelPatternHint;
    private ComboBox comboBoxFilePatternPreset;
    private CheckBox checkBoxAdvancedPattern;
    private Label labelPatternWarning;
    private CheckBox checkBoxLogTraces;
}
