/*
 * A service contract for send statistics: the current task and item, a filter with status and
 * delivery choices, and removal of tasks or items.
 */
namespace SolsaNex.App.Services.Statistics
{
using Core;
using Dal;

/// <summary>
/// All is a value of its own beside Error and Success.
/// </summary>
public enum StatisticsStatus
{
All,
Error,
Success
}

public enum StatisticsDelivery
{
All,
NotDelivered,
Delivered
}

public delegate void StatisticsFilterEventHandler(StatisticsFilter filter);

public interface IStatisticsService : IService
{
SendItem CurrentItem { get; }
SendTask CurrentTask { get; }

StatisticsFilter Filter { get; }

event StatisticsFilterEventHandler FilterChanged;

SendItem[] GetTaskItems(SendTask task);
void RefreshCurrent();

/// <summary>
/// Remove is overloaded for a whole SendTask or a single SendItem.
/// </summary>
void Remove(SendTask task);

void Remove(SendItem item);
}
}
