/*
 * Copies the current SMS template into the new-mailing service and switches the main page to
 * "mailing".
 */
using System.Drawing;
using SolsaNex.App.Properties;
using SolsaNex.App.Services.Main;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Dal;

namespace SolsaNex.App.Commands.Main
{
    /// <summary>
    /// Puts the selected template into a new mailing and shows the new-mailing view.
    /// </summary>
    public class SendSmsTemplateCommand : ICommand
    {
        /// <summary>
        /// Name returns this constant, so the command is known by it.
        /// </summary>
        public const string Id = "SendSmsTemplate";

        public Image Icon
        {
            get { return Resource.mailing_list_status; }
        }

        public string Name
        {
            get { return Id; }
        }

        public string Text
        {
            get { return "Отправить"; }
        }

        public void Execute(SolsaNex.Core.IServiceProvider provider)
        {
            var templates = provider.Get<ISmsTemplatesService>();
            SmsTemplate template = templates.Current;
            // With no current template, the command does nothing.
            if (template != null)
            {
                // The mailing's text is set before the page is activated.
                provider.Get<ICreateProjectService>().Sms = templates.GetSms(template);
                provider.Get<IMainPageService>().ActivatePage("mailing");
            }
        }
    }
}
