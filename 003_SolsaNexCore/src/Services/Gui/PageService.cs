/*
 * Builds the main window's header and page layout. The constructor docks a Sciter header 120 high
 * at the top and fills the rest with a split container whose left panel keeps a fixed width.
 * RegisterPage adds a tab through the header script and places the page's menu and content in the
 * left and right panels. A tab click or an ActivatePage call marks that tab active and shows only
 * that page's controls. Header buttons, bound once the form is shown, run commands from the
 * command service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using HelpMaker.Gui.Sciter;
using HelpMaker.Gui.Sciter.Controls;
using HelpMaker.Gui.Sciter.Dom;
using DevExpress.XtraEditors;
using System.Diagnostics;
using SolsaNex.Core.Services.Commands;

namespace SolsaNex.Core.Services.Gui {
    class PageService : IPageService {
        const int DefaultSpliterPosition = 230;

        private Form Form { get; set; }
        private SplitContainerControl Spliter { get; set; }
        private SciterControl Sciter { get; set; }
        private List<PageInfo> Pages { get; set; }
        private IServiceProvider Provider { get; set; }

        public PageService(Form form, IServiceProvider provider) {
            this.Form = form;
            this.Provider = provider;
            this.Pages = new List<PageInfo>();
            this.Spliter = new SplitContainerControl();
            this.Sciter = new SciterControl();
            this.Spliter.SplitterPosition = DefaultSpliterPosition;
            this.Form.Controls.Add(this.Sciter);
            this.Form.Controls.Add(this.Spliter);
            this.Sciter.Height = 120;
            this.Sciter.Dock = DockStyle.Top;
            this.Spliter.Dock = DockStyle.Fill;
            this.Spliter.FixedPanel = SplitFixedPanel.Panel1;
            this.Spliter.SplitterPosition = DefaultSpliterPosition;
            // Bringing the splitter to the front of the z-order makes WinForms dock it last, so
            // its Fill takes only the space left below the header docked at the top.
            this.Spliter.BringToFront();
            this.Sciter.LoadHtmlResource("res://SolsaNex.Core/Htmls/header.html");
            this.Form.Shown += this.Form_Shown;
        }

        public string Name {
            get { return "PageService"; }
        }

        public void RegisterPage(PageInfo info) {
            this.Pages.Add(info);
            using(ElementScope.Create()) {
                // The returned id becomes the tab button's selector. OnTabClicked strips the first
                // four characters of the id, and ActivatePage compares ids against "tab-" plus the
                // name, so the script must return ids of the form tab-<Name>.
                object id = this.Sciter.Call("addPage", info.Name, info.Text, info.Icon);
                var btn = new ButtonControl { Selector = "#" + id };
                btn.Click += this.OnTabClicked;
                this.Sciter.SciterControls.Add(btn);
                this.Spliter.Panel1.Controls.Add(info.Menu);
                this.Spliter.Panel2.Controls.Add(info.Content);
            }
        }

        public void ActivatePage(string name) {
            using (ElementScope.Create()) {
                foreach(var item in this.Sciter.RootElement.Select(".tab")) {
                    // The class attribute is replaced, not edited. For the name orders, the tab
                    // with id tab-orders becomes "tab active" and every other tab becomes plain
                    // "tab", losing any other classes.
                    item.Attributes["class"] = (item.Attributes["id"] == "tab-" + name) ? "tab active" : "tab";
                }
                // If no page has this name, the tabs are still updated but the panels keep what
                // they showed. With duplicate names every match runs, and the last one stays
                // visible.
                foreach(var page in this.Pages) {
                    if (page.Name == name) {
                        this.HideChilds(this.Spliter.Panel1);
                        this.HideChilds(this.Spliter.Panel2);
                        this.ShowControl(page.Menu);
                        this.ShowControl(page.Content);
                    }
                }
            }
        }

        void HideChilds(Control ctrl) {
            foreach (Control item in ctrl.Controls) {
                item.Hide();
            }
        }

        void ShowControl(Control ctrl) {
            // Fill docking makes the shown control cover the whole panel, and bringing it to the
            // front keeps it above its hidden siblings.
            ctrl.Dock = DockStyle.Fill;
            ctrl.Show();
            ctrl.BringToFront();
        }

        SciterControl IPageService.Sciter {
            get { return this.Sciter; }
        }

        private void Form_Shown(object sender, EventArgs e) {
            using (ElementScope.Create()) {
                // The four header elements are found by fixed ids but share one handler, which
                // tells them apart by their visible text.
                var cmd_settings = new ButtonControl { Selector = "#cmd-settings" };
                cmd_settings.Click += this.OnCmdClicked;
                var cmd_help = new ButtonControl { Selector = "#cmd-help" };
                cmd_help.Click += this.OnCmdClicked;
                var cmd_buy = new ButtonControl { Selector = "#add-money" };
                cmd_buy.Click += this.OnCmdClicked;
                var cmd_refresh = new ButtonControl { Selector = "#refresh-money" };
                cmd_refresh.Click += this.OnCmdClicked;
                this.Sciter.SciterControls.Add(cmd_settings);
                this.Sciter.SciterControls.Add(cmd_help);
                this.Sciter.SciterControls.Add(cmd_buy);
                this.Sciter.SciterControls.Add(cmd_refresh);
                // The splitter is sized to the form and the default position is applied again, so
                // the form first appears with a left panel 230 wide.
                this.Spliter.Size = this.Form.Size;
                this.Spliter.SplitterPosition = DefaultSpliterPosition;
            }
        }

        private void OnTabClicked(object sender, EventArgs e) {
            var Button = (ButtonControl)sender;
            string name = Button.Attributes["id"];
            // An id of tab-orders activates the page named orders; an id shorter than four
            // characters makes Remove throw.
            this.ActivatePage(name.Remove(0, "tab-".Length));
        }

        private void OnCmdClicked(object sender, EventArgs e) {
            var Button = sender as ButtonControl;
            if (Button != null && Button.Element != null) {
                // Dispatch uses the label text and has no default case, so a renamed label leaves
                // its button doing nothing. Three labels run commands that must be registered
                // under exactly these names, and the fourth opens a link through Process.Start.
                switch(Button.Element.Text) {
                    case "Помощь":
                        this.Provider.Get<ICommandService>().ExecuteCommand("HelpCommand");
                        break;
                    case "Настройки":
                        this.Provider.Get<ICommandService>().ExecuteCommand("SettingsCommand");
                        break;
                    case "Обновить":
                        this.Provider.Get<ICommandService>().ExecuteCommand("RefreshBalanceCommand");
                        break;
                    case "Пополнить":
                        Process.Start("http://account.example/ru/cabinet/pay.html");
                        break;
                }
            }
        }
    }

    public class PageInfo {
        public string Name {
            get;
            set;
        }

        public string Text {
            get;
            set;
        }

        public string Icon {
            get;
            set;
        }

        public Control Menu {
            get;
            set;
        }

        public Control Content {
            get;
            set;
        }
    }
}
