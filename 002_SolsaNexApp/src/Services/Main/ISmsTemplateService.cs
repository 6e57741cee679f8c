/*
 * Keeps the SMS template list shown in a SmsTemplatesUserControl in step with the database, and
 * converts between stored templates and sendable Sms objects. Edit and delete requests from the
 * view become commands run against the service provider, and the view's selection changes are
 * re-raised as CurrentChanged. Add, Remove and Change each write through a short-lived DAL object
 * from IDalService, then update the view's list, refresh it and raise the matching event, in that
 * order. Initialize ties the SendSmsTemplate command to the selection and does the first load.
 * vCard fields travel in a template's Params as comma-separated name=Base64 pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SolsaNex.Dal;
using SolsaNex.Core;
using SolsaNex.Api;
using SolsaNex.App.Pages.Main.Gui;
using SolsaNex.App.Commands.Main;
using SolsaNex.App.Services.Data;
using SolsaNex.Core.Services.Commands;

namespace SolsaNex.App.Services.Main
{
    #region ServiceImpl

    /// <summary>
    /// Holds no template list of its own: the view's SmsList and CurrentSms are the only in-memory
    /// state, and the DAL holds the stored copies.
    /// </summary>
    class SmsTemplatesService : ISmsTemplatesService
    {
        public SmsTemplatesService(SmsTemplatesUserControl view, SolsaNex.Core.IServiceProvider provider)
        {
            this.Provider = provider;

            this.View = view;
            view.EditTemplate += view_EditTemplate;
            view.DeleteTemplate += view_DeleteTemplate;
            view.CurrentChanged += view_CurrentChanged;
        }

        /// <summary>
        /// Forwards the selected template, or null, unchanged to subscribers of CurrentChanged,
        /// including the handler Initialize adds.
        /// </summary>
        void view_CurrentChanged(SmsTemplate template)
        {
            if (CurrentChanged != null)
                CurrentChanged(template);
        }

        #region View Events

        /// <summary>
        /// The template argument is not passed on; the command receives only the service provider,
        /// as with edit below.
        /// </summary>
        void view_DeleteTemplate(SmsTemplate template)
        {
            new DeleteSmsTemplateCommand().Execute(this.Provider);
        }

        void view_EditTemplate(SmsTemplate template)
        {
            new EditSmsTemplateCommand().Execute(this.Provider);
        }

        #endregion

        #region IService Members

        public SolsaNex.Core.IServiceProvider Provider { get; set; }

        public SmsTemplatesUserControl View { get; set; }

        public string Name
        {
            get { return "SmsTemplates"; }
        }

        #endregion

        #region ISmsTemplatesService Members

        public event SmsTemplateEventHandler TemplatesReloaded;

        public event SmsTemplateEventHandler TemplateAdded;
        public event SmsTemplateEventHandler TemplateRemoved;
        public event SmsTemplateEventHandler TemplateChanged;
        public event SmsTemplateEventHandler CurrentChanged;

        /// <summary>
        /// Reads through to the view's selection and returns null when nothing is selected; the
        /// setter wraps the value in a new SmsTemplateView and hands it to the view.
        /// </summary>
        public SmsTemplate Current
        {
            get { return this.View.CurrentSms == null ? null : this.View.CurrentSms.Template; }
            set { this.View.CurrentSms = new SmsTemplateView(value); }
        }

        public void Initialize()
        {
            // The handler is attached before the first load, so any selection change raised from
            // here on toggles SendSmsTemplate: null disables it, any template enables it.
            this.CurrentChanged += template =>
            {
                if (template == null)
                    this.Provider.Get<ICommandService>().DisableCommand("SendSmsTemplate");
                else
                    this.Provider.Get<ICommandService>().EnableCommand("SendSmsTemplate");
            };

            // The command starts disabled; only a non-null CurrentChanged enables it.
            this.Provider.Get<ICommandService>().DisableCommand("SendSmsTemplate");
            this.Reload();
        }

        public void Refresh()
        {
            this.View.Reload();
        }

        public void Add(SmsTemplate template)
        {
            // The template is stored first, so if the DAL call throws, neither the view nor
            // TemplateAdded sees it.
            using (var dal = this.Provider.Get<IDalService>().Create())
                dal.Create(template);

            this.View.SmsList.Add(new SmsTemplateView(template));
            this.Refresh();

            // TemplateAdded fires last, once the database and the view's list both hold the
            // template.
            if (TemplateAdded != null)
                TemplateAdded(template);
        }

        public void Remove(SmsTemplate template)
        {
            // Templates are matched by Id, not by reference; if no listed template has that Id,
            // nothing is deleted and no event fires.
            if (this.View.SmsList.Find(t => t.Id == template.Id) != null)
            {
                using (var dal = this.Provider.Get<IDalService>().Create())
                    dal.Delete(template);

                this.View.SmsList.RemoveAll(t => t.Id == template.Id);
                this.Refresh();
                if (TemplateRemoved != null)
                    TemplateRemoved(template);
            }
        }

        public void Change(SmsTemplate template)
        {
            // Same Id match as Remove: a template not in the list is neither updated in the
            // database nor reported.
            var item = this.View.SmsList.Find(t => t.Id == template.Id);
            if (item != null)
            {
                using (var dal = this.Provider.Get<IDalService>().Create())
                    dal.Update(template);

                // The list entry's Template is replaced by the passed object itself rather than
                // having fields copied onto it.
                item.Template = template;
                
                this.Refresh();
                if (TemplateChanged != null)
                    TemplateChanged(template);
            }
        }

        public void Reload()
        {
            // The view receives the whole set from LoadTemplates in one DAL session;
            // TemplatesReloaded then carries null because no single template applies.
            using (var dal = this.Provider.Get<IDalService>().Create())
                this.View.Use(dal.LoadTemplates());

            if (TemplatesReloaded != null)
                TemplatesReloaded(null);
        }

        #endregion

        #region SMS-object converters

        /// <summary>
        /// Builds the Sms subclass matching the template's int Type, copying Name into Caption and
        /// leaving Sender empty. For WapSms, Params holds the link; for VCard, Params holds the
        /// packed field list and Content is not read. Any Type outside the four handled values
        /// throws CoreException.
        /// </summary>
        public Sms GetSms(SmsTemplate template)
        {
            switch ((SmsType)template.Type)
            {
                case SmsType.Sms:
                    return new PlainSms
                    {
                        Sender = "",
                        Caption = template.Name,
                        Content = template.Content
                    };

                case SmsType.FlashSms:
                    return new FlashSms
                    {
                        Sender = "",
                        Caption = template.Name,
                        Content = template.Content
                    };

                case SmsType.WapSms:
                    return new WapSms
                    {
                        Sender = "",
                        Caption = template.Name,
                        Content = template.Content,
                        Link = template.Params
                    };

                case SmsType.VCard:
                    VCard vcard = this.GetVCard(template.Params);
                    vcard.Sender = "";
                    vcard.Caption = template.Name;
                    return vcard;

                default:
                    throw new CoreException("Invalid sms type");
            }
        }

        /// <summary>
        /// Inverse of GetSms: the runtime type of sms picks Type, then the kind-specific fields are
        /// copied. A VCard gets empty Content and its fields packed into Params by GetContent,
        /// which GetVCard can later unpack.
        /// </summary>
        public SmsTemplate GetTemplate(Sms sms)
        {
            SmsTemplate template = new SmsTemplate
            {
                Name = sms.Caption,
                Type = GetSmsType(sms)
            };

            switch ((SmsType)template.Type)
            {
                case SmsType.Sms:
                    template.Content = ((PlainSms)sms).Content;
                    break;

                case SmsType.FlashSms:
                    template.Content = ((FlashSms)sms).Content;
                    break;

                case SmsType.WapSms:
                    template.Content = ((WapSms)sms).Content;
                    template.Params = ((WapSms)sms).Link;
                    break;

                case SmsType.VCard:
                    template.Content = "";
                    template.Params = GetContent((VCard)sms);
                    break;

                default:
                    throw new CoreException("Invalid sms type");
            }

            return template;
        }

        /// <summary>
        /// Checks run in this order and the first match wins; an Sms of none of the four types
        /// throws CoreException.
        /// </summary>
        private int GetSmsType(Sms sms)
        {
            if (sms is PlainSms)
                return ((int)SmsType.Sms);

            if (sms is FlashSms)
                return ((int)SmsType.FlashSms);

            if (sms is WapSms)
                return ((int)SmsType.WapSms);

            if (sms is VCard)
                return ((int)SmsType.VCard);

            throw new CoreException("Invalid sms type");
        }

        /// <summary>
        /// Packs all fourteen vCard fields as Name=Base64 pairs joined with commas. Base64 output
        /// never contains a comma, so GetVCard can split on commas without ambiguity. An empty
        /// field becomes, for example, Fax= with nothing after the sign; a null field makes
        /// Encoding.UTF8.GetBytes throw ArgumentNullException.
        /// </summary>
        private string GetContent(VCard sms)
        {
            var list = new List<string>();

            list.Add(this.Encode("Address", sms.Address));
            list.Add(this.Encode("City", sms.City));
            list.Add(this.Encode("Country", sms.Country));
            list.Add(this.Encode("Description", sms.Description));
            list.Add(this.Encode("EMail", sms.EMail));
            list.Add(this.Encode("Fax", sms.Fax));
            list.Add(this.Encode("Index", sms.Index));
            list.Add(this.Encode("MobilePhone", sms.MobilePhone));
            list.Add(this.Encode("Name", sms.Name));
            list.Add(this.Encode("Organization", sms.Organization));
            list.Add(this.Encode("Position", sms.Position));
            list.Add(this.Encode("Site", sms.Site));
            list.Add(this.Encode("State", sms.State));
            list.Add(this.Encode("WorkPhone", sms.WorkPhone));

            return string.Join(",", list.ToArray());
        }

        /// <summary>
        /// Decodes each comma-separated pair; names outside the fourteen known ones are ignored,
        /// and fields absent from data keep their defaults. Every segment must contain '=' followed
        /// by valid Base64, or Decode throws.
        /// </summary>
        private VCard GetVCard(string data)
        {
            var vcard = new VCard();

            foreach (var d in data.Split(','))
            {
                var keyvalue = this.Decode(d);

                switch (keyvalue.Key)
                {
                    case "Address":
                        vcard.Address = keyvalue.Value;
                        break;
                    case "City":
                        vcard.City = keyvalue.Value;
                        break;
                    case "Country":
                        vcard.Country = keyvalue.Value;
                        break;
                    case "Description":
                        vcard.Description = keyvalue.Value;
                        break;
                    case "EMail":
                        vcard.EMail = keyvalue.Value;
                        break;
                    case "Fax":
                        vcard.Fax = keyvalue.Value;
                        break;
                    case "Index":
                        vcard.Index = keyvalue.Value;
                        break;
                    case "MobilePhone":
                        vcard.MobilePhone = keyvalue.Value;
                        break;
                    case "Name":
                        vcard.Name = keyvalue.Value;
                        break;
                    case "Organization":
                        vcard.Organization = keyvalue.Value;
                        break;
                    case "Position":
                        vcard.Position = keyvalue.Value;
                        break;
                    case "Site":
                        vcard.Site = keyvalue.Value;
                        break;
                    case "State":
                        vcard.State = keyvalue.Value;
                        break;
                    case "WorkPhone":
                        vcard.WorkPhone = keyvalue.Value;
                        break;
                }
            }

            return vcard;
        }

        /// <summary>
        /// Base64 over the UTF-8 bytes keeps commas and equals signs inside a value from breaking
        /// the packed format. Example: name City and value Ab give bytes 0x41 0x62, Base64 QWI=,
        /// result City=QWI=.
        /// </summary>
        private string Encode(string name, string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);
            string encodedValue = Convert.ToBase64String(data);

            return name + "=" + encodedValue;
        }

        private KeyValuePair<string, string> Decode(string value)
        {
            // Splits at the first '=' only, because Base64 padding can end in '=' signs: City=QWI=
            // gives City and QWI=, which decodes back to Ab. With no '=' at all, data has one
            // element and data[1] throws IndexOutOfRangeException.
            string[] data = value.Split(new[] { '=' }, 2);

            byte[] decodedData = Convert.FromBase64String(data[1]);
            string name = Encoding.UTF8.GetString(decodedData);

            return new KeyValuePair<string, string>(data[0], name);
        }

        #endregion

        #endregion
    }
}
