/*
 * A service contract whose Connect returns an SmsClient.
 */
namespace SolsaNex.App.Services.Server
{
using Core;
using Api;

public interface IApiService : IService
{
SmsClient Connect();
}
}
