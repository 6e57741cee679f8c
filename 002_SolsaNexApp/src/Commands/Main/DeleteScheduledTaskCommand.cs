/*
 * Deletes the currently selected scheduled mailing. On a background waiter it reads the task's
 * send items from local storage and asks the server to delete the scheduled copies, identified by
 * each item's ServerTurn. It then removes the task from the scheduler service and shows a notice
 * on the GUI thread, and refreshes the balance. Any exception along the way is shown as an error
 * notification, and in that case the scheduler entry is removed only if the failure came after the
 * removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.Api;
using SolsaNex.Dal;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Core;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Server;
using SolsaNex.App.Services.Main;
using SolsaNex.App.Services.Async;
using SolsaNex.App.Services.Statistics;

using System.Drawing;
using SolsaNex.App.Properties;

namespace SolsaNex.App.Commands.Main
{
    public class DeleteScheduledTaskCommand
    {
        #region ICommand Members

        public Image Icon
        {
            get { return Resource.AddFile; }
        }

        public string Name
        {
            get { return "DeleteScheduledTask"; }
        }

        public string Text
        {
            get { return "Удалить"; }
        }

        public void Execute(SolsaNex.Core.IServiceProvider provider)
        {
            var task = provider.Get<ISchedulerService>().Current;
            // With no task selected, the command returns before any waiter is created.
            if (task == null)
                return;

            IWaiter waiter = provider.Get<IAsyncWaitService>().Create("Удаление запланированной рассылки", "Пожалуйста, подождите пока рассылка удаляется на сервере");
            waiter.Run(() =>
            {
                try
                {
                    // Both connections are disposed before the GUI update, so the scheduler entry
                    // is removed only after DeleteScheduled has returned without throwing.
                    using (var dal = provider.Get<IDalService>().Create())
                    using (var api = provider.Get<IApiService>().Connect())
                    {
                        var smsItems = dal.GetSendItems(task.Id);
                        var request = new DeleteScheduledRequest()
                        {
                            Ids = smsItems.Select(s => s.ServerTurn).ToList()
                        };
                        api.DeleteScheduled(request);
                    }
                    // Delete scheduller item
                    provider.Get<IGuiService>().Invoke(() =>
                    {
                        provider.Get<ISchedulerService>().Remove(task);
                        provider.Get<INotificationService>().Notify("Рассылка успешно удалена", 4000);
                    });
                    // This runs on the worker thread; if it fails, the catch below reports the
                    // error even though the server deletion has already succeeded.
                    new UpdateBalanceTask(provider).Execute();
                }
                catch (Exception ex)
                {
                    provider.Get<IGuiService>().Invoke(() => provider.Get<INotificationService>().Error("Ошибка: " + ex.Message, 4000));
                }
            });
        }

        #endregion
    }
}
