/*
 * Builds a toolbar of command buttons, each click running its command with the shared service
 * provider. A group is itself a CommandContainer whose Commands are redirected to a drop-down
 * button's items, so commands registered on the group land in that drop-down. Show, hide, enable,
 * disable and execute find commands by name or type through Each, which walks this container's
 * items and then every group recursively.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolsaNex.Core.Services.Commands {
    /// <summary>
    /// Toolbar showing each registered command as a button; a group is a drop-down of its own
    /// commands, or of a given control
    /// </summary>
    public class CommandContainer : ToolStrip, ICommandContainer {
        public CommandContainer(string name, IServiceProvider provider) {
            this.Name = name;
            this.Provider = provider;
            this.Groups = new List<CommandContainer>();
            // Commands starts as this strip's own items; a group swaps it for a drop-down's items,
            // which is why registration goes through Commands rather than Items.
            this.Commands = this.Items;
            this.GripStyle = ToolStripGripStyle.Hidden;
            this.Dock = DockStyle.Top;
        }

        private IServiceProvider Provider { get; set; }
        private List<CommandContainer> Groups { get; set; }
        private ToolStripItemCollection Commands { get; set; }

        public ICommandContainer Register(ICommand cmd) {
            // The command is kept in Tag because Each matches on the command object, not on the
            // button.
            var button = new ToolStripButton(cmd.Text, cmd.Icon) { Name = cmd.Name, Tag = cmd };
            button.Click += (s, e) => cmd.Execute(this.Provider);
            this.Commands.Add(button);
            return this;
        }

        public ICommandContainer RegisterContainer(string name, string text, Image icon) {
            var button = new ToolStripDropDownButton(text, icon) { Name = name };
            this.Commands.Add(button);
            var group = new CommandContainer(name, this.Provider);
            // The group's own tool strip is never placed on a form; only its Commands, the
            // drop-down's items, hold what is registered on it.
            group.Commands = button.DropDownItems;
            this.Groups.Add(group);
            return group;
        }

        public ICommandContainer RegisterContainer(string name, string text, Image icon, Control ctrl) {
            var group = (CommandContainer)this.RegisterContainer(name, text, icon);
            // AutoSize off keeps the hosted control at its own size inside the drop-down.
            var host = new ToolStripControlHost(ctrl) { AutoSize = false, Size = ctrl.Size };
            group.Commands.Add(host);
            return group;
        }

        public void ShowCommand(string name) {
            this.Each(c => c.Name == name, item => item.Available = true);
        }

        public void HideCommand(string name) {
            this.Each(c => c.Name == name, item => item.Available = false);
        }

        public void EnableCommand(string name) {
            this.Each(c => c.Name == name, item => item.Enabled = true);
        }

        public void DisableCommand(string name) {
            this.Each(c => c.Name == name, item => item.Enabled = false);
        }

        public void ExecuteCommand(string name) {
            // Every command with this name runs, in this container and in all groups, not only the
            // first one found.
            this.Each(c => c.Name == name, item => ((ICommand)item.Tag).Execute(this.Provider));
        }

        public void ShowCommand<T>() where T : ICommand {
            this.Each(c => c is T, item => item.Available = true);
        }

        public void HideCommand<T>() where T : ICommand {
            this.Each(c => c is T, item => item.Available = false);
        }

        public void EnableCommand<T>() where T : ICommand {
            this.Each(c => c is T, item => item.Enabled = true);
        }

        public void DisableCommand<T>() where T : ICommand {
            this.Each(c => c is T, item => item.Enabled = false);
        }

        private void Each(Func<ICommand, bool> match, Action<ToolStripItem> action) {
            foreach (ToolStripItem item in this.Commands) {
                var cmd = item.Tag as ICommand;
                // Items without an ICommand in Tag, such as group drop-downs and hosted controls,
                // never match, so these methods cannot hide or disable a group's button.
                if (cmd != null && match(cmd)) action(item);
            }
            foreach (var group in this.Groups)
                group.Each(match, action);
            // Mono's ToolStrip places an item shown again only at its next layout.
            this.PerformLayout();
        }
    }
}
