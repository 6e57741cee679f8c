using System.Drawing;
using System.Windows.Forms;
using SolsaNex.App.Commands.Main;
using SolsaNex.App.Pages.Main.Gui;
using SolsaNex.App.Services.Main;
using SolsaNex.Core.Services.Commands;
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
            var commands = provider.Get<ICommandService>();
            // The templates above, the scheduler below, each taking half the height.
            var menu = new TableLayoutPanel { ColumnCount = 1, RowCount = 2 };
            menu.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            menu.RowStyles.Add(new RowStyle(SizeType.Percent, 50));

            var templatesView = new SmsTemplatesUserControl();
            var templates = new CommandContainer("SmsTemplates", provider);
            templates.Register(new AddSmsTemplateCommand());
            templates.Register(new EditSmsTemplateCommand());
            templates.Register(new DeleteSmsTemplateCommand());
            templates.Register(new SendSmsTemplateCommand());
            commands.RegisterContainer(templates);
            AddSection(menu, "Шаблоны", templates, templatesView);
            provider.Register<ISmsTemplatesService>(new SmsTemplatesService(templatesView, provider));

            // The scheduler's commands are no ICommand of their own: the toolbar runs them in place.
            var schedulerView = new SchedulerUserControl();
            var scheduler = new CommandContainer("Scheduler", provider);
            var edit = new EditScheduledTaskCommand();
            scheduler.Register(new InplaceCommand(edit.Name, edit.Text, edit.Icon, () => edit.Execute(provider)));
            var delete = new DeleteScheduledTaskCommand();
            scheduler.Register(new InplaceCommand(delete.Name, delete.Text, delete.Icon, () => delete.Execute(provider)));
            commands.RegisterContainer(scheduler);
            AddSection(menu, "Запланированные рассылки", scheduler, schedulerView);
            provider.Register<ISchedulerService>(new SchedulerService(schedulerView, provider));

            var content = new Panel();

            // The other views of the page (the new mailing) register into this panel after it.
            var pages = provider.Register<IMainPageService>(new MainPageService(content));
            pages.RegisterPage(Dashboard, new StatisticsUserControl(provider));

            provider.Get<IPageService>().RegisterPage(new PageInfo { Name = Name, Text = "Главная", Menu = menu, Content = content });
        }

        public static void Initialize(IServiceProvider provider)
        {
            provider.Get<SmsTemplatesService>().Initialize();
            provider.Get<SchedulerService>().Initialize();
            provider.Get<IPageService>().ActivatePage(Name);
            provider.Get<IMainPageService>().ActivatePage(Dashboard);
        }

        /// <summary>
        /// A part of the menu: its caption, its toolbar and its list below them.
        /// </summary>
        private static void AddSection(TableLayoutPanel menu, string caption, CommandContainer toolbar, Control view)
        {
            var panel = new Panel { Dock = DockStyle.Fill, Margin = Padding.Empty };
            menu.Controls.Add(panel);
            toolbar.LayoutStyle = ToolStripLayoutStyle.Flow;
            view.Dock = DockStyle.Fill;
            panel.Controls.Add(view);
            panel.Controls.Add(toolbar);
            panel.Controls.Add(new Label { Text = caption, Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Control.DefaultFont, FontStyle.Bold) });
        }
    }
}
