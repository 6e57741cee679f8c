/*
 * Writes a greeting that contains the login from application settings into the "#hello span"
 * element. Both the settings lookup and the DOM write happen inside the delegate passed to the GUI
 * service's Invoke, so the login shown is the value current when that delegate runs.
 */
using HelpMaker.Gui.Sciter.Dom;
using SolsaNex.App.Services.ApplicationSettings;
using SolsaNex.App.Services.Login;
using SolsaNex.Core;
using SolsaNex.Core.Services.Gui;

namespace SolsaNex.App
{
    public class UpdateLoginTask : ILoginTask
    {
        public UpdateLoginTask(IServiceProvider provider)
        {
            Provider = provider;
        }

        public IServiceProvider Provider { get; set; }

        public void Execute()
        {
            Provider.Get<IGuiService>().Invoke(() =>
                {
                    using(ElementScope.Create())
                    {
                        var rootElement = Provider.Get<IPageService>().Sciter.RootElement;
                        rootElement.Find("#hello span").Text = string.Format("Здравствуйте, {0}",
                           Provider.Get<IApplicationSettingsService>().Settings.Login);
                    }
                });
        }
    }
}
