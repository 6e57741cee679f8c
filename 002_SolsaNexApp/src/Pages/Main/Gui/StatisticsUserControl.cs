using System;
using System.Linq;
using DevExpress.XtraEditors;
using System.Threading;
using System.Windows.Forms;
using SolsaNex.App.Services;
using SolsaNex.App.Services.Data;
using SolsaNex.Core;
using SolsaNex.Dal;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Main.Gui
{
    public partial class StatisticsUserControl : XtraUserControl
    {                                         
        /// <summary>
        /// Dashboard panel that fills its labels once on construction, then refreshes them from a
        /// background thread every five seconds while not in design mode, until it is disposed.
        /// </summary>
        public StatisticsUserControl(IServiceProvider provider)
        {
            InitializeComponent();
            UpdateInfo(provider);
            if (!DesignMode)
            {
                new Thread(() => 
                { 
                    var counter = 0;
                    while (!IsDisposed)
                    {
                        try
                        {
                            // A pass runs only while the control has a handle, so its labels are
                            // set through Invoke. The first such pass (counter 0) and every sixth
                            // one after it reload server statistics, so with a five-second sleep
                            // that is every 30 seconds. The constructor's first call never does.
                            if (IsHandleCreated) UpdateInfo(provider, counter++ % 6 == 0);
                            
                        }
                        catch (Exception ex)
                        { }
                        Thread.Sleep(5000); 
                    } 
                })
                { IsBackground = true }.Start();
            }
        }

        private void UpdateInfo(IServiceProvider provider, bool includeServerInfo = false)
        {
            try
            {
                using (var dal = provider.Get<IDalService>().Create())
                {
                    var dayList = dal.GetSendTasks(DateTime.Today, DateTime.Today.AddDays(1));
                    var total = dayList.Sum(task => dal.GetSendItems(task.Id).Count);
                    var todayBirthdays = dal.GetBirthdayCount(DateTime.Today);
                    var scheduled = dal.GetSendTasks(DateTime.Now, DateTime.MaxValue).OrderBy(d => d.When).ToList();
                    var planedCount =  dal.GetSendTasks(DateTime.Now, DateTime.MaxValue).Count;
                    var locDbs = dal.GetDatabaseList(DbType.Local).Count;
                    var syncDbs = dal.GetDatabaseList(DbType.Server).Count;

                    try
                    {
                        // A failure here is caught on its own, so the local counts below are still
                        // shown.
                        if (includeServerInfo) new UpdateServerStatisticsTask(provider).Execute();
                    }
                    catch { Console.WriteLine("woops"); }  

                    var exec = new EventHandler((sender, args) =>
                            {
                                _todaySend.Text = "" + total + " смс";
                                _todayBirthday.Text = "" + todayBirthdays;
                                _planedCount.Text = "" + planedCount;
                                // Shows only whole days and hours. For example, 1 day 5 h 40 min
                                // shows "1 д 5 ч", and anything under an hour shows "0 д 0 ч".
                                _nextSendingIn.Text = scheduled.FirstOrDefault() == null ? "нет" : String.Format("{0} д {1} ч", (scheduled.First().When - DateTime.Now).Days, (scheduled.First().When - DateTime.Now).Hours);
                                // Reads the static list from the last server reload, so passes
                                // that skip the reload show the older count.
                                _databasesOnServer.Text = "" + UpdateServerStatisticsTask.Databases.Count;
                                _localBases.Text = "" + locDbs;
                                _syncDatabases.Text = "" + syncDbs;
                            });
                    // Labels may only be set on the UI thread. Invoke blocks the background loop
                    // until they are set.
                    if (InvokeRequired) Invoke(exec);
                    else exec(this, EventArgs.Empty);
                    
                }
            }
            catch
            {
                var fail = new EventHandler((sender, args) => _todaySend.Text = "Ошибка");
                if (InvokeRequired) Invoke(fail);
                else fail(this, EventArgs.Empty);
            }
        }
    }
}
