/*
 * A service contract that synchronizes the stop list or one database chosen by its integer id.
 */
namespace SolsaNex.App.Services.Databases
{
using Core;

public interface ISynchronizeService : IService
{
SyncResult SyncStopList();
SyncResult SyncDatabase(int id);
}
}
