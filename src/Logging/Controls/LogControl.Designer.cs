using System;
using System.Windows.Forms;
using Utils.FileSystem;
using Utils.Gui;

namespace Utils.Logging.Controls
{
    partial class LogControl
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public event Action OnLogStarted;
        public event Action OnLogStopped;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveLogDialog = new SaveFileDialog();
            this.buttonSave = new Button();
            this.linkLabelOpenFile = new LinkLabel();
            this.linkLabelOpenFolder = new LinkLabel();
            this.panelLoggingEnabled = new Panel();
            this.panelContentChanged = new Panel();
            this.buttonStop = new Button();
            this.SuspendLayout();
            // 
            // saveLogDialog
            // 
            this.saveLogDialog.FileOk += saveLogDialog_FileOk;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(12, 0);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 25);
            this.buttonSave.TabIndex = 0;
            this.buttonSave.Text = "Log...";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // linkLabelOpenFile
            // 
            this.linkLabelOpenFile.AutoSize = true;
            this.linkLabelOpenFile.Enabled = false;
            this.linkLabelOpenFile.Location = new System.Drawing.Point(90, -2);
            this.linkLabelOpenFile.Name = "linkLabelOpenFile";
            this.linkLabelOpenFile.Size = new System.Drawing.Size(49, 13);
            this.linkLabelOpenFile.TabIndex = 1;
            this.linkLabelOpenFile.TabStop = true;
            this.linkLabelOpenFile.Text = "Open file";
            this.linkLabelOpenFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpenFile_LinkClicked);
            // 
            // linkLabelOpenFolder
            // 
            this.linkLabelOpenFolder.AutoSize = true;
            this.linkLabelOpenFolder.Enabled = false;
            this.linkLabelOpenFolder.Location = new System.Drawing.Point(90, 11);
            this.linkLabelOpenFolder.Name = "linkLabelOpenFolder";
            this.linkLabelOpenFolder.Size = new System.Drawing.Size(62, 13);
            this.linkLabelOpenFolder.TabIndex = 2;
            this.linkLabelOpenFolder.TabStop = true;
            this.linkLabelOpenFolder.Text = "Open folder";
            this.linkLabelOpenFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpenFolder_LinkClicked);
            // 
            // panelLoggingEnabled
            // 
            this.panelLoggingEnabled.Dock = DockStyle.Left;
            this.panelLoggingEnabled.Location = new System.Drawing.Point(0, 0);
            this.panelLoggingEnabled.Name = "panelLoggingEnabled";
            this.panelLoggingEnabled.Size = new System.Drawing.Size(5, 25);
            this.panelLoggingEnabled.TabIndex = 3;
            // 
            // panelContentChanged
            // 
            this.panelContentChanged.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.panelContentChanged.Location = new System.Drawing.Point(5, 0);
            this.panelContentChanged.Name = "panelContentChanged";
            this.panelContentChanged.Size = new System.Drawing.Size(5, 25);
            this.panelContentChanged.TabIndex = 4;
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(10, 0);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 25);
            this.buttonStop.TabIndex = 5;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Visible = false;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // LogControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelContentChanged);
            this.Controls.Add(this.panelLoggingEnabled);
            this.Controls.Add(this.linkLabelOpenFolder);
            this.Controls.Add(this.linkLabelOpenFile);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonStop);
            this.MaximumSize = new System.Drawing.Size(170, 25);
            this.MinimumSize = new System.Drawing.Size(170, 25);
            this.Name = "LogControl";
            this.Size = new System.Drawing.Size(170, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private SaveFileDialog saveLogDialog;
        private Button buttonSave;
        private LinkLabel linkLabelOpenFile;
        private LinkLabel linkLabelOpenFolder;
        private Panel panelLoggingEnabled;
        private Panel panelContentChanged;
        private Button buttonStop;
    }
}
