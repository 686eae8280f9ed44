namespace IdleMonitor
{
    partial class FormMain
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelComputers = new System.Windows.Forms.Label();
            this.textBoxComputers = new System.Windows.Forms.TextBox();
            this.labelDomain = new System.Windows.Forms.Label();
            this.textBoxDomain = new System.Windows.Forms.TextBox();
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonCollect = new System.Windows.Forms.Button();
            this.labelStart = new System.Windows.Forms.Label();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.labelEnd = new System.Windows.Forms.Label();
            this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this.buttonReport = new System.Windows.Forms.Button();
            this.listViewComputers = new System.Windows.Forms.ListView();
            this.columnHeaderIp = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderOs = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSp = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCpu = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMemory = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCpuUsageRate = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMemoryUsageRate = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLastUpdate = new System.Windows.Forms.ColumnHeader();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelTop.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelComputers);
            this.panelTop.Controls.Add(this.textBoxComputers);
            this.panelTop.Controls.Add(this.labelDomain);
            this.panelTop.Controls.Add(this.textBoxDomain);
            this.panelTop.Controls.Add(this.labelUser);
            this.panelTop.Controls.Add(this.textBoxUser);
            this.panelTop.Controls.Add(this.labelPassword);
            this.panelTop.Controls.Add(this.textBoxPassword);
            this.panelTop.Controls.Add(this.buttonCollect);
            this.panelTop.Controls.Add(this.labelStart);
            this.panelTop.Controls.Add(this.dateTimePickerStart);
            this.panelTop.Controls.Add(this.labelEnd);
            this.panelTop.Controls.Add(this.dateTimePickerEnd);
            this.panelTop.Controls.Add(this.buttonReport);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(884, 140);
            this.panelTop.TabIndex = 0;
            // 
            // labelComputers
            // 
            this.labelComputers.AutoSize = true;
            this.labelComputers.Location = new System.Drawing.Point(12, 9);
            this.labelComputers.Name = "labelComputers";
            this.labelComputers.Size = new System.Drawing.Size(63, 12);
            this.labelComputers.TabIndex = 0;
            this.labelComputers.Text = "Computers";
            // 
            // textBoxComputers
            // 
            this.textBoxComputers.AcceptsReturn = true;
            this.textBoxComputers.Location = new System.Drawing.Point(12, 26);
            this.textBoxComputers.Multiline = true;
            this.textBoxComputers.Name = "textBoxComputers";
            this.textBoxComputers.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxComputers.Size = new System.Drawing.Size(200, 104);
            this.textBoxComputers.TabIndex = 1;
            // 
            // labelDomain
            // 
            this.labelDomain.AutoSize = true;
            this.labelDomain.Location = new System.Drawing.Point(230, 29);
            this.labelDomain.Name = "labelDomain";
            this.labelDomain.Size = new System.Drawing.Size(44, 12);
            this.labelDomain.TabIndex = 2;
            this.labelDomain.Text = "Domain";
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.Location = new System.Drawing.Point(300, 26);
            this.textBoxDomain.Name = "textBoxDomain";
            this.textBoxDomain.Size = new System.Drawing.Size(150, 19);
            this.textBoxDomain.TabIndex = 3;
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new System.Drawing.Point(230, 58);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(29, 12);
            this.labelUser.TabIndex = 4;
            this.labelUser.Text = "User";
            // 
            // textBoxUser
            // 
            this.textBoxUser.Location = new System.Drawing.Point(300, 55);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(150, 19);
            this.textBoxUser.TabIndex = 5;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(230, 87);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(54, 12);
            this.labelPassword.TabIndex = 6;
            this.labelPassword.Text = "Password";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(300, 84);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(150, 19);
            this.textBoxPassword.TabIndex = 7;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // buttonCollect
            // 
            this.buttonCollect.Location = new System.Drawing.Point(300, 109);
            this.buttonCollect.Name = "buttonCollect";
            this.buttonCollect.Size = new System.Drawing.Size(150, 23);
            this.buttonCollect.TabIndex = 8;
            this.buttonCollect.Text = "Collect";
            this.buttonCollect.UseVisualStyleBackColor = true;
            this.buttonCollect.Click += new System.EventHandler(this.buttonCollect_Click);
            // 
            // labelStart
            // 
            this.labelStart.AutoSize = true;
            this.labelStart.Location = new System.Drawing.Point(480, 29);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(31, 12);
            this.labelStart.TabIndex = 9;
            this.labelStart.Text = "Start";
            // 
            // dateTimePickerStart
            // 
            this.dateTimePickerStart.Location = new System.Drawing.Point(530, 26);
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            this.dateTimePickerStart.Size = new System.Drawing.Size(200, 19);
            this.dateTimePickerStart.TabIndex = 10;
            // 
            // labelEnd
            // 
            this.labelEnd.AutoSize = true;
            this.labelEnd.Location = new System.Drawing.Point(480, 58);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new System.Drawing.Size(25, 12);
            this.labelEnd.TabIndex = 11;
            this.labelEnd.Text = "End";
            // 
            // dateTimePickerEnd
            // 
            this.dateTimePickerEnd.Location = new System.Drawing.Point(530, 55);
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            this.dateTimePickerEnd.Size = new System.Drawing.Size(200, 19);
            this.dateTimePickerEnd.TabIndex = 12;
            // 
            // buttonReport
            // 
            this.buttonReport.Location = new System.Drawing.Point(530, 84);
            this.buttonReport.Name = "buttonReport";
            this.buttonReport.Size = new System.Drawing.Size(200, 23);
            this.buttonReport.TabIndex = 13;
            this.buttonReport.Text = "Report";
            this.buttonReport.UseVisualStyleBackColor = true;
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // listViewComputers
            // 
            this.listViewComputers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIp,
            this.columnHeaderName,
            this.columnHeaderOs,
            this.columnHeaderSp,
            this.columnHeaderCpu,
            this.columnHeaderMemory,
            this.columnHeaderCpuUsageRate,
            this.columnHeaderMemoryUsageRate,
            this.columnHeaderLastUpdate});
            this.listViewComputers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewComputers.FullRowSelect = true;
            this.listViewComputers.Location = new System.Drawing.Point(0, 140);
            this.listViewComputers.Name = "listViewComputers";
            this.listViewComputers.Size = new System.Drawing.Size(884, 299);
            this.listViewComputers.TabIndex = 1;
            this.listViewComputers.UseCompatibleStateImageBehavior = false;
            this.listViewComputers.View = System.Windows.Forms.View.Details;
            this.listViewComputers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewComputers_ColumnClick);
            // 
            // columnHeaderIp
            // 
            this.columnHeaderIp.Text = "IP";
            this.columnHeaderIp.Width = 100;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 100;
            // 
            // columnHeaderOs
            // 
            this.columnHeaderOs.Text = "OS";
            this.columnHeaderOs.Width = 160;
            // 
            // columnHeaderSp
            // 
            this.columnHeaderSp.Text = "SP";
            this.columnHeaderSp.Width = 40;
            // 
            // columnHeaderCpu
            // 
            this.columnHeaderCpu.Text = "CPU";
            this.columnHeaderCpu.Width = 160;
            // 
            // columnHeaderMemory
            // 
            this.columnHeaderMemory.Text = "Memory";
            this.columnHeaderMemory.Width = 70;
            // 
            // columnHeaderCpuUsageRate
            // 
            this.columnHeaderCpuUsageRate.Text = "CPU %";
            this.columnHeaderCpuUsageRate.Width = 50;
            // 
            // columnHeaderMemoryUsageRate
            // 
            this.columnHeaderMemoryUsageRate.Text = "Memory %";
            this.columnHeaderMemoryUsageRate.Width = 70;
            // 
            // columnHeaderLastUpdate
            // 
            this.columnHeaderLastUpdate.Text = "Last update";
            this.columnHeaderLastUpdate.Width = 130;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 439);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(884, 22);
            this.statusStrip.TabIndex = 2;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 461);
            this.Controls.Add(this.listViewComputers);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.statusStrip);
            this.Name = "FormMain";
            this.Text = "Idle Monitor";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelComputers;
        internal System.Windows.Forms.TextBox textBoxComputers;
        private System.Windows.Forms.Label labelDomain;
        internal System.Windows.Forms.TextBox textBoxDomain;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.TextBox textBoxUser;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        internal System.Windows.Forms.Button buttonCollect;
        private System.Windows.Forms.Label labelStart;
        internal System.Windows.Forms.DateTimePicker dateTimePickerStart;
        private System.Windows.Forms.Label labelEnd;
        internal System.Windows.Forms.DateTimePicker dateTimePickerEnd;
        internal System.Windows.Forms.Button buttonReport;
        internal System.Windows.Forms.ListView listViewComputers;
        private System.Windows.Forms.ColumnHeader columnHeaderIp;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderOs;
        private System.Windows.Forms.ColumnHeader columnHeaderSp;
        private System.Windows.Forms.ColumnHeader columnHeaderCpu;
        private System.Windows.Forms.ColumnHeader columnHeaderMemory;
        private System.Windows.Forms.ColumnHeader columnHeaderCpuUsageRate;
        private System.Windows.Forms.ColumnHeader columnHeaderMemoryUsageRate;
        private System.Windows.Forms.ColumnHeader columnHeaderLastUpdate;
        private System.Windows.Forms.StatusStrip statusStrip;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    }
}
