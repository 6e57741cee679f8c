/*
 * A service that creates waiters, which run a ThreadStart and report Finished.
 */
namespace SolsaNex.App.Services.Async
{
using System;
using Core;
using System.Threading;

public interface IAsyncWaitService : IService
{
IWaiter Create(string text, string description);
}

public interface IWaiter : IDisposable
{
string Text { get; set; }
string Description { get; set; }
bool Finished { get; }
/// <summary>
/// Run returns an IWaiter, so calls can be chained after creation.
/// </summary>
IWaiter Run(ThreadStart exe);
}
}
