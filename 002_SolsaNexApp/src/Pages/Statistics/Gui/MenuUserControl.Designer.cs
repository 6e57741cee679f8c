namespace SolsaNex.App.Pages.Statistics.Gui
{
    partial class MenuUserControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuUserControl));
            this.NavBar = new DevExpress.XtraNavBar.NavBarControl();
            this._groupFilter = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroupControlContainer8 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this._byDeliveryFilterEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this._byStatusFilterEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this._byDateFilterEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.NavBar)).BeginInit();
            this.NavBar.SuspendLayout();
            this.navBarGroupControlContainer8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._byDeliveryFilterEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._byStatusFilterEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._byDateFilterEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // NavBar
            // 
            this.NavBar.ActiveGroup = this._groupFilter;
            this.NavBar.Controls.Add(this.navBarGroupControlContainer8);
            this.NavBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NavBar.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this._groupFilter});
            this.NavBar.Location = new System.Drawing.Point(0, 0);
            this.NavBar.Name = "NavBar";
            this.NavBar.OptionsNavPane.ExpandedWidth = 211;
            this.NavBar.Size = new System.Drawing.Size(211, 245);
            this.NavBar.TabIndex = 1;
            this.NavBar.Text = "navBarControl3";
            // 
            // _groupFilter
            // 
            this._groupFilter.Caption = "Фильтр";
            this._groupFilter.ControlContainer = this.navBarGroupControlContainer8;
            this._groupFilter.Expanded = true;
            this._groupFilter.GroupClientHeight = 95;
            this._groupFilter.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this._groupFilter.Name = "_groupFilter";
            this._groupFilter.SmallImage = ((System.Drawing.Image)(resources.GetObject("_groupFilter.SmallImage")));
            // 
            // navBarGroupControlContainer8
            // 
            this.navBarGroupControlContainer8.Controls.Add(this._byDeliveryFilterEdit);
            this.navBarGroupControlContainer8.Controls.Add(this.labelControl19);
            this.navBarGroupControlContainer8.Controls.Add(this._byStatusFilterEdit);
            this.navBarGroupControlContainer8.Controls.Add(this.labelControl18);
            this.navBarGroupControlContainer8.Controls.Add(this._byDateFilterEdit);
            this.navBarGroupControlContainer8.Controls.Add(this.labelControl17);
            this.navBarGroupControlContainer8.Name = "navBarGroupControlContainer8";
            this.navBarGroupControlContainer8.Size = new System.Drawing.Size(203, 88);
            this.navBarGroupControlContainer8.TabIndex = 0;
            // 
            // _byDeliveryFilterEdit
            // 
            this._byDeliveryFilterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._byDeliveryFilterEdit.EditValue = "0";
            this._byDeliveryFilterEdit.Location = new System.Drawing.Point(83, 58);
            this._byDeliveryFilterEdit.Name = "_byDeliveryFilterEdit";
            this._byDeliveryFilterEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._byDeliveryFilterEdit.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Все", "0", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Недоставленные", "1", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Доставленные", "2", -1)});
            this._byDeliveryFilterEdit.Size = new System.Drawing.Size(115, 20);
            this._byDeliveryFilterEdit.TabIndex = 1;
            this._byDeliveryFilterEdit.SelectedIndexChanged += new System.EventHandler(this._byDateFilterEdit_SelectedIndexChanged);
            // 
            // labelControl19
            // 
            this.labelControl19.Location = new System.Drawing.Point(9, 61);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(68, 13);
            this.labelControl19.TabIndex = 0;
            this.labelControl19.Text = "По доставке:";
            // 
            // _byStatusFilterEdit
            // 
            this._byStatusFilterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._byStatusFilterEdit.EditValue = "0";
            this._byStatusFilterEdit.Location = new System.Drawing.Point(83, 32);
            this._byStatusFilterEdit.Name = "_byStatusFilterEdit";
            this._byStatusFilterEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._byStatusFilterEdit.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Все", "0", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("С ошибкой", "1", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Отправленые", "2", -1)});
            this._byStatusFilterEdit.Size = new System.Drawing.Size(115, 20);
            this._byStatusFilterEdit.TabIndex = 1;
            this._byStatusFilterEdit.SelectedIndexChanged += new System.EventHandler(this._byDateFilterEdit_SelectedIndexChanged);
            // 
            // labelControl18
            // 
            this.labelControl18.Location = new System.Drawing.Point(9, 35);
            this.labelControl18.Name = "labelControl18";
            this.labelControl18.Size = new System.Drawing.Size(60, 13);
            this.labelControl18.TabIndex = 0;
            this.labelControl18.Text = "По статусу:";
            // 
            // _byDateFilterEdit
            // 
            this._byDateFilterEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._byDateFilterEdit.EditValue = "1";
            this._byDateFilterEdit.Location = new System.Drawing.Point(83, 6);
            this._byDateFilterEdit.Name = "_byDateFilterEdit";
            this._byDateFilterEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._byDateFilterEdit.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За сегодня", "1", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За вчера", "2", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За неделю", "3", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За месяц", "4", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За год", "5", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За все время", "6", -1)});
            this._byDateFilterEdit.Size = new System.Drawing.Size(115, 20);
            this._byDateFilterEdit.TabIndex = 1;
            this._byDateFilterEdit.SelectedIndexChanged += new System.EventHandler(this._byDateFilterEdit_SelectedIndexChanged);
            // 
            // labelControl17
            // 
            this.labelControl17.Location = new System.Drawing.Point(9, 9);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(45, 13);
            this.labelControl17.TabIndex = 0;
            this.labelControl17.Text = "По дате:";
            // 
            // MenuUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.NavBar);
            this.Name = "MenuUserControl";
            this.Size = new System.Drawing.Size(211, 245);
            ((System.ComponentModel.ISupportInitialize)(this.NavBar)).EndInit();
            this.NavBar.ResumeLayout(false);
            this.navBarGroupControlContainer8.ResumeLayout(false);
            this.navBarGroupControlContainer8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._byDeliveryFilterEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._byStatusFilterEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._byDateFilterEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraNavBar.NavBarGroup _groupFilter;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer8;
        private DevExpress.XtraEditors.ImageComboBoxEdit _byDeliveryFilterEdit;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.ImageComboBoxEdit _byStatusFilterEdit;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.ImageComboBoxEdit _byDateFilterEdit;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        public DevExpress.XtraNavBar.NavBarControl NavBar;
    }
}
