using System;
using System.Collections.Generic;
using SolsaNex.Dal;

namespace SolsaNex.App.Pages.Databases.Gui
{
    /// <summary>
    /// A contact as the grid shows it; Fields holds the values of the database's extra fields by
    /// field id.
    /// </summary>
    public class DatabaseRow
    {
        public DatabaseRow()
        {
            Fields = new Dictionary<int, String>();
        }

        public Int32 Id { get; set; }
        public Int32 Database { get; set; }
        public String Name { get; set; }
        public String Surname { get; set; }
        public String Thirdname { get; set; }
        public String Phone { get; set; }
        public DateTime Birthday { get; set; }
        public Sex Sex { get; set; }
        public String Region { get; set; }
        public String Operator { get; set; }
        public Dictionary<Int32, String> Fields { get; private set; }
    }
}
