/*
 * Pair of callbacks for a command; the command service stores observers through RegisterObserver.
 */
namespace SolsaNex.Core.Services.Commands {
    public interface ICommandObserver {
        void Executing(ICommand cmd);
        void Executed(ICommand cmd);
    }
}
