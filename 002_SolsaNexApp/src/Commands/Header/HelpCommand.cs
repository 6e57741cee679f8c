using System.Diagnostics;
using SolsaNex.Core.Services.Commands;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Commands.Header
{
    /// <summary>
    /// Header's "Помощь": opens the help page in the browser.
    /// </summary>
    public class HelpCommand : CommandBase
    {
        public HelpCommand()
            : base("HelpCommand", "Помощь", null)
        {
        }

        public override void Execute(IServiceProvider provider)
        {
            Process.Start("http://account.example/ru/help.html");
        }
    }
}
