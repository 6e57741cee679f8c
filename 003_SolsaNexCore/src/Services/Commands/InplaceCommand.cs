/*
 * Wraps a delegate as a command so one can be built inline. Execute ignores the provider and does
 * nothing when the action is null.
 */
using System;
using System.Drawing;

namespace SolsaNex.Core.Services.Commands {
    public class InplaceCommand : CommandBase {
        public InplaceCommand(string name, string text, Image icon, Action action) : base(name, text, icon) {
            Action = action;
        }

        private Action Action { get; set; }
        public override void Execute(IServiceProvider provider) {
            if(this.Action != null)
                this.Action();
        }
    }
}
