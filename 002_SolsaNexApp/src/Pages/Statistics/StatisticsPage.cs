using SolsaNex.App.Commands.Main;
using SolsaNex.App.Commands.Statistics;
using SolsaNex.App.Pages.Statistics.Gui;
using SolsaNex.App.Services.Statistics;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Statistics
{
    /// <summary>
    /// The page "statistics": tasks and their items by date, status and delivery.
    /// </summary>
    internal static class StatisticsPage
    {
        public static void Load(IServiceProvider provider)
        {
            var menu = new MenuUserControl();
            var view = new MainUserControl();
            var statistics = provider.Register(new StatisticsService(menu, view, provider));

            var toolbar = new CommandContainer("Statistics", provider);
            toolbar.Register(new GetSmsStatusCommand());
            toolbar.Register(new DeleteStatisticsCommand());
            provider.Get<ICommandService>().RegisterContainer(toolbar);
            view.Controls.Add(toolbar);

            // The page service tells of no activation, so the statistics reload whenever the page
            // is shown: mailings sent since then appear.
            view.VisibleChanged += (s, e) =>
            {
                if (view.Visible)
                    statistics.Initialize();
            };

            provider.Get<IPageService>().RegisterPage(new PageInfo { Name = "statistics", Text = "Статистика", Menu = menu, Content = view });
        }

        public static void Initialize(IServiceProvider provider)
        {
            provider.Get<StatisticsService>().Initialize();
        }
    }
}
