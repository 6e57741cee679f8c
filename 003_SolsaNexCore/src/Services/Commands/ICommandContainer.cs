/*
 * Contract for a group of commands that the command service broadcasts to. It shows, hides,
 * enables, disables and executes commands by name or by command type. Register and both
 * RegisterContainer overloads return a container so registrations can be chained; one overload
 * also takes a control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolsaNex.Core.Services.Commands {
    public interface ICommandContainer {
        string Name { get; }
        void ShowCommand(string name);
        void HideCommand(string name);
        void EnableCommand(string name);
        void DisableCommand(string name);
        void ExecuteCommand(string name);
        ICommandContainer Register(ICommand cmd);
        ICommandContainer RegisterContainer(string name, string text, Image icon);
        ICommandContainer RegisterContainer(string name, string text, Image icon, Control ctrl);
        void ShowCommand<T>() where T : ICommand;
        void HideCommand<T>() where T : ICommand;
        void EnableCommand<T>() where T : ICommand;
        void DisableCommand<T>() where T : ICommand;
    }
}
