/*
 * A service contract that exposes the application's settings for reading and replacing.
 */
using SolsaNex.Core;

namespace SolsaNex.App.Services.ApplicationSettings {
    public interface IApplicationSettingsService : IService {
        SettingsData Settings { get; set; }
    }
}
