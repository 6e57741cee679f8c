using System;
using System.Collections.Generic;
using System.Threading;
using SolsaNex.App.Services.ApplicationSettings;
using SolsaNex.App.Services.Server;
using SolsaNex.Core.Services.Gui;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Services.Login
{
    /// <summary>
    /// Logs in with the saved login and password and runs the registered tasks off the GUI thread.
    /// </summary>
    internal class LoginService : ILoginService
    {
        public LoginService(IServiceProvider provider)
        {
            Provider = provider;
            Tasks = new List<ILoginTask>();
        }

        private IServiceProvider Provider { get; set; }
        private List<ILoginTask> Tasks { get; set; }

        public string Name
        {
            get { return "Login"; }
        }

        public void Register(ILoginTask task)
        {
            Tasks.Add(task);
        }

        /// <summary>
        /// Returns the worker thread, which stops at the first failing task and reports it.
        /// </summary>
        public Thread Login()
        {
            var settings = Provider.Get<IApplicationSettingsService>().Settings;
            var api = Provider.Get<ApiService>();
            api.Login = settings.Login;
            api.Password = settings.Password;
            var thread = new Thread(() =>
            {
                try
                {
                    foreach (var task in Tasks)
                        task.Execute();
                }
                catch (Exception ex)
                {
                    // A task's own Invoke may wrap the failure; the innermost message is shown.
                    Provider.Get<IGuiService>().Invoke(() => Provider.Get<INotificationService>().Error("Ошибка: " + ex.GetBaseException().Message, 4000));
                }
            }) { IsBackground = true };
            thread.Start();
            return thread;
        }
    }
}
