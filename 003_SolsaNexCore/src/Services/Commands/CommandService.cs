/*
 * Dispatches commands. When a command is executed, commands registered directly are searched by
 * name first. If none matches, the request goes to every registered container. Show, hide, enable
 * and disable requests, by name or by command type, always go to the containers. Each of these
 * methods returns the service itself so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolsaNex.Core.Services.Commands {
    class CommandService : ICommandService {
        public CommandService(IServiceProvider provider) {
            this.Provider = provider;
            this.GlobalCommands = new List<ICommand>();
            this.Observers = new List<ICommandObserver>();
            this.Containers = new List<ICommandContainer>();
        }

        private List<ICommand> GlobalCommands { get; set; }
        private List<ICommandObserver> Observers { get; set; }
        private List<ICommandContainer> Containers { get; set; }
        private IServiceProvider Provider { get; set; }

        /// <summary>
        /// Only the first global command with this name runs, and a match ends the call before any
        /// container is asked. Duplicate names therefore resolve to the earliest registration.
        /// </summary>
        public ICommandService ExecuteCommand(string name) {
            foreach (var cmd in GlobalCommands) {
                if(cmd.Name == name) {
                    cmd.Execute(this.Provider);
                    return this;
                }
            }

            // With no global match, every container receives the name and decides what to do with
            // it. With no containers the call does nothing.
            foreach (var container in this.Containers)
                container.ExecuteCommand(name);
            return this;
        }

        /// <summary>
        /// Visibility and enabled state reach containers only; global commands are not affected.
        /// </summary>
        public ICommandService ShowCommand(string name) {
            foreach (var container in this.Containers)
                container.ShowCommand(name);
            return this;
        }

        public ICommandService HideCommand(string name) {
            foreach (var container in this.Containers)
                container.HideCommand(name);
            return this;
        }

        public ICommandService EnableCommand(string name) {
            foreach (var container in this.Containers)
                container.EnableCommand(name);
            return this;
        }

        public ICommandService DisableCommand(string name) {
            foreach (var container in this.Containers)
                container.DisableCommand(name);
            return this;
        }

        public ICommandContainer RegisterContainer(ICommandContainer container) {
            this.Containers.Add(container);
            return container;
        }

        public ICommandObserver RegisterObserver(ICommandObserver observer) {
            this.Observers.Add(observer);
            return observer;
        }

        public string Name {
            get { return "CommandService"; }
        }


        public ICommandService ShowCommand<T>() where T : ICommand {
            foreach (var container in this.Containers)
                container.ShowCommand<T>();
            return this;
        }

        public ICommandService HideCommand<T>() where T : ICommand {
            foreach (var container in this.Containers)
                container.HideCommand<T>();
            return this;
        }

        public ICommandService EnableCommand<T>() where T : ICommand {
            foreach (var container in this.Containers)
                container.EnableCommand<T>();
            return this;
        }

        public ICommandService DisableCommand<T>() where T : ICommand {
            foreach (var container in this.Containers)
                container.DisableCommand<T>();
            return this;
        }

        /// <summary>
        /// Commands are appended with no duplicate check, so registration order decides which one
        /// ExecuteCommand runs.
        /// </summary>
        public void RegisterCommand(ICommand cmd) {
            this.GlobalCommands.Add(cmd);
        }
    }
}
