/*
 * Store of named settings with typed reads, optional defaults, existence checks, writes, and
 * loading and saving.
 */
namespace SolsaNex.Core.Services.Settings {
    public interface ISettingsService : IService {
        T Get<T>(string name);
        T Get<T>(string name, T defValue);
        bool Has(string name);
        void Set<T>(string name, T value);
        bool Load();
        void Save();
    }
}
