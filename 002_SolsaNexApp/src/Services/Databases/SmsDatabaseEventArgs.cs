using System;

namespace SolsaNex.App.Services.Databases {

    /// <summary>
    /// Event arg to propagate current db to event handler
    /// </summary>
    public class SmsDatabaseEventArgs : EventArgs {
        /// <summary>
        /// Create new default arg for database events
        /// </summary>
        /// <param name="db"></param>
        public SmsDatabaseEventArgs(SmsDatabase db = null) {
            // Null by default. List-wide and filter events carry no database, while add and remove
            // pass the affected one.
            Database = db;
        }

        /// <summary>
        /// Get/Set the current database
        /// </summary>
        public SmsDatabase Database { get; set; }

    }
}
