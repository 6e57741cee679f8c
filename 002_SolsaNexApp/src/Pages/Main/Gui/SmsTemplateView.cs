using SolsaNex.Dal;

namespace SolsaNex.App.Pages.Main.Gui
{
    /// <summary>
    /// A row of the templates list: the template it shows, matched by its Id.
    /// </summary>
    public class SmsTemplateView
    {
        public SmsTemplateView(SmsTemplate template)
        {
            Template = template;
        }

        public SmsTemplate Template { get; set; }

        public int Id
        {
            get { return Template.Id; }
        }

        public override string ToString()
        {
            return Template.Name;
        }
    }
}
