/*
 * Opens SMSTemplateForm and, only when the user confirms with OK, converts the form's Template
 * value into an SmsTemplate through ISmsTemplatesService and stores it with that same service;
 * cancelling changes nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using SolsaNex.App.Forms;
using SolsaNex.Core;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Dal;
using SolsaNex.App.Services.Main;

namespace SolsaNex.App.Commands.Main
{
    public class AddSmsTemplateCommand : ICommand
    {
        #region ICommand Members

        public Image Icon
        {
            get { return App.Properties.Resource.add; }
        }

        public string Name
        {
            get { return "AddSmsTemplate"; }
        }

        public string Text
        {
            get { return "Добавить"; }
        }

        public void Execute(Core.IServiceProvider provider)
        {
            using(SMSTemplateForm form = new SMSTemplateForm())
            {
                if(form.ShowDialog() == DialogResult.OK)
                {
                    ISmsTemplatesService serivce = provider.Get<ISmsTemplatesService>();
                    // The form's value is not stored directly: the service builds the SmsTemplate
                    // first, and Add receives that converted object.
                    SmsTemplate template = serivce.GetTemplate(form.Template);

                    serivce.Add(template);
                }
            }
        }

        #endregion
    }
}
