/*
 * A service contract for send tasks: the current task, remove, change and reload.
 */
namespace SolsaNex.App.Services.Main
{
using Core;
using Dal;

public delegate void SendTaskEventHandler(SendTask task);

public interface ISchedulerService : IService
{
SendTask Current { get; }

void Remove(SendTask current);

void Change(SendTask current);

event SendTaskEventHandler CurrentChanged;

void Reload();
}
}
