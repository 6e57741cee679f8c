using System;

namespace SolsaNex.Core {
    /// <summary>
    /// Provide access for services
    /// </summary>
    public interface IServiceProvider {
        /// <summary>
        /// Get service by type
        /// </summary>
        /// <typeparam name="T">Service type</typeparam>
        T Get<T>() where T : IService;
        /// <summary>
        /// Get service by name
        /// </summary>
        IService Get(string name);
        /// <summary>
        /// Register service in provider
        /// </summary>
        T Register<T>(T service) where T : IService;
    }
}
