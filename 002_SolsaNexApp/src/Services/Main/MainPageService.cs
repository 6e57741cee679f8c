/*
 * Keeps named pages inside one host panel and shows them on request. RegisterPage adds each
 * control to the panel once, filling it, and throws CoreException on a repeated name. ActivatePage
 * brings a registered page to the front, focuses it and raises PageActivated with its name, and it
 * throws for an unknown name. Both return the service so that calls can be chained.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using SolsaNex.App.Pages.Main.Gui;
using System.Windows.Forms;
using SolsaNex.Core.Services;

namespace SolsaNex.App.Services.Main
{
    using System.Runtime.CompilerServices;
    using Core;
    public class MainPageService : IMainPageService
    {
        public MainPageService(Control panel)
        {
            this.Panel = panel;
            Controls = new Dictionary<string, Control>();
        }

        public string Name { get { return "MainPage"; } }
        public event PageEventHandler PageActivated;
        internal Control Panel { get; private set; }
        private Dictionary<string, Control> Controls { get; set; }


        public IMainPageService RegisterPage(string name, Control control)
        {
            if (Controls.ContainsKey(name))
                throw new CoreException(string.Format("Page '{0}' already registered.", name));


            Controls[name] = control;

            Panel.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            control.Visible = true;

            return this;
        }

        public IMainPageService ActivatePage(string name)
        {
            if (!Controls.ContainsKey(name))
                throw new CoreException(string.Format("Page '{0}' can't be found.", name));

            var page = Controls[name];
            page.Dock = DockStyle.Fill;
            page.Visible = true;
            page.BringToFront();
            page.Focus();

            // Raised after the page is in front, and only when there is a subscriber.
            if (PageActivated != null)
                PageActivated(name);

            return this;
        }
    }
}
