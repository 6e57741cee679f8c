namespace SolsaNex.Core {
    /// <summary>
    /// Thrown when the provider holds no service of the asked type or name
    /// </summary>
    public class ServiceNotFoundException : CoreException {
        public ServiceNotFoundException(string message) : base(message) { }
    }
}
