namespace SolsaNex.Core {
    /// <summary>
    /// The Name is the key used by IServiceProvider.Get(string).
    /// </summary>
    public interface IService {
        string Name {
            get;
        }
    }
}
