namespace SolsaNex.App.Pages.Main.Gui
{
    partial class StatisticsUserControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this._planedCount = new DevExpress.XtraEditors.LabelControl();
            this._databasesOnServer = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this._syncDatabases = new DevExpress.XtraEditors.LabelControl();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this._localBases = new DevExpress.XtraEditors.LabelControl();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this._nextSendingIn = new DevExpress.XtraEditors.LabelControl();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this._todaySend = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this._todayBirthday = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // labelControl16
            // 
            this.labelControl16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl16.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl16.LineLocation = DevExpress.XtraEditors.LineLocation.Center;
            this.labelControl16.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.labelControl16.LineVisible = true;
            this.labelControl16.Location = new System.Drawing.Point(2, 108);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(229, 13);
            this.labelControl16.TabIndex = 11;
            this.labelControl16.Text = " ";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(19, 70);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(147, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Запланированных рассылок:";
            // 
            // _planedCount
            // 
            this._planedCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._planedCount.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._planedCount.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._planedCount.Location = new System.Drawing.Point(166, 70);
            this._planedCount.Name = "_planedCount";
            this._planedCount.Size = new System.Drawing.Size(48, 13);
            this._planedCount.TabIndex = 6;
            this._planedCount.Text = "0";
            // 
            // _databasesOnServer
            // 
            this._databasesOnServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._databasesOnServer.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._databasesOnServer.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._databasesOnServer.Location = new System.Drawing.Point(166, 127);
            this._databasesOnServer.Name = "_databasesOnServer";
            this._databasesOnServer.Size = new System.Drawing.Size(48, 13);
            this._databasesOnServer.TabIndex = 6;
            this._databasesOnServer.Text = "0";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(19, 127);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(122, 13);
            this.labelControl4.TabIndex = 2;
            this.labelControl4.Text = "Баз данных на сервере:";
            // 
            // _syncDatabases
            // 
            this._syncDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._syncDatabases.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._syncDatabases.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._syncDatabases.Location = new System.Drawing.Point(166, 146);
            this._syncDatabases.Name = "_syncDatabases";
            this._syncDatabases.Size = new System.Drawing.Size(48, 13);
            this._syncDatabases.TabIndex = 6;
            this._syncDatabases.Text = "0";
            // 
            // labelControl17
            // 
            this.labelControl17.Location = new System.Drawing.Point(19, 146);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(122, 13);
            this.labelControl17.TabIndex = 2;
            this.labelControl17.Text = "Синхронизируемых баз:";
            // 
            // _localBases
            // 
            this._localBases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._localBases.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._localBases.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._localBases.Location = new System.Drawing.Point(166, 165);
            this._localBases.Name = "_localBases";
            this._localBases.Size = new System.Drawing.Size(48, 13);
            this._localBases.TabIndex = 6;
            this._localBases.Text = "0";
            // 
            // labelControl19
            // 
            this.labelControl19.Location = new System.Drawing.Point(19, 165);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(81, 13);
            this.labelControl19.TabIndex = 2;
            this.labelControl19.Text = "Локальных баз:";
            // 
            // _nextSendingIn
            // 
            this._nextSendingIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._nextSendingIn.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._nextSendingIn.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._nextSendingIn.Location = new System.Drawing.Point(142, 89);
            this._nextSendingIn.Name = "_nextSendingIn";
            this._nextSendingIn.Size = new System.Drawing.Size(72, 13);
            this._nextSendingIn.TabIndex = 6;
            this._nextSendingIn.Text = "никогда";
            // 
            // labelControl21
            // 
            this.labelControl21.Location = new System.Drawing.Point(19, 89);
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Size = new System.Drawing.Size(117, 13);
            this.labelControl21.TabIndex = 2;
            this.labelControl21.Text = "Следующая рассылка:";
            // 
            // _todaySend
            // 
            this._todaySend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._todaySend.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._todaySend.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._todaySend.Location = new System.Drawing.Point(174, 13);
            this._todaySend.Name = "_todaySend";
            this._todaySend.Size = new System.Drawing.Size(40, 13);
            this._todaySend.TabIndex = 6;
            this._todaySend.Text = "0 смс";
            // 
            // labelControl11
            // 
            this.labelControl11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl11.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl11.LineLocation = DevExpress.XtraEditors.LineLocation.Center;
            this.labelControl11.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.labelControl11.LineVisible = true;
            this.labelControl11.Location = new System.Drawing.Point(2, 51);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(229, 13);
            this.labelControl11.TabIndex = 11;
            this.labelControl11.Text = " ";
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(19, 13);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(102, 13);
            this.labelControl12.TabIndex = 2;
            this.labelControl12.Text = "Сегодня разослано:";
            // 
            // _todayBirthday
            // 
            this._todayBirthday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._todayBirthday.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._todayBirthday.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._todayBirthday.Location = new System.Drawing.Point(174, 32);
            this._todayBirthday.Name = "_todayBirthday";
            this._todayBirthday.Size = new System.Drawing.Size(40, 13);
            this._todayBirthday.TabIndex = 6;
            this._todayBirthday.Text = "0";
            this._todayBirthday.ToolTip = "клиентов";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(19, 32);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(138, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Сегодня день рождения у:";
            // 
            // StatisticsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl19);
            this.Controls.Add(this.labelControl17);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.labelControl21);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this._localBases);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this._syncDatabases);
            this.Controls.Add(this.labelControl16);
            this.Controls.Add(this._todayBirthday);
            this.Controls.Add(this._todaySend);
            this.Controls.Add(this._databasesOnServer);
            this.Controls.Add(this._nextSendingIn);
            this.Controls.Add(this._planedCount);
            this.Name = "StatisticsUserControl";
            this.Size = new System.Drawing.Size(234, 238);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl _planedCount;
        private DevExpress.XtraEditors.LabelControl _databasesOnServer;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl _syncDatabases;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl _localBases;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl _nextSendingIn;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.LabelControl _todaySend;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl _todayBirthday;
        private DevExpress.XtraEditors.LabelControl labelControl3;
    }
}
