/*
 * Shows the settings dialog filled with the current settings. On OK it stores the new ones and
 * logs in again if the login or password changed.
 */
using System.Windows.Forms;
using SolsaNex.App.Pages.Settings.Gui;
using SolsaNex.App.Services.ApplicationSettings;
using SolsaNex.App.Services.Login;
using SolsaNex.Core.Services.Commands;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Commands.Header
{
    /// <summary>
    /// Header's "Настройки": edits the settings and logs in again when the login or password
    /// changed.
    /// </summary>
    public class SettingsCommand : CommandBase
    {
        public SettingsCommand()
            : base("SettingsCommand", "Настройки", null)
        {
        }

        public override void Execute(IServiceProvider provider)
        {
            var service = provider.Get<IApplicationSettingsService>();
            var old = service.Settings;
            using (var form = new SettingsForm { Data = old })
            {
                // Cancel keeps the old settings and skips the login.
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                var data = form.Data;
                // The new settings are stored before Login is called.
                service.Settings = data;
                // Compared by plain string equality; a change to any other setting is stored
                // without a new login.
                if (data.Login != old.Login || data.Password != old.Password)
                    provider.Get<LoginService>().Login();
            }
        }
    }
}
