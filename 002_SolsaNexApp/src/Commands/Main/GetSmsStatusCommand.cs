/*
 * Refreshes the delivery statuses of the send items of the task selected in statistics. On a
 * background waiter it sends all their server ids in one status request. Each returned state is
 * mapped onto the matching item's Delivery, along with its FinalizedDate when a time is given.
 * Every item is then saved in one transaction, and the statistics view is refreshed on the GUI
 * thread; errors are shown as a notification.
 */
using System;
using System.Linq;
using System.Drawing;
using SolsaNex.Api;
using SolsaNex.Dal;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Core;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Server;
using SolsaNex.App.Properties;
using SolsaNex.App.Services.Async;
using SolsaNex.App.Services.Statistics;

namespace SolsaNex.App.Commands.Main
{
    public class GetSmsStatusCommand : ICommand
    {
        #region ICommand Members

        public Image Icon
        {
            get { return Resource.mailing_list_status; }
        }

        public string Name
        {
            get { return "GetSmsStatus"; }
        }

        public string Text
        {
            get { return "Получить статус"; }
        }

        public void Execute(SolsaNex.Core.IServiceProvider provider)
        {
            var task = provider.Get<IStatisticsService>().CurrentTask;
            if (task == null)
                return;
            
            // Items are read on the calling thread before the waiter starts, and the worker then
            // changes these same objects in place.
            var items = provider.Get<IStatisticsService>().GetTaskItems(task);
            provider.Get<IAsyncWaitService>().Create("Подождите", "Обновляем информацию с сервера").Run(() =>
            {
                // The client's using block wraps the try, so the client is disposed whether the
                // request succeeds or fails.
                using (SmsClient client = provider.Get<IApiService>().Connect())
                {
                    try
                    {
                        var request = new SmsStatusRequest();
                        foreach (var item in items)
                            request.SmsIds.Add(item.ServerId);

                        var statuses = client.GetSmsStatus(request);

                        foreach (var status in statuses.Statuses)
                        {
                            // Statuses whose id matches no item are ignored, and a duplicate id
                            // updates only the first item. Items with no returned status keep
                            // their old values but are still saved below.
                            var smsItem = items.Where(s => s.ServerId == status.Id).FirstOrDefault();
                            if (smsItem != null)
                            {
                                smsItem.Delivery = (int)GetDeliveryStatus(status.State);
                                // A MinValue time means no time was reported, so the existing
                                // finalized date is kept.
                                if (status.Time != DateTime.MinValue)
                                    smsItem.FinalizedDate = status.Time;
                            }
                        }

                        // All items, changed or not, are written in one transaction that takes
                        // effect at Commit.
                        using (var dal = provider.Get<IDalService>().CreateTransaction())
                        {
                            foreach (var item in items)
                                dal.Update(item);
                            dal.Commit();
                        }

                        provider.Get<IGuiService>().Invoke(() => 
                        {
                            // The view is refreshed only after the commit, so it reloads the
                            // values that were just saved.
                            provider.Get<IStatisticsService>().RefreshCurrent();
                            provider.Get<INotificationService>().Notify("Статус сообщений успешно обновлен", 4000);
                        });
                    }
                    catch (Exception ex)
                    {
                        provider.Get<Core.Services.Gui.IGuiService>().Invoke(() => provider.Get<Core.Services.Gui.INotificationService>().Error("Ошибка: " + ex.Message, 4000));
                    }
                }
            });
        }

        /// <summary>
        /// Gateway state strings are matched without regard to case or surrounding spaces, so "
        /// Deliver " maps to Delivered; any other value maps to Unknown.
        /// </summary>
        private SendItemDelivery GetDeliveryStatus(string str)
        {
            switch (str.ToLower().Trim())
            {
                case "send":
                    return SendItemDelivery.Send;

                case "not_deliver":
                    return SendItemDelivery.NotDelivered;

                case "expired":
                    return SendItemDelivery.Expired;

                case "deliver":
                    return SendItemDelivery.Delivered;

                case "partly_deliver":
                    return SendItemDelivery.PartlyDelivered;
            }

            return SendItemDelivery.Unknown;
        }

        #endregion
    }
}
