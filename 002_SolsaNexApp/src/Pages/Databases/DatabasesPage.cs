/*
 * Builds the databases page: a toolbar container, its menu and content controls, the two panel
 * services and the toolbar's commands, and then registers the page as "databases". Initialize then
 * initializes the content panel, the database panel and the region update service in that order,
 * so Load has to run first.
 */
using SolsaNex.App.Commands.Databases;
using SolsaNex.App.Pages.Databases.Gui;
using SolsaNex.App.Services.Databases;
using SolsaNex.App.Services.Update;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Databases
{
    /// <summary>
    /// The page "databases": server and local databases, the stop list and their contacts.
    /// </summary>
    internal static class DatabasesPage
    {
        public static void Load(IServiceProvider provider)
        {
            var toolbar = new CommandContainer("Databases", provider);
            provider.Get<ICommandService>().RegisterContainer(toolbar);

            var menu = new MenuUserControl();
            var view = new MainUserControl(toolbar);
            provider.Register(new DatabasePanelService(menu, provider));
            // The content service is kept so the last two toolbar commands can call its row
            // methods.
            var content = provider.Register(new DatabaseContentPanelService(view, provider));

            toolbar.Register(new AddDbCommand());
            toolbar.Register(new EditDbCommand());
            toolbar.Register(new DeleteDbCommand());
            // Passed as method groups bound to this content service instance.
            toolbar.Register(new InplaceCommand("AddRow", "Добавить запись", Properties.Resource.add, content.AddNewRow));
            toolbar.Register(new InplaceCommand("DeleteRows", "Удалить записи", Properties.Resource.mailing_list_delete, content.DeleteSelectedRows));

            provider.Get<IPageService>().RegisterPage(new PageInfo { Name = "databases", Text = "Базы", Menu = menu, Content = view });
        }

        public static void Initialize(IServiceProvider provider)
        {
            provider.Get<DatabaseContentPanelService>().Initialize();
            provider.Get<DatabasePanelService>().Initialize();
            provider.Get<IRegionUpdateService>().Initialize();
        }
    }
}
