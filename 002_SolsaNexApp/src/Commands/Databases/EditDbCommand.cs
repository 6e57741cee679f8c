/*
 * Edits the database selected in the databases panel: it is read from storage, shown in the
 * dialog, written back, and its panel entry is refreshed.
 */
using SolsaNex.App.Forms;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Databases;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Dal;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Commands.Databases
{
    public class EditDbCommand
        : CommandBase
    {
        public EditDbCommand()
            : base("EditDb", "Изменить базу", Properties.Resource.mailing_list_status)
        {
        }

        /// <summary>
        /// Edits the current database's fields in the dialog and saves them.
        /// </summary>
        public override void Execute(IServiceProvider provider)
        {
            var service = provider.Get<IDatabasePanelService>();
            var db = service.CurrentDb;
            // With no database selected, the command does nothing.
            if (db == null)
                return;

            Database database;
            // The record is read through its own accessor, which is closed before the modal dialog
            // opens; a second accessor writes the changes.
            using (var data = provider.Get<IDalService>().Create())
            {
                database = data.GetDatabase(db.Id);
            }
            // The dialog changes the record only on OK, so Cancel returns before anything is
            // written.
            if (!Edit(provider, database))
                return;

            using (var data = provider.Get<IDalService>().Create())
            {
                data.Update(database);
            }

            // Only the name and the birthday and region flags are copied to the panel's entry, the
            // same fields AddDbCommand gives a new entry.
            db.Name = database.Name;
            db.Birthday = database.Birthday;
            db.Region = database.Region;
            service.RefreshCurrent();
        }

        protected virtual bool Edit(IServiceProvider provider, Database database)
        {
            return DatabaseForm.Edit(provider.Get<IGuiService>().MainForm, database, Text);
        }
    }
}
