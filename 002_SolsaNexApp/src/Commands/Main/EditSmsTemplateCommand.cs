/*
 * Edits the currently selected SMS template in a dialog. The stored template is converted into the
 * form's value with GetSms, and on OK the edited value is converted back with GetTemplate, given
 * the original Id and saved through Change. Cancelling, or having no template selected, leaves
 * everything unchanged.
 */
using System;
using System.Windows.Forms;
using SolsaNex.Core.Services.Commands;
using SolsaNex.App.Services.Main;
using SolsaNex.Dal;
using SolsaNex.App.Forms;
using SolsaNex.Core.Services.Gui;

using System.Drawing;
using SolsaNex.App.Properties;

namespace SolsaNex.App.Commands.Main
{
    public class EditSmsTemplateCommand : ICommand
    {
        public const string Id = "EditSmsTemplate";

        public Image Icon
        {
            get { return Resource.Project; }
        }

        public string Name
        {
            get { return Id; }
        }

        public string Text
        {
            get { return "Редактировать"; }
        }

        public void Execute(SolsaNex.Core.IServiceProvider provider)
        {
            var templates = provider.Get<ISmsTemplatesService>();
            SmsTemplate template = templates.Current;
            if (template != null)
            {
                using (var form = new SMSTemplateForm())
                {
                    // The stored Type number is cast to SmsType, so the form opens in the
                    // template's own message kind.
                    form.Type = (SmsType)template.Type;
                    form.Template = templates.GetSms(template);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        var t = templates.GetTemplate(form.Template);
                        // Copying the Id ties the converted template to the one being edited, so
                        // that Change applies to it.
                        t.Id = template.Id;
                        templates.Change(t);
                    }
                }
            }
        }

    }
}
