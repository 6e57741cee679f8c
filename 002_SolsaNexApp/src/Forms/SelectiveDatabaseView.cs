/*
 * Adds a Selected flag to a database view, stored on the wrapped database rather than on the view.
 */
using System;
using SolsaNex.App.Pages.Databases.Gui;
using SolsaNex.App.Services.Main;

namespace SolsaNex.App.Forms
{
    public class SelectiveDatabaseView : DatabaseView
    {
        public Boolean Selected
        {
            // The cast throws InvalidCastException unless Database holds a SelectiveSmsDatabase.
            get { return ((SelectiveSmsDatabase)Database).Selected; }
            set { ((SelectiveSmsDatabase)Database).Selected = value; }
        }
    }
}
