/*
 * A service contract for the database list panel, covering the current database, a text filter,
 * separate server and local lists, and add, remove and refresh.
 */
using SolsaNex.Core;

namespace SolsaNex.App.Services.Databases {
    /// <summary>
    /// Every panel event passes a sender and SmsDatabaseEventArgs.
    /// </summary>
    public delegate void SmsDatabaseEventHandler(object sender, SmsDatabaseEventArgs args);

    public interface IDatabasePanelService : IService
    {
        SmsDatabase CurrentDb { get; set; }

        string Filter { get; set; }
        SmsServerDatabase[] ServerDatabases { get; set; }
        SmsLocalDatabase[] LocalDatabases { get; set; }

        event SmsDatabaseEventHandler CurrentChanged;
        /// <summary>
        /// ListChanged is declared separately from ServerListChanged and LocalListChanged.
        /// </summary>
        event SmsDatabaseEventHandler ListChanged;
        event SmsDatabaseEventHandler ServerListChanged;
        event SmsDatabaseEventHandler LocalListChanged;

        event SmsDatabaseEventHandler FilterChanged;

        void Add(SmsDatabase db);
        void Remove(SmsDatabase currentDb);

        void Refresh();
        void RefreshCurrent();
    }
}
