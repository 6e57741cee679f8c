/*
 * Originator choices: an Any flag plus an explicit string list.
 */
namespace SolsaNex.App.Services.Main {
    public interface IOriginatorsSource
    {
        bool Any { get; set; }
        string[] List { get; set; }
    }

}
