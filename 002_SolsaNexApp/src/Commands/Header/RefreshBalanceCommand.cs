/*
 * Runs the balance update on a background thread and reports any failure as a notification.
 */
using System;
using System.Threading;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Commands.Header
{
    /// <summary>
    /// Header's "Обновить": fetches the balance off the GUI thread.
    /// </summary>
    public class RefreshBalanceCommand : CommandBase
    {
        public RefreshBalanceCommand()
            : base("RefreshBalanceCommand", "Обновить", null)
        {
        }

        public override void Execute(IServiceProvider provider)
        {
            // A background thread does not keep the process alive on exit.
            new Thread(() =>
            {
                try
                {
                    new UpdateBalanceTask(provider).Execute();
                }
                catch (Exception ex)
                {
                    // The error is shown through the GUI service's Invoke, since the failure is
                    // caught on the worker thread.
                    provider.Get<IGuiService>().Invoke(() => provider.Get<INotificationService>().Error("Ошибка: " + ex.Message, 4000));
                }
            }) { IsBackground = true }.Start();
        }
    }
}
