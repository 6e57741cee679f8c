/*
 * Contract for a named command that has display text and an icon and runs with access to the
 * service provider.
 */
using System;
using System.Drawing;

namespace SolsaNex.Core.Services.Commands {
    public interface ICommand {
        Image Icon { get; }
        string Name { get; }
        string Text { get; }
        void Execute(IServiceProvider provider);
    }
}
