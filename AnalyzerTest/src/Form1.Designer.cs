namespace AnalyzerTest
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelDevice = new System.Windows.Forms.Label();
            this.comboDevices = new System.Windows.Forms.ComboBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.gridPackets = new System.Windows.Forms.DataGridView();
            this.columnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnTransactionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSourceAddr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDestinationAddr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnPduMsgType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSecondLineText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingPackets = new System.Windows.Forms.BindingSource(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.timerCapture = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingPackets)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelDevice);
            this.panelTop.Controls.Add(this.comboDevices);
            this.panelTop.Controls.Add(this.buttonStart);
            this.panelTop.Controls.Add(this.buttonStop);
            this.panelTop.Controls.Add(this.buttonSave);
            this.panelTop.Controls.Add(this.buttonOpen);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(884, 36);
            this.panelTop.TabIndex = 0;
            // 
            // labelDevice
            // 
            this.labelDevice.AutoSize = true;
            this.labelDevice.Location = new System.Drawing.Point(8, 11);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(44, 13);
            this.labelDevice.TabIndex = 0;
            this.labelDevice.Text = "Device:";
            // 
            // comboDevices
            // 
            this.comboDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDevices.Location = new System.Drawing.Point(58, 8);
            this.comboDevices.Name = "comboDevices";
            this.comboDevices.Size = new System.Drawing.Size(200, 21);
            this.comboDevices.TabIndex = 1;
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(270, 7);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Enabled = false;
            this.buttonStop.Location = new System.Drawing.Point(351, 7);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 3;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(444, 7);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Text = "Save...";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(525, 7);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 5;
            this.buttonOpen.Text = "Open...";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // gridPackets
            // 
            this.gridPackets.AllowUserToAddRows = false;
            this.gridPackets.AllowUserToDeleteRows = false;
            this.gridPackets.AutoGenerateColumns = false;
            this.gridPackets.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnIndex,
            this.columnTime,
            this.columnTransactionID,
            this.columnSourceAddr,
            this.columnDestinationAddr,
            this.columnData,
            this.columnPduMsgType,
            this.columnSecondLineText});
            this.gridPackets.DataSource = this.bindingPackets;
            this.gridPackets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPackets.Location = new System.Drawing.Point(0, 36);
            this.gridPackets.Name = "gridPackets";
            this.gridPackets.ReadOnly = true;
            this.gridPackets.RowHeadersVisible = false;
            this.gridPackets.Size = new System.Drawing.Size(884, 403);
            this.gridPackets.TabIndex = 1;
            // 
            // columnIndex
            // 
            this.columnIndex.DataPropertyName = "Index";
            this.columnIndex.HeaderText = "Index";
            this.columnIndex.Name = "columnIndex";
            this.columnIndex.Width = 50;
            // 
            // columnTime
            // 
            this.columnTime.DataPropertyName = "Time";
            this.columnTime.HeaderText = "Time";
            this.columnTime.Name = "columnTime";
            this.columnTime.Width = 90;
            // 
            // columnTransactionID
            // 
            this.columnTransactionID.DataPropertyName = "TransactionID";
            this.columnTransactionID.HeaderText = "TID";
            this.columnTransactionID.Name = "columnTransactionID";
            this.columnTransactionID.Width = 40;
            // 
            // columnSourceAddr
            // 
            this.columnSourceAddr.DataPropertyName = "SourceAddr";
            this.columnSourceAddr.HeaderText = "Source";
            this.columnSourceAddr.Name = "columnSourceAddr";
            this.columnSourceAddr.Width = 60;
            // 
            // columnDestinationAddr
            // 
            this.columnDestinationAddr.DataPropertyName = "DestinationAddr";
            this.columnDestinationAddr.HeaderText = "Destination";
            this.columnDestinationAddr.Name = "columnDestinationAddr";
            this.columnDestinationAddr.Width = 150;
            // 
            // columnData
            // 
            this.columnData.DataPropertyName = "Data";
            this.columnData.HeaderText = "Data";
            this.columnData.Name = "columnData";
            this.columnData.Width = 200;
            // 
            // columnPduMsgType
            // 
            this.columnPduMsgType.DataPropertyName = "PduMsgType";
            this.columnPduMsgType.HeaderText = "Type";
            this.columnPduMsgType.Name = "columnPduMsgType";
            this.columnPduMsgType.Width = 90;
            // 
            // columnSecondLineText
            // 
            this.columnSecondLineText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnSecondLineText.DataPropertyName = "SecondLineText";
            this.columnSecondLineText.HeaderText = "Message";
            this.columnSecondLineText.Name = "columnSecondLineText";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 439);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(884, 22);
            this.statusStrip.TabIndex = 2;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // timerCapture
            // 
            this.timerCapture.Interval = 200;
            this.timerCapture.Tick += new System.EventHandler(this.timerCapture_Tick);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xml";
            this.saveFileDialog.Filter = "Captured packets (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "xml";
            this.openFileDialog.Filter = "Captured packets (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 461);
            this.Controls.Add(this.gridPackets);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.statusStrip);
            this.Name = "Form1";
            this.Text = "LON Analyzer Test";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingPackets)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.ComboBox comboDevices;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.DataGridView gridPackets;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTransactionID;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSourceAddr;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDestinationAddr;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnData;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnPduMsgType;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSecondLineText;
        private System.Windows.Forms.BindingSource bindingPackets;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.Timer timerCapture;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
