/*
 * Deletes the selected statistics record, either one send item or, when no item is selected, the
 * whole send task, first from storage and then from IStatisticsService's in-memory list. The Core
 * alias lets Core.IServiceProvider name the provider type from SolsaNex.Core.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Statistics;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Dal;
using SolsaNex.Core.Services.Gui;
using Core = SolsaNex.Core;

namespace SolsaNex.App.Commands.Statistics
{
    public class DeleteStatisticsCommand : ICommand
    {
        #region ICommand Members

        public Image Icon
        {
            get { return App.Properties.Resource.mailing_list_delete; }
        }

        public string Name
        {
            get { return "DeleteStatistics"; }
        }

        public string Text
        {
            get { return "Удалить выбранные записи"; }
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

        private void DeleteTask(SendTask task, Core.IServiceProvider provider)
        {
            using (DataAccessor accessor = provider.Get<IDalService>().CreateTransaction())
            {
                // Storage is changed and committed first; IStatisticsService is updated only
                // afterwards, so a failure in the transaction leaves the shown list as it was.
                accessor.Delete(task);

                accessor.Commit();
            }

            // Remove drops the task from the service's list and RefreshCurrent then updates the
            // current view; DeleteItem follows the same order for a single item.
            provider.Get<IStatisticsService>().Remove(task);
            provider.Get<IStatisticsService>().RefreshCurrent();
        }

        private void DeleteItem(SendItem item,  Core.IServiceProvider provider)
        {
            using (DataAccessor accessor = provider.Get<IDalService>().CreateTransaction())
            {
                accessor.Delete(item);

                accessor.Commit();
            }

            provider.Get<IStatisticsService>().Remove(item);
            provider.Get<IStatisticsService>().RefreshCurrent();
        }

        #endregion
    }
}
