/*
 * Service contract for running commands by name and for changing their visibility or enabled state
 * by name or by type, each call returning the service for chaining. It also registers containers,
 * observers and global commands.
 */
namespace SolsaNex.Core.Services.Commands {
    public interface ICommandService : IService {
        ICommandService ExecuteCommand(string name);
        ICommandService ShowCommand(string name);
        ICommandService ShowCommand<T>() where T : ICommand;
        ICommandService HideCommand(string name);
        ICommandService HideCommand<T>() where T : ICommand;
        ICommandService EnableCommand(string name);
        ICommandService EnableCommand<T>() where T : ICommand;
        ICommandService DisableCommand(string name);
        ICommandService DisableCommand<T>() where T : ICommand;
        ICommandContainer RegisterContainer(ICommandContainer container);
        ICommandObserver RegisterObserver(ICommandObserver observer);
        void RegisterCommand(ICommand cmd);
    }
}
