using System;

namespace SolsaNex.Core {
    /// <summary>
    /// Lifecycle: Load on all modules, then Initialize on all, then UnLoad at shutdown.
    /// </summary>
    public interface IModule {
        void Load(IServiceProvider provider);
        void Initialize(IServiceProvider provider);
        void UnLoad(IServiceProvider provider);
    }
}
