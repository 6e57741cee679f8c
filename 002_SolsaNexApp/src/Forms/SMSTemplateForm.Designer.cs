using SolsaNex.Core;
using SolsaNex.Dal;

namespace SolsaNex.App.Forms {
	partial class SMSTemplateForm {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem2;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private DevExpress.XtraBars.BarButtonItem barButtonItem9;
        private DevExpress.XtraBars.BarButtonItem barButtonItem10;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl4;
		private DevExpress.XtraEditors.PanelControl _smsStylePanel;
		private DevExpress.XtraEditors.TextEdit _wapLinkEdit;
		private DevExpress.XtraEditors.LabelControl _wapLabel;
		private DevExpress.XtraEditors.MemoEdit _wapMessageEdit;
		private DevExpress.XtraEditors.DropDownButton _cmdMacrosButton;
		private DevExpress.XtraEditors.TextEdit _nameEdit;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.MemoEdit _smsMessageEdit;
		private DevExpress.XtraEditors.PanelControl _vCardPanel;
		private DevExpress.XtraEditors.TextEdit _vcDescriptionEdit;
		private DevExpress.XtraEditors.TextEdit _vcStreetEdit;
		private DevExpress.XtraEditors.LabelControl labelControl42;
		private DevExpress.XtraEditors.LabelControl labelControl37;
		private DevExpress.XtraEditors.TextEdit _vcFaxEdit;
		private DevExpress.XtraEditors.TextEdit _vcPositionEdit;
		private DevExpress.XtraEditors.TextEdit _vcCityEdit;
		private DevExpress.XtraEditors.LabelControl labelControl30;
		private DevExpress.XtraEditors.LabelControl labelControl41;
		private DevExpress.XtraEditors.LabelControl labelControl36;
		private DevExpress.XtraEditors.TextEdit _vcWorkPhoneEdit;
		private DevExpress.XtraEditors.TextEdit _vcOrganisationEdit;
		private DevExpress.XtraEditors.TextEdit _vcStateEdit;
		private DevExpress.XtraEditors.LabelControl labelControl29;
		private DevExpress.XtraEditors.LabelControl labelControl40;
		private DevExpress.XtraEditors.LabelControl labelControl35;
		private DevExpress.XtraEditors.TextEdit _vcMobilePhoneEdit;
		private DevExpress.XtraEditors.TextEdit _vcEMailEdit;
		private DevExpress.XtraEditors.TextEdit _vcSiteEdit;
		private DevExpress.XtraEditors.TextEdit _vcIndexEdit;
		private DevExpress.XtraEditors.TextEdit _vcCountryEdit;
		private DevExpress.XtraEditors.LabelControl labelControl39;
		private DevExpress.XtraEditors.LabelControl labelControl25;
		private DevExpress.XtraEditors.LabelControl labelControl34;
		private DevExpress.XtraEditors.TextEdit _vcNameEdit;
		private DevExpress.XtraEditors.LabelControl labelControl38;
		private DevExpress.XtraEditors.LabelControl labelControl28;
		private DevExpress.XtraEditors.LabelControl labelControl33;
		private DevExpress.XtraBars.BarStaticItem barStaticItem3;
		private DevExpress.XtraBars.BarSubItem _cmdSendingParamsMenu;
		private DevExpress.XtraBars.BarButtonItem _cmdTypeSmsButton;
		private DevExpress.XtraBars.BarButtonItem _cmdTypeFlashSmsButton;
		private DevExpress.XtraBars.BarButtonItem _cmdTypeWapButton;
		private DevExpress.XtraBars.BarButtonItem _cmdTypeVCardButton;
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem11;
		private DevExpress.XtraBars.BarButtonItem barButtonItem12;
		private DevExpress.XtraBars.BarButtonItem barButtonItem13;
		private DevExpress.XtraBars.BarButtonItem barButtonItem14;
		private DevExpress.XtraBars.BarButtonItem barButtonItem15;
		private DevExpress.XtraBars.BarButtonItem barButtonItem16;

		private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider1;
		private DevExpress.XtraEditors.TextEdit _vcTemplateNameEdit;
		private DevExpress.XtraEditors.LabelControl labelControl2;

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSTemplateForm));
			DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule32 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
			DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule33 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barStaticItem3 = new DevExpress.XtraBars.BarStaticItem();
			this._cmdSendingParamsMenu = new DevExpress.XtraBars.BarSubItem();
			this._cmdTypeSmsButton = new DevExpress.XtraBars.BarButtonItem();
			this._cmdTypeFlashSmsButton = new DevExpress.XtraBars.BarButtonItem();
			this._cmdTypeWapButton = new DevExpress.XtraBars.BarButtonItem();
			this._cmdTypeVCardButton = new DevExpress.XtraBars.BarButtonItem();
			this.standaloneBarDockControl4 = new DevExpress.XtraBars.StandaloneBarDockControl();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
			this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem10 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem11 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem12 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem13 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem14 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem15 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem16 = new DevExpress.XtraBars.BarButtonItem();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
			this._smsStylePanel = new DevExpress.XtraEditors.PanelControl();
			this._wapLinkEdit = new DevExpress.XtraEditors.TextEdit();
			this._wapLabel = new DevExpress.XtraEditors.LabelControl();
			this._wapMessageEdit = new DevExpress.XtraEditors.MemoEdit();
			this._cmdMacrosButton = new DevExpress.XtraEditors.DropDownButton();
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
			this._nameEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this._smsMessageEdit = new DevExpress.XtraEditors.MemoEdit();
			this._vCardPanel = new DevExpress.XtraEditors.PanelControl();
			this._vcTemplateNameEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this._vcDescriptionEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcStreetEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl42 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl37 = new DevExpress.XtraEditors.LabelControl();
			this._vcFaxEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcPositionEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcCityEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl30 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl41 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl36 = new DevExpress.XtraEditors.LabelControl();
			this._vcWorkPhoneEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcOrganisationEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcStateEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl40 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl35 = new DevExpress.XtraEditors.LabelControl();
			this._vcMobilePhoneEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcEMailEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcSiteEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcIndexEdit = new DevExpress.XtraEditors.TextEdit();
			this._vcCountryEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl39 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl34 = new DevExpress.XtraEditors.LabelControl();
			this._vcNameEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl38 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl28 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl33 = new DevExpress.XtraEditors.LabelControl();
			this.dxValidationProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._smsStylePanel)).BeginInit();
			this._smsStylePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._wapLinkEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._wapMessageEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._nameEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._smsMessageEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vCardPanel)).BeginInit();
			this._vCardPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._vcTemplateNameEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcDescriptionEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcStreetEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcFaxEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcPositionEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcCityEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcWorkPhoneEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcOrganisationEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcStateEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcMobilePhoneEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcEMailEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcSiteEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcIndexEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcCountryEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._vcNameEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.DockControls.Add(this.standaloneBarDockControl4);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barStaticItem1,
            this.barSubItem1,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barButtonItem4,
            this.barStaticItem2,
            this.barSubItem2,
            this.barButtonItem5,
            this.barButtonItem6,
            this.barButtonItem7,
            this.barButtonItem8,
            this.barButtonItem9,
            this.barButtonItem10,
            this.barStaticItem3,
            this._cmdSendingParamsMenu,
            this._cmdTypeSmsButton,
            this._cmdTypeFlashSmsButton,
            this._cmdTypeWapButton,
            this._cmdTypeVCardButton,
            this.barButtonItem11,
            this.barButtonItem12,
            this.barButtonItem13,
            this.barButtonItem14,
            this.barButtonItem15,
            this.barButtonItem16});
			this.barManager1.MaxItemId = 26;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 2";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this._cmdSendingParamsMenu)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.AllowRename = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.DrawSizeGrip = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.StandaloneBarDockControl = this.standaloneBarDockControl4;
			this.bar1.Text = "Custom 2";
			// 
			// barStaticItem3
			// 
			this.barStaticItem3.Caption = " Параметры рассылки:";
			this.barStaticItem3.Id = 14;
			this.barStaticItem3.Name = "barStaticItem3";
			this.barStaticItem3.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// _cmdSendingParamsMenu
			// 
			this._cmdSendingParamsMenu.Caption = "SMS";
			this._cmdSendingParamsMenu.Glyph = ((System.Drawing.Image)(resources.GetObject("_cmdSendingParamsMenu.Glyph")));
			this._cmdSendingParamsMenu.Id = 15;
			this._cmdSendingParamsMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._cmdTypeSmsButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._cmdTypeFlashSmsButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._cmdTypeWapButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._cmdTypeVCardButton)});
			this._cmdSendingParamsMenu.Name = "_cmdSendingParamsMenu";
			this._cmdSendingParamsMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// _cmdTypeSmsButton
			// 
			this._cmdTypeSmsButton.Caption = "SMS";
			this._cmdTypeSmsButton.Glyph = ((System.Drawing.Image)(resources.GetObject("_cmdTypeSmsButton.Glyph")));
			this._cmdTypeSmsButton.Id = 16;
			this._cmdTypeSmsButton.Name = "_cmdTypeSmsButton";
			this._cmdTypeSmsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._cmdTypeSmsButton_ItemClick);
			// 
			// _cmdTypeFlashSmsButton
			// 
			this._cmdTypeFlashSmsButton.Caption = "Flash SMS";
			this._cmdTypeFlashSmsButton.Glyph = ((System.Drawing.Image)(resources.GetObject("_cmdTypeFlashSmsButton.Glyph")));
			this._cmdTypeFlashSmsButton.Id = 17;
			this._cmdTypeFlashSmsButton.Name = "_cmdTypeFlashSmsButton";
			this._cmdTypeFlashSmsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._cmdTypeSmsButton_ItemClick);
			// 
			// _cmdTypeWapButton
			// 
			this._cmdTypeWapButton.Caption = "Ссылка (WAP-push)";
			this._cmdTypeWapButton.Glyph = ((System.Drawing.Image)(resources.GetObject("_cmdTypeWapButton.Glyph")));
			this._cmdTypeWapButton.Id = 18;
			this._cmdTypeWapButton.Name = "_cmdTypeWapButton";
			this._cmdTypeWapButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._cmdTypeSmsButton_ItemClick);
			// 
			// _cmdTypeVCardButton
			// 
			this._cmdTypeVCardButton.Caption = "Визитная карточка";
			this._cmdTypeVCardButton.Glyph = ((System.Drawing.Image)(resources.GetObject("_cmdTypeVCardButton.Glyph")));
			this._cmdTypeVCardButton.Id = 19;
			this._cmdTypeVCardButton.Name = "_cmdTypeVCardButton";
			this._cmdTypeVCardButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._cmdTypeSmsButton_ItemClick);
			// 
			// standaloneBarDockControl4
			// 
			this.standaloneBarDockControl4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.standaloneBarDockControl4.CausesValidation = false;
			this.standaloneBarDockControl4.Location = new System.Drawing.Point(8, 12);
			this.standaloneBarDockControl4.Name = "standaloneBarDockControl4";
			this.standaloneBarDockControl4.Size = new System.Drawing.Size(508, 30);
			this.standaloneBarDockControl4.Text = "standaloneBarDockControl4";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Size = new System.Drawing.Size(528, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 298);
			this.barDockControlBottom.Size = new System.Drawing.Size(528, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 298);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(528, 0);
			this.barDockControlRight.Size = new System.Drawing.Size(0, 298);
			// 
			// barStaticItem1
			// 
			this.barStaticItem1.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.barStaticItem1.Caption = " Параметры рассылки:";
			this.barStaticItem1.Id = 0;
			this.barStaticItem1.Name = "barStaticItem1";
			this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barSubItem1
			// 
			this.barSubItem1.Caption = "SMS";
			this.barSubItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("barSubItem1.Glyph")));
			this.barSubItem1.Id = 1;
			this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4)});
			this.barSubItem1.Name = "barSubItem1";
			this.barSubItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Caption = "SMS";
			this.barButtonItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.Glyph")));
			this.barButtonItem1.Id = 2;
			this.barButtonItem1.Name = "barButtonItem1";
			// 
			// barButtonItem2
			// 
			this.barButtonItem2.Caption = "Flash SMS";
			this.barButtonItem2.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.Glyph")));
			this.barButtonItem2.Id = 3;
			this.barButtonItem2.Name = "barButtonItem2";
			// 
			// barButtonItem3
			// 
			this.barButtonItem3.Caption = "Ссылка (WAP-push)";
			this.barButtonItem3.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.Glyph")));
			this.barButtonItem3.Id = 4;
			this.barButtonItem3.Name = "barButtonItem3";
			// 
			// barButtonItem4
			// 
			this.barButtonItem4.Caption = "Визитная карточка";
			this.barButtonItem4.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem4.Glyph")));
			this.barButtonItem4.Id = 5;
			this.barButtonItem4.Name = "barButtonItem4";
			// 
			// barStaticItem2
			// 
			this.barStaticItem2.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.barStaticItem2.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.barStaticItem2.Caption = "Вставить:";
			this.barStaticItem2.Id = 6;
			this.barStaticItem2.Name = "barStaticItem2";
			this.barStaticItem2.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barSubItem2
			// 
			this.barSubItem2.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.barSubItem2.Caption = "Макрос";
			this.barSubItem2.Glyph = ((System.Drawing.Image)(resources.GetObject("barSubItem2.Glyph")));
			this.barSubItem2.Id = 7;
			this.barSubItem2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem6),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem7),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem8),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem9),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem10)});
			this.barSubItem2.Name = "barSubItem2";
			this.barSubItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// barButtonItem5
			// 
			this.barButtonItem5.Caption = "Имя";
			this.barButtonItem5.Id = 8;
			this.barButtonItem5.Name = "barButtonItem5";
			// 
			// barButtonItem6
			// 
			this.barButtonItem6.Caption = "Фамилия";
			this.barButtonItem6.Id = 9;
			this.barButtonItem6.Name = "barButtonItem6";
			// 
			// barButtonItem7
			// 
			this.barButtonItem7.Caption = "Отчество";
			this.barButtonItem7.Id = 10;
			this.barButtonItem7.Name = "barButtonItem7";
			// 
			// barButtonItem8
			// 
			this.barButtonItem8.Caption = "Телефон";
			this.barButtonItem8.Id = 11;
			this.barButtonItem8.Name = "barButtonItem8";
			// 
			// barButtonItem9
			// 
			this.barButtonItem9.Caption = "Дата рождения";
			this.barButtonItem9.Id = 12;
			this.barButtonItem9.Name = "barButtonItem9";
			// 
			// barButtonItem10
			// 
			this.barButtonItem10.Caption = "Текущая дата";
			this.barButtonItem10.Id = 13;
			this.barButtonItem10.Name = "barButtonItem10";
			// 
			// barButtonItem11
			// 
			this.barButtonItem11.Caption = "Номер телефона";
			this.barButtonItem11.Id = 20;
			this.barButtonItem11.Name = "barButtonItem11";
			this.barButtonItem11.Tag = "#phone#";
			this.barButtonItem11.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMacro_ItemClick);
			// 
			// barButtonItem12
			// 
			this.barButtonItem12.Caption = "Фамилия";
			this.barButtonItem12.Id = 21;
			this.barButtonItem12.Name = "barButtonItem12";
			this.barButtonItem12.Tag = "#last name#";
			this.barButtonItem12.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMacro_ItemClick);
			// 
			// barButtonItem13
			// 
			this.barButtonItem13.Caption = "Имя";
			this.barButtonItem13.Id = 22;
			this.barButtonItem13.Name = "barButtonItem13";
			this.barButtonItem13.Tag = "#name#";
			this.barButtonItem13.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMacro_ItemClick);
			// 
			// barButtonItem14
			// 
			this.barButtonItem14.Caption = "Отчество";
			this.barButtonItem14.Id = 23;
			this.barButtonItem14.Name = "barButtonItem14";
			this.barButtonItem14.Tag = "#middle name#";
			this.barButtonItem14.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMacro_ItemClick);
			// 
			// barButtonItem15
			// 
			this.barButtonItem15.Caption = "Дата рождения";
			this.barButtonItem15.Id = 24;
			this.barButtonItem15.Name = "barButtonItem15";
			this.barButtonItem15.Tag = "#birthday#";
			this.barButtonItem15.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMacro_ItemClick);
			// 
			// barButtonItem16
			// 
			this.barButtonItem16.Caption = "Пол";
			this.barButtonItem16.Id = 25;
			this.barButtonItem16.Name = "barButtonItem16";
			this.barButtonItem16.Tag = "#sex#";
			this.barButtonItem16.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnMacro_ItemClick);
			// 
			// simpleButton1
			// 
			this.simpleButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButton1.Location = new System.Drawing.Point(441, 263);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(75, 23);
			this.simpleButton1.TabIndex = 21;
			this.simpleButton1.Text = "Отмена";
			// 
			// simpleButton2
			// 
			this.simpleButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.simpleButton2.Location = new System.Drawing.Point(360, 263);
			this.simpleButton2.Name = "simpleButton2";
			this.simpleButton2.Size = new System.Drawing.Size(75, 23);
			this.simpleButton2.TabIndex = 21;
			this.simpleButton2.Text = "OK";
			this.simpleButton2.Click += new System.EventHandler(this.OnOk_Click);
			// 
			// _smsStylePanel
			// 
			this._smsStylePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._smsStylePanel.Controls.Add(this._wapLinkEdit);
			this._smsStylePanel.Controls.Add(this._wapLabel);
			this._smsStylePanel.Controls.Add(this._wapMessageEdit);
			this._smsStylePanel.Controls.Add(this._cmdMacrosButton);
			this._smsStylePanel.Controls.Add(this._nameEdit);
			this._smsStylePanel.Controls.Add(this.labelControl1);
			this._smsStylePanel.Controls.Add(this.labelControl5);
			this._smsStylePanel.Controls.Add(this._smsMessageEdit);
			this._smsStylePanel.Location = new System.Drawing.Point(8, 41);
			this._smsStylePanel.Name = "_smsStylePanel";
			this._smsStylePanel.Size = new System.Drawing.Size(508, 216);
			this._smsStylePanel.TabIndex = 28;
			// 
			// _wapLinkEdit
			// 
			this._wapLinkEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._wapLinkEdit.Location = new System.Drawing.Point(116, 39);
			this._wapLinkEdit.Name = "_wapLinkEdit";
			this._wapLinkEdit.Size = new System.Drawing.Size(377, 20);
			this._wapLinkEdit.TabIndex = 11;
			this._wapLinkEdit.Visible = false;
			// 
			// _wapLabel
			// 
			this._wapLabel.Location = new System.Drawing.Point(16, 42);
			this._wapLabel.Name = "_wapLabel";
			this._wapLabel.Size = new System.Drawing.Size(67, 13);
			this._wapLabel.TabIndex = 10;
			this._wapLabel.Text = "WAP-ссылка:";
			this._wapLabel.Visible = false;
			// 
			// _wapMessageEdit
			// 
			this._wapMessageEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._wapMessageEdit.EditValue = "";
			this._wapMessageEdit.Location = new System.Drawing.Point(16, 65);
			this._wapMessageEdit.Name = "_wapMessageEdit";
			this._wapMessageEdit.Properties.Appearance.BackColor = System.Drawing.Color.White;
			this._wapMessageEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._wapMessageEdit.Properties.Appearance.Options.UseBackColor = true;
			this._wapMessageEdit.Properties.Appearance.Options.UseFont = true;
			this._wapMessageEdit.Properties.NullValuePrompt = "Введите текст сообщения ...";
			this._wapMessageEdit.Properties.NullValuePromptShowForEmptyValue = true;
			this._wapMessageEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this._wapMessageEdit.Size = new System.Drawing.Size(477, 136);
			this._wapMessageEdit.TabIndex = 12;
			this._wapMessageEdit.Visible = false;
			// 
			// _cmdMacrosButton
			// 
			this._cmdMacrosButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._cmdMacrosButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
			this._cmdMacrosButton.DropDownControl = this.popupMenu1;
			this._cmdMacrosButton.Location = new System.Drawing.Point(411, 9);
			this._cmdMacrosButton.Name = "_cmdMacrosButton";
			this._cmdMacrosButton.Size = new System.Drawing.Size(82, 23);
			this._cmdMacrosButton.TabIndex = 4;
			this._cmdMacrosButton.Text = "Макрос";
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem11),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem12),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem13),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem14),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem15),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem16)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// _nameEdit
			// 
			this._nameEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._nameEdit.Location = new System.Drawing.Point(116, 11);
			this._nameEdit.Name = "_nameEdit";
			this._nameEdit.Size = new System.Drawing.Size(161, 20);
			this._nameEdit.TabIndex = 1;
			conditionValidationRule32.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
			conditionValidationRule32.ErrorText = "Введите название СМС-шаблона";
			conditionValidationRule32.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
			this.dxValidationProvider1.SetValidationRule(this._nameEdit, conditionValidationRule32);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(16, 14);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(52, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Название:";
			// 
			// labelControl5
			// 
			this.labelControl5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelControl5.Location = new System.Drawing.Point(297, 14);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(89, 13);
			this.labelControl5.TabIndex = 0;
			this.labelControl5.Text = "Вставить макрос:";
			// 
			// _smsMessageEdit
			// 
			this._smsMessageEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._smsMessageEdit.EditValue = "";
			this._smsMessageEdit.Location = new System.Drawing.Point(16, 39);
			this._smsMessageEdit.Name = "_smsMessageEdit";
			this._smsMessageEdit.Properties.Appearance.BackColor = System.Drawing.Color.White;
			this._smsMessageEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._smsMessageEdit.Properties.Appearance.Options.UseBackColor = true;
			this._smsMessageEdit.Properties.Appearance.Options.UseFont = true;
			this._smsMessageEdit.Properties.NullValuePrompt = "Введите текст сообщения ...";
			this._smsMessageEdit.Properties.NullValuePromptShowForEmptyValue = true;
			this._smsMessageEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this._smsMessageEdit.Size = new System.Drawing.Size(477, 162);
			this._smsMessageEdit.TabIndex = 3;
			// 
			// _vCardPanel
			// 
			this._vCardPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._vCardPanel.Controls.Add(this._vcTemplateNameEdit);
			this._vCardPanel.Controls.Add(this.labelControl2);
			this._vCardPanel.Controls.Add(this._vcDescriptionEdit);
			this._vCardPanel.Controls.Add(this._vcStreetEdit);
			this._vCardPanel.Controls.Add(this.labelControl42);
			this._vCardPanel.Controls.Add(this.labelControl37);
			this._vCardPanel.Controls.Add(this._vcFaxEdit);
			this._vCardPanel.Controls.Add(this._vcPositionEdit);
			this._vCardPanel.Controls.Add(this._vcCityEdit);
			this._vCardPanel.Controls.Add(this.labelControl30);
			this._vCardPanel.Controls.Add(this.labelControl41);
			this._vCardPanel.Controls.Add(this.labelControl36);
			this._vCardPanel.Controls.Add(this._vcWorkPhoneEdit);
			this._vCardPanel.Controls.Add(this._vcOrganisationEdit);
			this._vCardPanel.Controls.Add(this._vcStateEdit);
			this._vCardPanel.Controls.Add(this.labelControl29);
			this._vCardPanel.Controls.Add(this.labelControl40);
			this._vCardPanel.Controls.Add(this.labelControl35);
			this._vCardPanel.Controls.Add(this._vcMobilePhoneEdit);
			this._vCardPanel.Controls.Add(this._vcEMailEdit);
			this._vCardPanel.Controls.Add(this._vcSiteEdit);
			this._vCardPanel.Controls.Add(this._vcIndexEdit);
			this._vCardPanel.Controls.Add(this._vcCountryEdit);
			this._vCardPanel.Controls.Add(this.labelControl39);
			this._vCardPanel.Controls.Add(this.labelControl25);
			this._vCardPanel.Controls.Add(this.labelControl34);
			this._vCardPanel.Controls.Add(this._vcNameEdit);
			this._vCardPanel.Controls.Add(this.labelControl38);
			this._vCardPanel.Controls.Add(this.labelControl28);
			this._vCardPanel.Controls.Add(this.labelControl33);
			this._vCardPanel.Location = new System.Drawing.Point(8, 41);
			this._vCardPanel.Name = "_vCardPanel";
			this._vCardPanel.Size = new System.Drawing.Size(508, 216);
			this._vCardPanel.TabIndex = 29;
			this._vCardPanel.Visible = false;
			// 
			// _vcTemplateNameEdit
			// 
			this._vcTemplateNameEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._vcTemplateNameEdit.Location = new System.Drawing.Point(93, 12);
			this._vcTemplateNameEdit.Name = "_vcTemplateNameEdit";
			this._vcTemplateNameEdit.Size = new System.Drawing.Size(399, 20);
			this._vcTemplateNameEdit.TabIndex = 3;
			conditionValidationRule33.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
			conditionValidationRule33.ErrorText = "Введите название СМС-шаблона";
			conditionValidationRule33.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
			this.dxValidationProvider1.SetValidationRule(this._vcTemplateNameEdit, conditionValidationRule33);
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(16, 15);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(52, 13);
			this.labelControl2.TabIndex = 2;
			this.labelControl2.Text = "Название:";
			// 
			// _vcDescriptionEdit
			// 
			this._vcDescriptionEdit.Location = new System.Drawing.Point(346, 181);
			this._vcDescriptionEdit.Name = "_vcDescriptionEdit";
			this._vcDescriptionEdit.Size = new System.Drawing.Size(146, 20);
			this._vcDescriptionEdit.TabIndex = 1;
			// 
			// _vcStreetEdit
			// 
			this._vcStreetEdit.Location = new System.Drawing.Point(346, 63);
			this._vcStreetEdit.Name = "_vcStreetEdit";
			this._vcStreetEdit.Size = new System.Drawing.Size(146, 20);
			this._vcStreetEdit.TabIndex = 1;
			// 
			// labelControl42
			// 
			this.labelControl42.Location = new System.Drawing.Point(262, 185);
			this.labelControl42.Name = "labelControl42";
			this.labelControl42.Size = new System.Drawing.Size(65, 13);
			this.labelControl42.TabIndex = 0;
			this.labelControl42.Text = "Примечание:";
			// 
			// labelControl37
			// 
			this.labelControl37.Location = new System.Drawing.Point(262, 67);
			this.labelControl37.Name = "labelControl37";
			this.labelControl37.Size = new System.Drawing.Size(61, 13);
			this.labelControl37.TabIndex = 0;
			this.labelControl37.Text = "Улица, дом:";
			// 
			// _vcFaxEdit
			// 
			this._vcFaxEdit.Location = new System.Drawing.Point(93, 108);
			this._vcFaxEdit.Name = "_vcFaxEdit";
			this._vcFaxEdit.Size = new System.Drawing.Size(146, 20);
			this._vcFaxEdit.TabIndex = 1;
			// 
			// _vcPositionEdit
			// 
			this._vcPositionEdit.Location = new System.Drawing.Point(346, 158);
			this._vcPositionEdit.Name = "_vcPositionEdit";
			this._vcPositionEdit.Size = new System.Drawing.Size(146, 20);
			this._vcPositionEdit.TabIndex = 1;
			// 
			// _vcCityEdit
			// 
			this._vcCityEdit.Location = new System.Drawing.Point(346, 40);
			this._vcCityEdit.Name = "_vcCityEdit";
			this._vcCityEdit.Size = new System.Drawing.Size(146, 20);
			this._vcCityEdit.TabIndex = 1;
			// 
			// labelControl30
			// 
			this.labelControl30.Location = new System.Drawing.Point(17, 112);
			this.labelControl30.Name = "labelControl30";
			this.labelControl30.Size = new System.Drawing.Size(29, 13);
			this.labelControl30.TabIndex = 0;
			this.labelControl30.Text = "Факс:";
			// 
			// labelControl41
			// 
			this.labelControl41.Location = new System.Drawing.Point(262, 162);
			this.labelControl41.Name = "labelControl41";
			this.labelControl41.Size = new System.Drawing.Size(61, 13);
			this.labelControl41.TabIndex = 0;
			this.labelControl41.Text = "Должность:";
			// 
			// labelControl36
			// 
			this.labelControl36.Location = new System.Drawing.Point(262, 44);
			this.labelControl36.Name = "labelControl36";
			this.labelControl36.Size = new System.Drawing.Size(35, 13);
			this.labelControl36.TabIndex = 0;
			this.labelControl36.Text = "Город:";
			// 
			// _vcWorkPhoneEdit
			// 
			this._vcWorkPhoneEdit.Location = new System.Drawing.Point(93, 85);
			this._vcWorkPhoneEdit.Name = "_vcWorkPhoneEdit";
			this._vcWorkPhoneEdit.Size = new System.Drawing.Size(146, 20);
			this._vcWorkPhoneEdit.TabIndex = 1;
			// 
			// _vcOrganisationEdit
			// 
			this._vcOrganisationEdit.Location = new System.Drawing.Point(346, 135);
			this._vcOrganisationEdit.Name = "_vcOrganisationEdit";
			this._vcOrganisationEdit.Size = new System.Drawing.Size(146, 20);
			this._vcOrganisationEdit.TabIndex = 1;
			// 
			// _vcStateEdit
			// 
			this._vcStateEdit.Location = new System.Drawing.Point(93, 182);
			this._vcStateEdit.Name = "_vcStateEdit";
			this._vcStateEdit.Size = new System.Drawing.Size(146, 20);
			this._vcStateEdit.TabIndex = 1;
			// 
			// labelControl29
			// 
			this.labelControl29.Location = new System.Drawing.Point(17, 89);
			this.labelControl29.Name = "labelControl29";
			this.labelControl29.Size = new System.Drawing.Size(59, 13);
			this.labelControl29.TabIndex = 0;
			this.labelControl29.Text = "Тел. рабоч:";
			// 
			// labelControl40
			// 
			this.labelControl40.Location = new System.Drawing.Point(262, 139);
			this.labelControl40.Name = "labelControl40";
			this.labelControl40.Size = new System.Drawing.Size(70, 13);
			this.labelControl40.TabIndex = 0;
			this.labelControl40.Text = "Организация:";
			// 
			// labelControl35
			// 
			this.labelControl35.Location = new System.Drawing.Point(17, 185);
			this.labelControl35.Name = "labelControl35";
			this.labelControl35.Size = new System.Drawing.Size(47, 13);
			this.labelControl35.TabIndex = 0;
			this.labelControl35.Text = "Область:";
			// 
			// _vcMobilePhoneEdit
			// 
			this._vcMobilePhoneEdit.Location = new System.Drawing.Point(93, 62);
			this._vcMobilePhoneEdit.Name = "_vcMobilePhoneEdit";
			this._vcMobilePhoneEdit.Size = new System.Drawing.Size(146, 20);
			this._vcMobilePhoneEdit.TabIndex = 1;
			// 
			// _vcEMailEdit
			// 
			this._vcEMailEdit.Location = new System.Drawing.Point(346, 89);
			this._vcEMailEdit.Name = "_vcEMailEdit";
			this._vcEMailEdit.Size = new System.Drawing.Size(146, 20);
			this._vcEMailEdit.TabIndex = 1;
			// 
			// _vcSiteEdit
			// 
			this._vcSiteEdit.Location = new System.Drawing.Point(346, 112);
			this._vcSiteEdit.Name = "_vcSiteEdit";
			this._vcSiteEdit.Size = new System.Drawing.Size(146, 20);
			this._vcSiteEdit.TabIndex = 1;
			// 
			// _vcIndexEdit
			// 
			this._vcIndexEdit.Location = new System.Drawing.Point(93, 133);
			this._vcIndexEdit.Name = "_vcIndexEdit";
			this._vcIndexEdit.Size = new System.Drawing.Size(146, 20);
			this._vcIndexEdit.TabIndex = 1;
			// 
			// _vcCountryEdit
			// 
			this._vcCountryEdit.Location = new System.Drawing.Point(93, 156);
			this._vcCountryEdit.Name = "_vcCountryEdit";
			this._vcCountryEdit.Size = new System.Drawing.Size(146, 20);
			this._vcCountryEdit.TabIndex = 1;
			// 
			// labelControl39
			// 
			this.labelControl39.Location = new System.Drawing.Point(262, 116);
			this.labelControl39.Name = "labelControl39";
			this.labelControl39.Size = new System.Drawing.Size(49, 13);
			this.labelControl39.TabIndex = 0;
			this.labelControl39.Text = "Веб-сайт:";
			// 
			// labelControl25
			// 
			this.labelControl25.Location = new System.Drawing.Point(17, 66);
			this.labelControl25.Name = "labelControl25";
			this.labelControl25.Size = new System.Drawing.Size(59, 13);
			this.labelControl25.TabIndex = 0;
			this.labelControl25.Text = "Тел. мобил:";
			// 
			// labelControl34
			// 
			this.labelControl34.Location = new System.Drawing.Point(17, 160);
			this.labelControl34.Name = "labelControl34";
			this.labelControl34.Size = new System.Drawing.Size(41, 13);
			this.labelControl34.TabIndex = 0;
			this.labelControl34.Text = "Страна:";
			// 
			// _vcNameEdit
			// 
			this._vcNameEdit.Location = new System.Drawing.Point(93, 39);
			this._vcNameEdit.Name = "_vcNameEdit";
			this._vcNameEdit.Size = new System.Drawing.Size(146, 20);
			this._vcNameEdit.TabIndex = 1;
			// 
			// labelControl38
			// 
			this.labelControl38.Location = new System.Drawing.Point(262, 93);
			this.labelControl38.Name = "labelControl38";
			this.labelControl38.Size = new System.Drawing.Size(32, 13);
			this.labelControl38.TabIndex = 0;
			this.labelControl38.Text = "E-Mail:";
			// 
			// labelControl28
			// 
			this.labelControl28.Location = new System.Drawing.Point(17, 43);
			this.labelControl28.Name = "labelControl28";
			this.labelControl28.Size = new System.Drawing.Size(23, 13);
			this.labelControl28.TabIndex = 0;
			this.labelControl28.Text = "Имя:";
			// 
			// labelControl33
			// 
			this.labelControl33.Location = new System.Drawing.Point(17, 137);
			this.labelControl33.Name = "labelControl33";
			this.labelControl33.Size = new System.Drawing.Size(41, 13);
			this.labelControl33.TabIndex = 0;
			this.labelControl33.Text = "Индекс:";
			// 
			// dxValidationProvider1
			// 
			this.dxValidationProvider1.ValidateHiddenControls = false;
			this.dxValidationProvider1.ValidationMode = DevExpress.XtraEditors.DXErrorProvider.ValidationMode.Auto;
			// 
			// SMSTemplateForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(528, 298);
			this.Controls.Add(this.standaloneBarDockControl4);
			this.Controls.Add(this.simpleButton2);
			this.Controls.Add(this.simpleButton1);
			this.Controls.Add(this._smsStylePanel);
			this.Controls.Add(this._vCardPanel);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(544, 336);
			this.Name = "SMSTemplateForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "СМС-шаблон";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._smsStylePanel)).EndInit();
			this._smsStylePanel.ResumeLayout(false);
			this._smsStylePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._wapLinkEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._wapMessageEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._nameEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._smsMessageEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vCardPanel)).EndInit();
			this._vCardPanel.ResumeLayout(false);
			this._vCardPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._vcTemplateNameEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcDescriptionEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcStreetEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcFaxEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcPositionEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcCityEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcWorkPhoneEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcOrganisationEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcStateEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcMobilePhoneEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcEMailEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcSiteEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcIndexEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcCountryEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._vcNameEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
