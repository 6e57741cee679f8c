/*
 * Wraps an SmsDatabase for display: every property except Found and Count reads and writes
 * straight through to Database, so Database must be set before any of them is used.
 */
using System;
using SolsaNex.App.Services.Databases;

namespace SolsaNex.App.Pages.Databases.Gui
{
    public class DatabaseView
    {
        public Int32 Id
        {
            get { return Database.Id; }
            set { Database.Id = value; }
        }
        public String Name
        {
            get { return Database.Name; }
            set { Database.Name = value; }
        }
        public Boolean Birthday
        {
            get { return Database.Birthday; }
            set { Database.Birthday = value; }
        }
        public Boolean Region
        {
            get { return Database.Region; }
            set { Database.Region = value; }
        }
        /// <summary>
        /// Found lives only on the view, not on Database; zero makes Count show the plain total.
        /// </summary>
        public Int32 Found { get; set; }
        public Int32 Total
        {
            get { return Database.Count; }
            set { Database.Count = value; }
        }
        public String Count
        {
            get
            {
                // With Found 5 and Total 20 this yields "5 из 20"; with Found 0 it yields "20".
                if (Found != 0)
                    return String.Format("{0} из {1}", Found, Total);
                return Total.ToString();
            }
        }
        public SmsDatabase Database { get; set; }
    }
}
