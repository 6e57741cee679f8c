/*
 * Holds the application's user settings as plain public read-write properties with an implicit
 * parameterless constructor, the shape XmlSerializer needs; it carries values only and no logic.
 */
using System.Xml.Serialization;


namespace SolsaNex.App.Services.ApplicationSettings
{
    public class SettingsData
    {
        /// <summary>
        /// Every property starts at its type default, null for the strings and false for the flags,
        /// since nothing here assigns other values.
        /// </summary>
        public string Login { get; set; }
        public string Password { get; set; }
        public bool ConfirmProgramExit { get; set; }
        public bool ConfirmDeleteRecords { get; set; }
        public bool LiveInTray { get; set; }
        public bool RememberPassword { get; set; }
        public bool NotifyIfSomethingHappens { get; set; }
        public bool SyncDatabasesUponStartup { get; set; }
        public bool SyncShowDetailedInfo { get; set; }
        public bool DefaultDbTypeIsLocal { get; set; }
        public bool ShowPreviewOnlyIfProblems { get; set; }
        public bool ShowErrorIfMacroFailed { get; set; }
        public bool ShowScheduledTaskThatAlreadySendedToday { get; set; }
        public string DefaultSendingName { get; set; }
    }
}
