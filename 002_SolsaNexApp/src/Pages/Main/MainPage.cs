using System.Windows.Forms;
using SolsaNex.App.Pages.Main.Gui;
using SolsaNex.App.Services.Main;
using SolsaNex.Core.Services.Gui;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Main
{
    /// <summary>
    /// The page "main": templates and scheduler on the left, the dashboard and other views on the right.
    /// </summary>
    internal static class MainPage
    {
        public const string Name = "main";
        public const string Dashboard = "dashboard";

        public static void Load(IServiceProvider provider)
        {
            var menu = new Panel();
            var content = new Panel();

            // The other views of the page (the new mailing) register into this panel after it.
            var pages = provider.Register<IMainPageService>(new MainPageService(content));
            pages.RegisterPage(Dashboard, new StatisticsUserControl(provider));

            provider.Get<IPageService>().RegisterPage(new PageInfo { Name = Name, Text = "Главная", Menu = menu, Content = content });
        }

        public static void Initialize(IServiceProvider provider)
        {
            provider.Get<IPageService>().ActivatePage(Name);
            provider.Get<IMainPageService>().ActivatePage(Dashboard);
        }
    }
}
