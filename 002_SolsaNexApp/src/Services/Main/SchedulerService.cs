/*
 * Drives the list of scheduled mailings. The constructor subscribes to the view's edit and delete
 * commands, which run the matching command object with the provider, and passes the view's
 * CurrentChanged on to this service's own event. Reload fills the view with tasks from the data
 * layer, starting today or now depending on a setting. Change and Remove write one task and commit
 * before adjusting only that task in the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using SolsaNex.App.Pages.Main.Gui;
using SolsaNex.App.Commands.Main;

namespace SolsaNex.App.Services.Main
{
    using Core;
    using SolsaNex.Dal;
    using SolsaNex.App.Services.Data;
    using SolsaNex.App.Services.ApplicationSettings;

    internal class SchedulerService : ISchedulerService
    {
        public SchedulerService(SchedulerUserControl view, IServiceProvider provider)
        {
            this.View = view;
            this.Provider = provider;

            this.View.EditCommand += new EventHandler(View_EditCommand);
            this.View.DeleteCommand += new EventHandler(View_DeleteCommand);
            // The lambda reads the event when it fires, so subscribers added after construction
            // still get changes; with none, nothing happens.
            this.View.CurrentChanged += task => { if (CurrentChanged != null) CurrentChanged(task); };
        }

        private void View_DeleteCommand(object sender, EventArgs e)
        {
            var command = new DeleteScheduledTaskCommand();
            command.Execute(Provider);
        }

        private void View_EditCommand(object sender, EventArgs e)
        {
            var command = new EditScheduledTaskCommand();
            command.Execute(Provider);
        }

        public SchedulerUserControl View { get; set; }
        public IServiceProvider Provider { get; set; }
        public string Name { get { return "Scheduler"; } }

        public void Initialize()
        {
            Reload();
        }

        private List<SendTask> LoadTasks()
        {
             bool showAlreadTodayTasks = Provider.Get<IApplicationSettingsService>().Settings.ShowScheduledTaskThatAlreadySendedToday;
                
             using (DataAccessor dal = Provider.Get<IDalService>().Create())
             {
                 // With the setting on, tasks from midnight today are listed, including ones
                 // already sent today; with it off, only tasks from this moment on.
                 DateTime from = showAlreadTodayTasks ? DateTime.Today : DateTime.Now;
                 DateTime to = DateTime.MaxValue;

                 return dal.GetSendTasks(from, to);
             }
        }

        public SendTask Current
        {
            get { return View.Current; }
        }

        public void Change(SendTask current)
        {
            using (DataAccessor dal = Provider.Get<IDalService>().Create())
            {
                // The store is written and committed before the view is touched, so a throw here
                // leaves the view as it was.
                dal.Update(current);
                dal.Commit();
            }

            View.ReasignDate(current);
        }

        public void Remove(SendTask current)
        {
            using (DataAccessor dal = Provider.Get<IDalService>().Create())
            {
                dal.Delete(current);
                dal.Commit();
            }

            View.RemoveGroup(current);
        }

        public event SendTaskEventHandler CurrentChanged;

        public void Reload()
        {
            var tasks = LoadTasks();
            View.Reload(tasks);
        }
    }
}
