/*
 * Works out the database path once in the constructor and creates the file by running the embedded
 * schema script only when no file is there yet. Create and CreateTransaction then open accessors
 * on that path, the latter with a transaction already started.
 */
using System;
using System.Data.SQLite;
using System.IO;
using SolsaNex.Dal;

namespace SolsaNex.App.Services.Data
{
    /// <summary>
    /// Opens the program's local store, kept beside the settings file in the user's application
    /// data folder. A new file gets the schema shipped with SolsaNex.Dal.
    /// </summary>
    internal class DalService : IDalService
    {
        public DalService()
        {
            string dir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "solsaNex"), "Settings");
            DatabasePath = Path.Combine(dir, "solsaNex.db");
            // An existing file is used as it is; its schema is neither checked nor updated.
            if (File.Exists(DatabasePath))
                return;

            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(dir);
            using (var stream = typeof(DataAccessor).Assembly.GetManifestResourceStream("SolsaNex.Dal.schema.sql"))
            using (var reader = new StreamReader(stream))
            using (var conn = new SQLiteConnection(String.Format("Data Source={0};Version=3;", DatabasePath)))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();
                // The whole script is sent as one command text, so it can hold several statements.
                cmd.CommandText = reader.ReadToEnd();
                cmd.ExecuteNonQuery();
            }
        }

        private string DatabasePath { get; set; }

        public string Name
        {
            get { return "Dal"; }
        }

        public DataAccessor Create()
        {
            return new DataAccessor(DatabasePath);
        }

        public DataAccessor CreateTransaction()
        {
            return new DataAccessor(DatabasePath).StartTransaction();
        }
    }
}
