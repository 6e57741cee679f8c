/*
 * A service that creates DataAccessor instances, either plain or transactional.
 */
namespace SolsaNex.App.Services.Data
{
using Core;
using Dal;

public interface IDalService : IService
{
DataAccessor Create();
DataAccessor CreateTransaction();
}
}
