using SolsaNex.Core;

namespace SolsaNex.App.Services.Update
{
    /// <summary>
    /// Fills the region and operator of an edited phone from the gateway.
    /// </summary>
    public interface IRegionUpdateService : IService
    {
        void Initialize();
    }
}
