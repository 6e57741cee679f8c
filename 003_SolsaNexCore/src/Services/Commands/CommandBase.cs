/*
 * Base class for commands: Name, Text and Icon are set in the constructor and can be changed
 * through the protected setters. Subclasses supply Execute.
 */
using System;

namespace SolsaNex.Core.Services.Commands {
    public abstract class CommandBase : ICommand {
        public abstract void Execute(IServiceProvider provider);
        public CommandBase(string name, string text, System.Drawing.Image icon) {
            this.Name = name;
            this.Text = text;
            this.Icon = icon;
        }

        public System.Drawing.Image Icon {
            get;
            protected set;
        }

        public string Name {
            get;
            protected set;
        }

        public string Text {
            get;
            protected set;
        }
    }
}
