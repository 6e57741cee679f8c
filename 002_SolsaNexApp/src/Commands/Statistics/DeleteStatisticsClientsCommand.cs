/*
 * Removes client database entries whose phone matches the statistics selection. Execute reads the
 * current send item and task from IStatisticsService; a selected item takes priority, otherwise
 * the whole task is used, and with neither nothing happens. Each path deletes inside one
 * DataAccessor transaction, commits, then reloads DatabasePanelService and shows a notification.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using SolsaNex.Core.Services.Commands;
using SolsaNex.Core;
using SolsaNex.App.Services.Statistics;
using SolsaNex.Dal;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Databases;
using SolsaNex.Core.Services.Gui;

namespace SolsaNex.App.Commands.Statistics
{
    public class DeleteStatisticsClientsCommand : ICommand
    {
        #region ICommand Members

        public Image Icon
        {
            get { return App.Properties.Resource.base_delete; }
        }

        public string Name
        {
            get { return "DeleteStatisticsClients"; }
        }

        public string Text
        {
            get { return "Удалить клиентов из базы"; }
        }

        public void Execute(Core.IServiceProvider provider)
        {
            SendItem item = provider.Get<IStatisticsService>().CurrentItem;
            SendTask task = provider.Get<IStatisticsService>().CurrentTask;

            if (item != null)
            {
                DeleteItem(item, provider);
            }
            else if (task != null)
            {
                DeleteTask(task, provider);
            }
        }

        /// <summary>
        /// For every send item of the task, each database entry with that item's phone is deleted
        /// by phone, and one Commit covers the whole task; a task of 3 items matching 2 entries
        /// each makes 6 DeleteDatabaseItem calls before committing.
        /// </summary>
        private void DeleteTask(SendTask task, Core.IServiceProvider provider)
        {
            using (DataAccessor accessor = provider.Get<IDalService>().CreateTransaction())
            {
                foreach (var item in accessor.GetSendItems(task.Id))
                {
                    foreach (var client in accessor.GetDatabaseItemsByPhone(item.Phone))
                    {
                        accessor.DeleteDatabaseItem(client.Phone);
                    }
                }

                accessor.Commit();
            }

            // The panel reloads only after the accessor is disposed, so it reads the committed
            // state; an exception earlier skips both the reload and the notice.
            provider.Get<DatabasePanelService>().Reload();

            provider.Get<INotificationService>().Notify("Клиенты были усешно удалены из базы данных", 4000);
        }

        private void DeleteItem(SendItem item, Core.IServiceProvider provider)
        {
            using (DataAccessor accessor = provider.Get<IDalService>().CreateTransaction())
            {
                foreach (var client in accessor.GetDatabaseItemsByPhone(item.Phone))
                {
                    // Here the entry object itself is passed to Delete with false, unlike the
                    // phone-based call used for a whole task.
                    accessor.Delete(client, false);
                }

                accessor.Commit();
            }

            provider.Get<DatabasePanelService>().Reload();
            provider.Get<INotificationService>().Notify("Клиент был усешно удален из базы данных", 4000);
        }

        #endregion
    }
}
