/*
 * Registers the application's services, header commands, login tasks and pages with the provider,
 * and starts the login once the main form is shown. Load has to run before Initialize, because
 * Initialize gets the LoginService and the page services that Load registered. UnLoad disposes the
 * MEF container that Load created.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Runtime.CompilerServices;
using SolsaNex.App.Commands.Header;
using SolsaNex.App.Pages.Databases;
using SolsaNex.App.Pages.Main;
using SolsaNex.App.Pages.Statistics;
using SolsaNex.App.Services.Async;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Login;
using SolsaNex.App.Services.Server;
using SolsaNex.App.Services.Update;
using SolsaNex.Core;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

[assembly: Module(Type = typeof(SolsaNex.App.AppModule))]
[assembly: InternalsVisibleTo("SolsaNex.Tests")]

namespace SolsaNex.App
{
    /// <summary>
    /// The module: its services, the header's commands, the login tasks and the pages.
    /// </summary>
    public class AppModule : IModule
    {
        private CompositionContainer Container { get; set; }

        public void Load(IServiceProvider provider)
        {
            provider.Register(new DalService());
            provider.Register(new ApiService());
            provider.Register(new AsyncWaitService(provider));

            // ApplicationSettingsService and RegionUpdateService are MEF parts importing the provider.
            Container = new CompositionContainer(new AssemblyCatalog(typeof(AppModule).Assembly));
            // Exported under the contract name "ServicesProvider", so parts importing that name
            // receive this provider. It has to be added before GetExportedValues creates the
            // parts.
            Container.ComposeExportedValue("ServicesProvider", provider);
            foreach (var service in Container.GetExportedValues<IService>())
                provider.Register(service);

            var commands = provider.Get<ICommandService>();
            commands.RegisterCommand(new SettingsCommand());
            commands.RegisterCommand(new RefreshBalanceCommand());
            commands.RegisterCommand(new HelpCommand());

            // Register returns the service it was given, so this same LoginService collects the
            // login tasks below.
            var login = provider.Register(new LoginService(provider));
            login.Register(new UpdateLoginTask(provider));
            login.Register(new UpdateBalanceTask(provider));
            login.Register(new UpdateOriginatorsTask(provider));
            login.Register(new UpdateServerStatisticsTask(provider));

            MainPage.Load(provider);
            MailingPage.Load(provider);
            DatabasesPage.Load(provider);
            StatisticsPage.Load(provider);
        }

        public void Initialize(IServiceProvider provider)
        {
            MainPage.Initialize(provider);
            MailingPage.Initialize(provider);
            DatabasesPage.Initialize(provider);
            StatisticsPage.Initialize(provider);
            // The login starts from the main form's Shown event rather than here, so it runs only
            // after the form is on screen.
            provider.Get<IGuiService>().MainForm.Shown += (s, e) => provider.Get<LoginService>().Login();
        }

        public void UnLoad(IServiceProvider provider)
        {
            // Disposing the container also disposes the disposable parts it created.
            Container.Dispose();
        }
    }
}
