/*
 * Lets the user fill in a new local database, stores it, and adds it to the databases panel as the
 * current database.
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
    public class AddDbCommand
        : CommandBase
    {
        public AddDbCommand()
            : base("AddDb", "Создать базу", Properties.Resource.base_add)
        {
        }

        /// <summary>
        /// Creates a local database from the dialog's fields, lists it and makes it current.
        /// </summary>
        public override void Execute(IServiceProvider provider)
        {
            var database = new Database { Type = DbType.Local, Name = "Новая база" };
            // Cancel in the dialog leaves nothing stored.
            if (!Edit(provider, database))
                return;

            // The accessor is disposed right after the insert, before the panel is touched.
            using (var data = provider.Get<IDalService>().Create())
            {
                data.CreateDatabase(database);
            }

            // The panel's entry takes Id as it stands after CreateDatabase, along with the name
            // and the two flags from the dialog.
            var db = new SmsLocalDatabase { Id = database.Id, Name = database.Name, Birthday = database.Birthday, Region = database.Region };
            var service = provider.Get<IDatabasePanelService>();
            service.Add(db);
            service.CurrentDb = db;
        }

        /// <summary>
        /// Virtual, so a subclass can replace the dialog; true means the fields were accepted.
        /// </summary>
        protected virtual bool Edit(IServiceProvider provider, Database database)
        {
            return DatabaseForm.Edit(provider.Get<IGuiService>().MainForm, database, Text);
        }
    }
}
