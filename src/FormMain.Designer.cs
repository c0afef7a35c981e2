namespace DualRFHeadUSB
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.NumericUpDown nudBaudrate;
        private System.Windows.Forms.Button btConnect;
        private System.Windows.Forms.Button btSend;
        private System.Windows.Forms.PropertyGrid pgData;
        private System.Windows.Forms.ListBox lstParameters;
        private System.Windows.Forms.Label lbPackets;
        private System.Windows.Forms.Label lbStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tbPort = new System.Windows.Forms.TextBox();
            this.nudBaudrate = new System.Windows.Forms.NumericUpDown();
            this.btConnect = new System.Windows.Forms.Button();
            this.btSend = new System.Windows.Forms.Button();
            this.pgData = new System.Windows.Forms.PropertyGrid();
            this.lstParameters = new System.Windows.Forms.ListBox();
            this.lbPackets = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudBaudrate)).BeginInit();
            this.SuspendLayout();
            // 
            // tbPort
            // 
            this.tbPort.Location = new System.Drawing.Point(13, 13);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new System.Drawing.Size(120, 20);
            this.tbPort.TabIndex = 1;
            this.tbPort.Text = "COM1";
            // 
            // nudBaudrate
            // 
            this.nudBaudrate.Location = new System.Drawing.Point(139, 13);
            this.nudBaudrate.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudBaudrate.Name = "nudBaudrate";
            this.nudBaudrate.Size = new System.Drawing.Size(80, 20);
            this.nudBaudrate.TabIndex = 2;
            this.nudBaudrate.Value = new decimal(new int[] { 115200, 0, 0, 0 });
            // 
            // btConnect
            // 
            this.btConnect.Location = new System.Drawing.Point(225, 11);
            this.btConnect.Name = "btConnect";
            this.btConnect.Size = new System.Drawing.Size(75, 23);
            this.btConnect.TabIndex = 3;
            this.btConnect.Text = "Connect";
            this.btConnect.UseVisualStyleBackColor = true;
            this.btConnect.Click += new System.EventHandler(this.btConnect_Click);
            // 
            // btSend
            // 
            this.btSend.Location = new System.Drawing.Point(306, 11);
            this.btSend.Name = "btSend";
            this.btSend.Size = new System.Drawing.Size(100, 23);
            this.btSend.TabIndex = 4;
            this.btSend.Text = "Send command...";
            this.btSend.UseVisualStyleBackColor = true;
            this.btSend.Click += new System.EventHandler(this.btSend_Click);
            // 
            // pgData
            // 
            this.pgData.HelpVisible = false;
            this.pgData.Location = new System.Drawing.Point(13, 45);
            this.pgData.Name = "pgData";
            this.pgData.Size = new System.Drawing.Size(393, 300);
            this.pgData.TabIndex = 5;
            this.pgData.ToolbarVisible = false;
            // 
            // lstParameters
            // 
            this.lstParameters.Location = new System.Drawing.Point(13, 351);
            this.lstParameters.Name = "lstParameters";
            this.lstParameters.Size = new System.Drawing.Size(393, 82);
            this.lstParameters.TabIndex = 6;
            // 
            // lbPackets
            // 
            this.lbPackets.AutoSize = true;
            this.lbPackets.Location = new System.Drawing.Point(13, 440);
            this.lbPackets.Name = "lbPackets";
            this.lbPackets.Text = "Packets: 0";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Location = new System.Drawing.Point(139, 440);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Text = "Disconnected";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 462);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.nudBaudrate);
            this.Controls.Add(this.btConnect);
            this.Controls.Add(this.btSend);
            this.Controls.Add(this.pgData);
            this.Controls.Add(this.lstParameters);
            this.Controls.Add(this.lbPackets);
            this.Controls.Add(this.lbStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "Dual RF Head USB";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudBaudrate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
