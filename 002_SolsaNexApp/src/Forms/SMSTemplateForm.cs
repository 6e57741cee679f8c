/*
 * Edits one SMS template of one of four kinds: plain, flash, WAP push or vCard. The chosen kind is
 * kept only as the caption of the sending-parameters menu. The Type setter copies a menu item's
 * caption and glyph onto that menu and toggles panels and editors, and the Type getter reads the
 * kind back by comparing captions. Template dispatches on Type to one of four properties, each
 * building a fresh object from the editors or filling the editors from one. Setting Template
 * leaves Type unchanged, so Type must match for Template's getter to read the right editors.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SolsaNex.Core;
using SolsaNex.Dal;

using DevExpress.XtraEditors;
using SolsaNex.App.Services.Main;

namespace SolsaNex.App.Forms
{
    public partial class SMSTemplateForm : XtraForm
    {
        public SMSTemplateForm()
        {
            InitializeComponent();

            // The three phone editors share one mask: an optional leading plus, then digits,
            // hyphens, parentheses and spaces, so "+7 (495) 123-45-67" is accepted and letters are
            // refused.
            foreach (var edit in new[] { _vcMobilePhoneEdit, _vcFaxEdit, _vcWorkPhoneEdit })
            {
                edit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                edit.Properties.Mask.EditMask = "\\+?[0-9\\-\\(\\) ]+";
            }

            _vcEMailEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            _vcEMailEdit.Properties.Mask.EditMask = "[0-9a-zA-Zа-яА-Я_\\-\\.]+@[0-9a-zA-Zа-яА-Я_\\-]+\\.[0-9a-zA-Zа-яА-Я_\\-\\.]+";
        }


        /// <summary>
        /// The kind has no field of its own; it is derived from the menu caption that the setter
        /// writes. The designer starts that caption at "SMS", so a new form reports SmsType.Sms.
        /// </summary>
        public SmsType Type 
        {
            get
            {
                // The captions compared are "SMS", "Flash SMS" and the WAP item's caption. Any
                // caption matching none of these three falls through to VCard.
                if (_cmdSendingParamsMenu.Caption == _cmdTypeSmsButton.Caption)
                    return SmsType.Sms;
                if (_cmdSendingParamsMenu.Caption == _cmdTypeFlashSmsButton.Caption)
                    return SmsType.FlashSms;
                if (_cmdSendingParamsMenu.Caption == _cmdTypeWapButton.Caption)
                    return SmsType.WapSms;
                return SmsType.VCard;
            }
            set
            {
                switch (value)
                {
                    case SmsType.Sms:
                        _cmdSendingParamsMenu.Glyph = _cmdTypeSmsButton.Glyph;
                        _cmdSendingParamsMenu.Caption = _cmdTypeSmsButton.Caption;

                        // Plain and flash SMS share _smsMessageEdit inside _smsStylePanel, so the
                        // WAP link and WAP text editors in the same panel must be hidden.
                        _wapLabel.Visible = _wapLinkEdit.Visible = _wapMessageEdit.Visible = false;
                        _smsMessageEdit.Visible = true;

                        _smsStylePanel.Visible = true;
                        _vCardPanel.Visible = false;
                        
                        break;

                    case SmsType.FlashSms:
                        _cmdSendingParamsMenu.Glyph = _cmdTypeFlashSmsButton.Glyph;
                        _cmdSendingParamsMenu.Caption = _cmdTypeFlashSmsButton.Caption;

                        _wapLabel.Visible = _wapLinkEdit.Visible = _wapMessageEdit.Visible = false;
                        _smsMessageEdit.Visible = true;

                        _smsStylePanel.Visible = true;
                        _vCardPanel.Visible = false;

                        break;

                    case SmsType.WapSms:
                        _cmdSendingParamsMenu.Glyph = _cmdTypeWapButton.Glyph;
                        _cmdSendingParamsMenu.Caption = _cmdTypeWapButton.Caption;

                        // The WAP editors sit in the same panel as the plain message editor and
                        // overlap it, so the plain editor is hidden rather than the panel.
                        _wapLabel.Visible = _wapLinkEdit.Visible = _wapMessageEdit.Visible = true;
                        _smsMessageEdit.Visible = false;

                        _smsStylePanel.Visible = true;
                        _vCardPanel.Visible = false;

                        break;

                    // Only the panels are swapped here; editor visibility inside _smsStylePanel
                    // stays as the last SMS-style kind left it.
                    case SmsType.VCard:
                        _cmdSendingParamsMenu.Glyph = _cmdTypeVCardButton.Glyph;
                        _cmdSendingParamsMenu.Caption = _cmdTypeVCardButton.Caption;

                        _smsStylePanel.Visible = false;
                        _vCardPanel.Visible = true;

                        break;

                    // Reached only for a value outside the four defined kinds.
                    default:
                        throw new CoreException("Invalid sms type.");
                }
            }
        }

        public Sms Template
        {
            get
            {
                // Each read builds a new object from the current editor text, so edits to the
                // returned object do not reach the form.
                switch (Type)
                {
                    case SmsType.Sms: return PlainSms;
                    case SmsType.FlashSms: return FlashSms;
                    case SmsType.WapSms: return WapSms;
                    case SmsType.VCard: return VCardSms;
                    default: throw new CoreException("Invalid sms type");
                }
            }
            set
            {
                // Dispatch is by runtime type, and only the editors are filled. A null value
                // matches no branch and throws CoreException.
                if (value is PlainSms)
                    PlainSms = (PlainSms)value;
                else if (value is FlashSms)
                    FlashSms = (FlashSms)value;
                else if (value is WapSms)
                    WapSms = (WapSms)value;
                else if (value is VCard)
                    VCardSms = (VCard)value;
                else
                    throw new CoreException("Invalid sms type");
            }
        }

        public PlainSms PlainSms
        {
            get
            {
                // Sender is always empty here; the form has no editor for it.
                return new PlainSms
                {
                    Caption = _nameEdit.Text,
                    Sender = "",
                    Content = _smsMessageEdit.Text
                };
            }
            set
            {
                // PlainSms and FlashSms read and write the same two editors, so text survives
                // switching between those two kinds.
                _nameEdit.Text = value.Caption;
                _smsMessageEdit.Text = value.Content;
            }
        }

        public FlashSms FlashSms
        {
            get
            {
                return new FlashSms
                {
                    Caption = _nameEdit.Text,
                    Sender = "",
                    Content = _smsMessageEdit.Text
                };
            }
            set
            {
                _nameEdit.Text = value.Caption;
                _smsMessageEdit.Text = value.Content;
            }
        }

        public WapSms WapSms
        {
            get
            {
                // Shares the name editor with plain and flash SMS, but the text comes from the
                // separate WAP memo, not _smsMessageEdit.
                return new WapSms
                {
                    Caption = _nameEdit.Text,
                    Sender = "",
                    Content = _wapMessageEdit.Text,
                    Link = _wapLinkEdit.Text
                };
                
            }
            set
            {
                _nameEdit.Text = value.Caption;
                _wapMessageEdit.Text = value.Content;
                _wapLinkEdit.Text = value.Link;
            }
        }

        public VCard VCardSms
        {
            get
            {
                // The caption comes from the vCard panel's own name editor, not _nameEdit, so each
                // panel keeps a separate template name.
                return new VCard
                {
                    Address = _vcStreetEdit.Text,
                    Caption = _vcTemplateNameEdit.Text,
                    City = _vcCityEdit.Text,
                    Country = _vcCountryEdit.Text,
                    Description = _vcDescriptionEdit.Text,
                    EMail = _vcEMailEdit.Text,
                    Fax = _vcFaxEdit.Text,
                    Index = _vcIndexEdit.Text,
                    MobilePhone = _vcMobilePhoneEdit.Text,
                    Name = _vcNameEdit.Text,
                    Organization = _vcOrganisationEdit.Text,
                    Position = _vcPositionEdit.Text,
                    Sender = "",
                    Site = _vcSiteEdit.Text,
                    State = _vcStateEdit.Text,
                    WorkPhone = _vcWorkPhoneEdit.Text
                };
            }
            set
            {
                // Sender from the incoming object is not written anywhere; the getter always
                // returns it empty.
                _vcStreetEdit.Text = value.Address;
                _vcTemplateNameEdit.Text = value.Caption;
                _vcCityEdit.Text = value.City;
                _vcCountryEdit.Text = value.Country;
                _vcDescriptionEdit.Text = value.Description;
                _vcEMailEdit.Text = value.EMail;
                _vcFaxEdit.Text = value.Fax;
                _vcIndexEdit.Text = value.Index;
                _vcMobilePhoneEdit.Text = value.MobilePhone;
                _vcNameEdit.Text = value.Name;

                _vcOrganisationEdit.Text = value.Organization;
                _vcPositionEdit.Text = value.Position;              
                
                _vcSiteEdit.Text = value.Site;
                _vcStateEdit.Text = value.State;
                _vcWorkPhoneEdit.Text = value.WorkPhone;
            }
        }

        /// <summary>
        /// All four kind items share this handler, and the clicked item is picked by reference
        /// comparison.
        /// </summary>
        private void _cmdTypeSmsButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item == _cmdTypeSmsButton)
                Type = SmsType.Sms;
            if (e.Item == _cmdTypeFlashSmsButton)
                Type = SmsType.FlashSms;
            if (e.Item == _cmdTypeWapButton)
                Type = SmsType.WapSms;
            if (e.Item == _cmdTypeVCardButton)
                Type = SmsType.VCard;
        }

        private void OnMacro_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The tag set in the designer is the literal text inserted, for example "#phone#".
            string macro = (string)e.Item.Tag;

            if (Type == SmsType.WapSms)
            {
                // Focusing first makes the following text and selection changes apply to the
                // editor the user will see active.
                _wapMessageEdit.Focus();
                if (_wapMessageEdit.Text == "")
                {
                    // With an empty editor the macro becomes the whole text and the caret moves to
                    // its end: "#name#" leaves the caret at offset 6.
                    _wapMessageEdit.Text = macro;
                    _wapMessageEdit.Select(macro.Length, 0);
                }
                else
                    _wapMessageEdit.SelectedText = macro;
            }
            else
            {
                // Every kind other than WAP, including VCard, writes to the plain message editor.
                _smsMessageEdit.Focus();
                if (_smsMessageEdit.Text == "")
                {
                    _smsMessageEdit.Text = macro;
                    _smsMessageEdit.Select(macro.Length, 0);
                }
                else
                    _smsMessageEdit.SelectedText = macro;
            }
        }
        
        private void OnOk_Click(object sender, EventArgs e)
        {
            // Validation checks the not-blank rules on both name editors. Hidden controls are
            // skipped, so only the visible panel's name is required. On failure the dialog stays
            // open; Cancel closes through its own DialogResult.
            if (dxValidationProvider1.Validate())
                this.DialogResult = DialogResult.OK;
        }
    }
}
