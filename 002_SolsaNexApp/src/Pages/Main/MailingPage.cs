/*
 * Builds the new-mailing view on the main page and wires up its commands and templates. Load
 * creates the view, registers a CreateProjectService around it, adds the view to the main page
 * service as page "mailing", and puts a toolbar with the new mailing, add receivers and send
 * commands into that page service's panel. Initialize needs the CreateProjectService that Load
 * registers: it sets the service up, fills its templates, and fills them again whenever the
 * templates service reports a reload, addition, removal or change.
 */
using SolsaNex.App.Commands.Main;
using SolsaNex.App.Pages.Main.Gui;
using SolsaNex.App.Services.Main;
using SolsaNex.Core.Services.Commands;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Main
{
    /// <summary>
    /// The new mailing: its view on the main page, its receivers, conditions and sending.
    /// </summary>
    internal static class MailingPage
    {
        public static void Load(IServiceProvider provider)
        {
            var view = new MainUserControl(provider);
            provider.Register(new CreateProjectService(view, provider));
            var pages = provider.Get<MainPageService>();
            pages.RegisterPage("mailing", view);

            // The page is activated before the caption is generated, so each click shows the
            // mailing view with a fresh default caption.
            var newMailing = new InplaceCommand("NewMailing", "Новая рассылка", Properties.Resource.add, () =>
            {
                pages.ActivatePage("mailing");
                provider.Get<ICreateProjectService>().GenerateDefaultCaption();
            });
            var toolbar = new CommandContainer("Mailing", provider);
            toolbar.Register(newMailing);
            toolbar.Register(new AddReceiversCommand());
            toolbar.Register(new InplaceCommand("CreateProject", "Отправить", Properties.Resource.Project, () => provider.Get<ICreateProjectService>().CreateProject()));
            var commands = provider.Get<ICommandService>();
            commands.RegisterContainer(toolbar);

            // Above every view of the main page, the new mailing's own commands only with its view.
            pages.Panel.Controls.Add(toolbar);
            // In WinForms docking, the control at the back of the z-order is laid out first, so
            // the toolbar keeps its edge of the panel before the page views take the rest.
            toolbar.SendToBack();
            pages.PageActivated += name =>
            {
                // NewMailing is not in this list, so it stays visible on every page; activating
                // "dashboard", for example, hides only AddReceivers and CreateProject.
                foreach (var command in new[] { "AddReceivers", "CreateProject" })
                {
                    if (name == "mailing")
                        commands.ShowCommand(command);
                    else
                        commands.HideCommand(command);
                }
            };
        }

        public static void Initialize(IServiceProvider provider)
        {
            var service = provider.Get<CreateProjectService>();
            service.Initialize();
            service.ReloadTemplates();

            var templates = provider.Get<ISmsTemplatesService>();
            // Each of the four handlers ignores the template it is given and reloads the whole
            // template list.
            templates.TemplatesReloaded += t => service.ReloadTemplates();
            templates.TemplateAdded += t => service.ReloadTemplates();
            templates.TemplateRemoved += t => service.ReloadTemplates();
            templates.TemplateChanged += t => service.ReloadTemplates();
        }
    }
}
