/*
 * Deletes the database selected in the database panel once the user confirms. Its server id is
 * read from local storage first. A wait dialog then runs the deletion: a server database is
 * deleted through the API, and the local record is removed in a transaction on the GUI thread.
 * After that the panel drops the database and a success notification appears. An exception from
 * these steps is caught and shown as an error notification instead.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolsaNex.App.Services.Async;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Databases;
using SolsaNex.App.Services.Server;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Api;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Commands.Databases
{
    public class DeleteDbCommand
        : CommandBase
    {
        /// <summary>
        /// Registers the command under the key "DeleteDb" with its caption and icon.
        /// </summary>
        public DeleteDbCommand()
            : base("DeleteDb", "Удалить выделенную базу", Properties.Resource.base_delete)
        {
        }

        public override void Execute(IServiceProvider provider)
        {
            var service = provider.Get<IDatabasePanelService>();
            var db = service.CurrentDb;
            // With nothing selected there is nothing to delete, so the command ends silently.
            if (db == null)
                return;

            // The two prompts differ only in naming the server for a database that is not local.
            string msg = (db is SmsLocalDatabase) ? "Вы уверены, что хотите удалить базу '{0}'?" :
                                                    "Вы уверены, что хотите удалить базу '{0}' на сервере?";
            if (XtraMessageBox.Show(string.Format(msg, db.Name), "solsaNex", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            int id = 0;
            using (var data = provider.Get<IDalService>().Create()) 
            {
                // The server id is read in its own short-lived data context, before the wait
                // dialog starts.
                id = data.GetDatabase(db.Id).ServerId;
            }
                

            provider.Get<IAsyncWaitService>().Create("Удаление базы данных", "Пожалуйста, подождите пока происходит удаление базы данных").Run(delegate
            {
                // A connection is opened even for a local database, though no request is then sent
                // on it.
                using (var client = provider.Get<IApiService>().Connect())
                {
                    try
                    {
                        // A local database has no server copy (its ServerId is 0), so only a
                        // server database is deleted on the server.
                        if (!(db is SmsLocalDatabase))
                            client.DeleteDatabase(new DeleteDatabaseRequest
                            {
                                Id = id
                            });
                        // remove local database
                        provider.Get<IGuiService>().Invoke(delegate
                        {
                            using (var data = provider.Get<IDalService>().CreateTransaction())
                            {
                                // The panel and notification steps below run only after this
                                // delete and Commit return without throwing.
                                data.DeleteDatabase(db.Id);
                                data.Commit();
                            }

                            service.Remove(db);
                            provider.Get<INotificationService>().Notify("База данных успешно удалена", 4000);
                        });
                    }
                    catch (Exception ex)
                    {
                        provider.Get<IGuiService>().Invoke(delegate
                        {
                            // The failure is reported on the GUI thread too, showing only the
                            // exception message.
                            provider.Get<INotificationService>().Error("Ошибка: " + ex.Message, 4000);
                        });
                    }
                }
            });
        }
    }
}
