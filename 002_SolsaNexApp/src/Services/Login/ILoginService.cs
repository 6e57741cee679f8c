/*
 * A service contract that takes ILoginTask objects, each with an Execute method.
 */
namespace SolsaNex.App.Services.Login
{
using Core;

public interface ILoginService : IService
{
void Register(ILoginTask task);
}

public interface ILoginTask
{
void Execute();
}
}
