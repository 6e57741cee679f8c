using System;
using System.Collections.Generic;
using System.Linq;
using SolsaNex.App.Pages.Databases.Gui;
using SolsaNex.App.Services.Data;
using SolsaNex.Core;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Dal;

namespace SolsaNex.App.Services.Databases {
    /// <summary>
    /// Service to interface db panel functionality
    /// </summary>
    internal class DatabasePanelService : IDatabasePanelService, IService {
        // event handler for current db change
        private SmsDatabaseEventHandler currentChanged;
        // event handler for list change
        private SmsDatabaseEventHandler listChanged;
        // event handler for server list change
        private SmsDatabaseEventHandler serverListChanged;
        // event handler for local list change
        private SmsDatabaseEventHandler localListChanged;
        // event handler for filter change
        private SmsDatabaseEventHandler filterChanged;

        /// <summary>
        /// Create new default instance for the database panel service
        /// </summary>
        /// <param name="menu">left menu</param>
        /// <param name="provider">services provider</param>
        public DatabasePanelService(MenuUserControl menu, SolsaNex.Core.IServiceProvider provider) {
            Menu = menu;
            Provider = provider;

            // Hides EditDb and DeleteDb when nothing is selected or the stop list is selected, so
            // those commands are offered only for server and local databases. Listeners are told
            // before the grid row is refreshed.
            Menu.CurrentDbChanged += (s, e) => {
                // enable/disable commands
                if (CurrentDb == null || CurrentDb is SmsStopDatabase) {
                    Provider.Get<ICommandService>().HideCommand("EditDb").HideCommand("DeleteDb");
                } else {
                    Provider.Get<ICommandService>().ShowCommand("EditDb").ShowCommand("DeleteDb");
                }
                // fire current event
                if (currentChanged != null) {
                    currentChanged(this, new SmsDatabaseEventArgs(CurrentDb));
                }
                // update grid
                Menu.RefreshCurrentRow();
            };
            // Copies the menu text into Filter before searching, so UpdateGridFilter reads the new
            // value. Listeners get no database in the event.
            Menu.FilterChanged += (s, e) => {
                Filter = Menu.Filter;
                UpdateGridFilter();
                // fire event
                if (filterChanged != null) {
                    filterChanged(this, new SmsDatabaseEventArgs());
                }
            };

            // init lists
            Server = new List<SmsServerDatabase>();
            // Both lists start empty, so the getters, ChangeCount and SelectDatabase work before
            // the first Reload.
            Local = new List<SmsLocalDatabase>();
        }

        /// <summary>
        /// Name of the service
        /// </summary>
        public string Name {
            get { return "DatabasePanel"; }
        }

        /// <summary>
        /// Left menu
        /// </summary>
        internal MenuUserControl Menu { get; private set; }

        /// <summary>
        /// Service provider
        /// </summary>
        public SolsaNex.Core.IServiceProvider Provider { get; set; }

        /// <summary>
        /// Server databases that are currently loaded
        /// </summary>
        private List<SmsServerDatabase> Server { get; set; }

        /// <summary>
        /// Local databases that are currently loaded
        /// </summary>
        private List<SmsLocalDatabase> Local { get; set; }

        /// <summary>
        /// Current db filter
        /// </summary>
        public String Filter { get; set; }

        /// <summary>
        /// Get/Set the current database
        /// </summary>
        public SmsDatabase CurrentDb {
            get { return Menu.SelectedDatabase; }
            set { Menu.SelectedDatabase = value; }
        }

        /// <summary>
        /// Get/Set the server databases list
        /// </summary>
        public SmsServerDatabase[] ServerDatabases {
            get {
                // A new array on each call. Adding or removing on it leaves the list unchanged,
                // though the database objects are shared.
                return Server.ToArray();
            }
            set {
                // Replaces the whole list. A null value throws at ToArray after the list has been
                // cleared, leaving it empty.
                Server.Clear();
                Server.AddRange(value.ToArray());
                // The menu gets its own copy first. Server and general listeners are told
                // afterwards, with no database in the event.
                Menu.UseServerList(Server.ToArray());
                // fire event for server list change
                if (serverListChanged != null) {
                    serverListChanged(this, new SmsDatabaseEventArgs());
                }
                // fire event for list change
                if (listChanged != null) {
                    listChanged(this, new SmsDatabaseEventArgs());
                }
            }
        }

        /// <summary>
        /// Get/Set the local databases list
        /// </summary>
        public SmsLocalDatabase[] LocalDatabases {
            get {
                return Local.ToArray();
            }
            set {
                Local.Clear();
                Local.AddRange(value.ToArray());
                // Same order as ServerDatabases: menu first, then local and general listeners.
                Menu.UseLocalList(Local.ToArray());
                // fire event for local list change
                if (localListChanged != null) {
                    localListChanged(this, new SmsDatabaseEventArgs());
                }
                // fire event for list change
                if (listChanged != null) {
                    listChanged(this, new SmsDatabaseEventArgs());
                }
            }
        }

        /// <summary>
        /// Get/Set the count of stop databases
        /// </summary>
        public int StopDatabaseCount {
            get { return Menu.StopDatabaseCount; }
            set { Menu.StopDatabaseCount = value; }
        }

        /// <summary>
        /// Triggered when current database changes
        /// </summary>
        public event SmsDatabaseEventHandler CurrentChanged {
            add { currentChanged += value; }
            remove { currentChanged -= value; }
        }

        /// <summary>
        /// Triggered when list changes
        /// </summary>
        public event SmsDatabaseEventHandler ListChanged {
            add { listChanged += value; }
            remove { listChanged -= value; }
        }

        /// <summary>
        /// Triggered when list of server dbs changes
        /// </summary>
        public event SmsDatabaseEventHandler ServerListChanged {
            add { serverListChanged += value; }
            remove { serverListChanged -= value; }
        }

        /// <summary>
        /// Triggered when list of local dbs changes
        /// </summary>
        public event SmsDatabaseEventHandler LocalListChanged {
            add { localListChanged += value; }
            remove { localListChanged -= value; }
        }

        /// <summary>
        /// Triggered when filter changes
        /// </summary>
        public event SmsDatabaseEventHandler FilterChanged {
            add { filterChanged += value; }
            remove { filterChanged -= value; }
        }

        /// <summary>
        /// Add a database to the server list
        /// </summary>
        /// <param name="db">database to add</param>
        public void Add(SmsServerDatabase db) {
            // The menu gets the new list only after the listeners have run. Both events carry the
            // added database.
            Server.Add(db);
            // fire server list changed event
            if (serverListChanged != null) {
                serverListChanged(this, new SmsDatabaseEventArgs(db));
            }
            // fire list changed event
            if (listChanged != null) {
                listChanged(this, new SmsDatabaseEventArgs(db));
            }
            Menu.UseServerList(Server.ToArray());
        }

        /// <summary>
        /// Add a database to the local list
        /// </summary>
        /// <param name="db">database to add</param>
        public void Add(SmsLocalDatabase db) {
            Local.Add(db);
            // fire event for local database changed
            if (localListChanged != null) {
                localListChanged(this, new SmsDatabaseEventArgs(db));
            }
            // fire event for list change
            if (listChanged != null) {
                listChanged(this, new SmsDatabaseEventArgs(db));
            }
            Menu.UseLocalList(Local.ToArray());
        }

        /// <summary>
        /// Add a database to its list
        /// </summary>
        /// <param name="db">database to add</param>
        public void Add(SmsDatabase db) {
            // Dispatches on runtime type. A stop database or any other subtype throws
            // CoreException, so it is never added to a list here.
            if (db is SmsServerDatabase) {
                Add((SmsServerDatabase) db);
            } else if (db is SmsLocalDatabase) {
                Add((SmsLocalDatabase) db);
            } else {
                throw new CoreException("Invalid database type");
            }
        }

        /// <summary>
        /// Remove a database from the server list
        /// </summary>
        /// <param name="db">database to remove</param>
        public void Remove(SmsServerDatabase db) {
            // List.Remove drops the first matching entry and does nothing if db is absent. The
            // events and reselection still run either way.
            Server.Remove(db);
            // fire server list changed event
            if (serverListChanged != null) {
                serverListChanged(this, new SmsDatabaseEventArgs(db));
            }
            // fire list changed event
            if (listChanged != null) {
                listChanged(this, new SmsDatabaseEventArgs(db));
            }
            Menu.UseServerList(Server.ToArray());
            // Reselects by group order after the removal, which replaces the previous selection.
            SelectDatabase();
        }

        /// <summary>
        /// Remove a database from the local list
        /// </summary>
        /// <param name="db">database to remove</param>
        public void Remove(SmsLocalDatabase db) {
            Local.Remove(db);
            // fire event for local database changed
            if (localListChanged != null) {
                localListChanged(this, new SmsDatabaseEventArgs(db));
            }
            // fire event for list change
            if (listChanged != null) {
                listChanged(this, new SmsDatabaseEventArgs(db));
            }
            Menu.UseLocalList(Local.ToArray());
            SelectDatabase();
        }

        /// <summary>
        /// Remove a database from its list
        /// </summary>
        /// <param name="db">database to remove</param>
        public void Remove(SmsDatabase db) {
            // Same dispatch as Add: only server and local databases can be removed.
            if (db is SmsServerDatabase) {
                Remove((SmsServerDatabase) db);
            } else if (db is SmsLocalDatabase) {
                Remove((SmsLocalDatabase) db);
            } else {
                throw new CoreException("Invalid database type");
            }
        }

        /// <summary>
        /// Select the first available database: server, local, stop
        /// </summary>
        public void SelectDatabase() {
            // Order is server, then local, then stop. The stop list is chosen whenever both lists
            // are empty, even if its count is zero.
            if (Server.Count > 0) {
                Menu.SelectServer();
            } else if (Local.Count > 0) {
                Menu.SelectLocal();
            } else {
                Menu.SelectStop();
            }
        }

        /// <summary>
        /// Update the grid filter by starting a search
        /// </summary>
        private void UpdateGridFilter() {
            // Text that is only whitespace counts as empty and clears the filtered rows without
            // opening storage. Filter must be non-null here.
            if (Filter.Trim() != "") {
                List<FilteredDatabase> search;
                // The search result is a List, so it stays usable after the accessor is disposed.
                using (DataAccessor accessor = Provider.Get<IDalService>().Create()) {
                    search = accessor.FindInDatabases(Filter);
                }
                Menu.UpdateFilteredRows(search);
            } else {
                Menu.UpdateFilteredRows(new List<FilteredDatabase>());
            }
        }

        /// <summary>
        /// Set the default databases
        /// </summary>
        public void Initialize() {
            // load databases
            Reload();
            // register content service
            Provider.Get<DatabaseContentPanelService>().RowAdded += row => {
                // One added row raises its database count by one.
                ChangeCount(1, row);
            };
            Provider.Get<DatabaseContentPanelService>().RowDeleted += row => {
                // All deleted rows are charged to the database of the first row, so deleting 3
                // rows subtracts 3 from that one count. An empty array throws at First().
                ChangeCount(-row.Length, row.First());
            };
        }

        /// <summary>
        /// Reloads databases list from database
        /// </summary>
        public void Reload() {
            // Captured before the lists are replaced, because SelectDatabase below moves the
            // selection.
            SmsDatabase current = CurrentDb;
            using (DataAccessor accessor = Provider.Get<IDalService>().Create()) {
                // get databases
                List<CountedDatabase> dbs = accessor.GetDatabaseList();
                // The stop list size comes from this separate call, not from the database list.
                int stop = accessor.GetDatabaseSize(10000000);
                // split databases
                List<SmsServerDatabase> serverDbs = new List<SmsServerDatabase>();
                List<SmsLocalDatabase> localDbs = new List<SmsLocalDatabase>();

                // Only Server and Local types are kept; any other type is skipped. Count is taken
                // from Total.
                foreach (CountedDatabase db in dbs) {
                    if (db.Type == DbType.Server) {
                        serverDbs.Add(new SmsServerDatabase() {
                            Id = db.Id,
                            Name = db.Name,
                            Birthday = db.Birthday,
                            Count = db.Total,
                            Region = db.Region
                        });
                    } else if (db.Type == DbType.Local) {
                        localDbs.Add(new SmsLocalDatabase() {
                            Id = db.Id,
                            Name = db.Name,
                            Birthday = db.Birthday,
                            Count = db.Total,
                            Region = db.Region
                        });
                    }
                }
                // update lists
                Provider.Get<DatabasePanelService>().ServerDatabases = serverDbs.ToArray();
                Provider.Get<DatabasePanelService>().LocalDatabases = localDbs.ToArray();
                Provider.Get<DatabasePanelService>().StopDatabaseCount = stop;
                // Runs after both lists and the stop count are set, so the group choice sees the
                // reloaded counts.
                Provider.Get<DatabasePanelService>().SelectDatabase();
                // if something was set as current before reset it
                if (current != null) {
                    // Restores the earlier selection using the captured instance. The reloaded
                    // lists hold the new objects built above, not that instance.
                    CurrentDb = current;
                }
            }
        }

        /// <summary>
        /// Change count of a db in the list
        /// </summary>
        /// <param name="difference">value that needs to be added/removed from the count</param>
        /// <param name="row">grid row that was affected </param>
        private void ChangeCount(int difference, DatabaseRow row) {
            // server
            foreach (SmsServerDatabase db in Server) {
                // Matched by Id against the row's Database. The first match wins and the method
                // returns, so one count changes per call. A row that matches no server or local Id
                // is counted against the stop list.
                if (db.Id == row.Database) {
                    db.Count += difference;
                    Menu.UpdateFilteredRows();
                    return;
                }
            }
            // local
            foreach (SmsLocalDatabase db in Local) {
                if (db.Id == row.Database) {
                    db.Count += difference;
                    Menu.UpdateFilteredRows();
                    return;
                }
            }
            // stop
            StopDatabaseCount += difference;
            Menu.UpdateFilteredRows();
        }

        /// <summary>
        /// Refreshes the left menu
        /// </summary>
        public void Refresh() {
            Menu.RefreshLists();
        }

        /// <summary>
        /// Refresh current row
        /// </summary>
        /// <needs>use after a db's properties change</needs>
        public void RefreshCurrent() {
            Menu.RefreshCurrentRow();
        }

        /// <summary>
        /// Reset textbox filter
        /// </summary>
        public void ResetFilterText() {
            Menu.Filter = "";
        }
    }
}
