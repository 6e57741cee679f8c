/*
 * Maps a fixed set of application options between a SettingsData object and the key/value store
 * from ISettingsService. LoadSettings reloads the store and then reads each key. SaveSettings
 * writes each key and then persists the store. The Settings property has no cached state and
 * forwards every read to LoadSettings and every assignment to SaveSettings.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel.Composition;
using DevExpress.XtraEditors;
using SolsaNex.Core;
using SolsaNex.Core.Services;
using SolsaNex.Core.Services.Gui;
using SolsaNex.App.Pages.Settings.Gui;
using System.Windows.Forms;
using SolsaNex.App.Services.Server;
using SolsaNex.Core.Services.Settings;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Services.ApplicationSettings
{
    /// <summary>
    /// Exported under IService so MEF creates it, passing the provider imported under the contract
    /// name "ServicesProvider".
    /// </summary>
    [Export(typeof(IService))]
    class ApplicationSettingsService : IApplicationSettingsService
    {
        [ImportingConstructor]
        public ApplicationSettingsService([Import("ServicesProvider")] IServiceProvider provider)
        {
            Provider = provider;
        }

        private IServiceProvider Provider
        {
            get;
            set;
        }

        #region IApplicationSettingsService implementation
        /// <summary>
        /// Each read reloads from the store and returns a new SettingsData, so two reads give two
        /// separate objects. Changing a field on a returned object is not persisted until the
        /// object is assigned back here.
        /// </summary>
        public SettingsData Settings 
        { 
            get
            {
                return LoadSettings();
            }
            set
            {
                SaveSettings(value);
            }
        }

        /// <summary>
        /// Load is called before any Get so the values reflect what is currently stored. Each Get
        /// passes a second argument per key, for example false for ConfirmProgramExit and true for
        /// ConfirmDeleteRecords and SyncShowDetailedInfo.
        /// </summary>
        public SettingsData LoadSettings()
        {
            SettingsData ret = new SettingsData();
            ISettingsService service = Provider.Get<ISettingsService>();
            service.Load();
            ret.ConfirmProgramExit = service.Get<bool>("ConfirmProgramExit", false);
            ret.ConfirmDeleteRecords = service.Get<bool>("ConfirmDeleteRecords", true);
            ret.LiveInTray = service.Get<bool>("LiveInTray", false);
            ret.RememberPassword = service.Get<bool>("RememberPassword", false);
            ret.NotifyIfSomethingHappens = service.Get<bool>("NotifyIfSomethingHappens", false);
            ret.SyncDatabasesUponStartup = service.Get<bool>("SyncDatabasesUponStartup", false);
            ret.SyncShowDetailedInfo = service.Get<bool>("SyncShowDetailedInfo", true);
            ret.DefaultDbTypeIsLocal = service.Get<bool>("DefaultDbTypeIsLocal", false);
            ret.ShowPreviewOnlyIfProblems = service.Get<bool>("ShowPreviewOnlyIfProblems", false);
            ret.ShowErrorIfMacroFailed = service.Get<bool>("ShowErrorIfMacroFailed", false);
            ret.ShowScheduledTaskThatAlreadySendedToday = service.Get<bool>("ShowScheduledTaskThatAlreadySendedToday", true);
            // The string keys here must match those in SaveSettings character for character, or a
            // value will be written under one key and read from another.
            ret.DefaultSendingName = service.Get<string>("DefaultSendingName", "Рассылка #date#");
            ret.Login = service.Get<string>("Login", "");
            ret.Password = service.Get<string>("Password", "");
            return ret;
        }

        /// <summary>
        /// The provider is asked for the settings service on each call. All fourteen keys are
        /// written, matching the fourteen read in LoadSettings.
        /// </summary>
        public void SaveSettings(SettingsData data)
        {
            ISettingsService service = Provider.Get<ISettingsService>();
            service.Set("ConfirmProgramExit", data.ConfirmProgramExit);
            service.Set("ConfirmDeleteRecords", data.ConfirmDeleteRecords);
            service.Set("LiveInTray", data.LiveInTray);
            service.Set("RememberPassword", data.RememberPassword);
            service.Set("NotifyIfSomethingHappens", data.NotifyIfSomethingHappens);
            service.Set("SyncDatabasesUponStartup", data.SyncDatabasesUponStartup);
            service.Set("SyncShowDetailedInfo", data.SyncShowDetailedInfo);
            service.Set("DefaultDbTypeIsLocal", data.DefaultDbTypeIsLocal);
            service.Set("ShowPreviewOnlyIfProblems", data.ShowPreviewOnlyIfProblems);
            service.Set("ShowErrorIfMacroFailed", data.ShowErrorIfMacroFailed);
            service.Set("ShowScheduledTaskThatAlreadySendedToday", data.ShowScheduledTaskThatAlreadySendedToday);
            service.Set("DefaultSendingName", data.DefaultSendingName);
            service.Set("Login", data.Login);
            service.Set("Password", data.Password);
            // Save runs once, after every Set, so the store is persisted a single time per call.
            service.Save();
        }
        #endregion

        #region IService implementation
        /// <summary>
        /// Identifies this service by the fixed name "ApplicationService".
        /// </summary>
        public string Name
        {
            get { return "ApplicationService"; }
        }
        #endregion
    }
}
