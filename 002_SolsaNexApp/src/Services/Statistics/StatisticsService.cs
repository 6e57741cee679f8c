/*
 * Drives the statistics page: the menu control owns the current StatisticsFilter, and each change
 * it reports makes the service re-raise FilterChanged and rebuild the view. Reload reads the send
 * tasks in the filter's date range, fetches each task's items, keeps those that pass both the
 * status and the delivery filter, then hands the view the tasks grouped by calendar day along with
 * a map from task Id to kept items. Most other members pass straight through to the view. The
 * view-node classes flatten tasks and items into one row shape whose KeyId and ParentId link each
 * item row to its task row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolsaNex.Core;
using System.Windows.Forms;
using SolsaNex.Dal;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Pages.Statistics.Gui;

namespace SolsaNex.App.Services.Statistics
{
    /// <summary>
    /// DateMin and DateMax go unchanged to GetSendTasks, which decides whether the bounds are
    /// inclusive.
    /// </summary>
    public class StatisticsFilter
    {
        public DateTime DateMin { get; set; }
        public DateTime DateMax { get; set; }
        public StatisticsStatus Status { get; set; }
        public StatisticsDelivery Delivery { get; set; }
    }

    public class StatisticsService : IStatisticsService
    {
        public StatisticsService(MenuUserControl menu, MainUserControl view, SolsaNex.Core.IServiceProvider provider)
        {
            this.Menu = menu;
            this.View = view;
            this.Provider = provider;

            // Because of this subscription every filter change reloads the view; Initialize is
            // still needed for the first load.
            this.Menu.Changed+=new StatisticsFilterEventHandler(Menu_Changed);
        }

        #region IService Members

        public string Name
        {
            get { return "Statistics"; }
        }

        #endregion

        #region IStatisticsService Members

        public event StatisticsFilterEventHandler FilterChanged;

        public StatisticsFilter Filter
        {
            // Read live from the menu on each access; the service keeps no copy of the filter.
            get { return this.Menu.Filter; }
        }

        #endregion

        #region Private Members

        SolsaNex.Core.IServiceProvider Provider
        {
            get;
            set;
        }

        internal MenuUserControl Menu
        {
            get;
            private set;
        }

        internal MainUserControl View
        {
            get;
            private set;
        }


        #endregion

        #region Menu Events

        void Menu_Changed(StatisticsFilter filter)
        {
            // FilterChanged subscribers run before the reload, so they see the new filter while
            // the view still shows the old data.
            if (FilterChanged != null)
                FilterChanged(filter);

            this.Reload();
        }

        #endregion

        #region IStatisticsService Members


        #region Private Methods

        private void Reload()
        {
            // One DAL session covers the task query and every per-task item query, which is one
            // GetSendItems call for each task.
            using (var dal = this.Provider.Get<IDalService>().Create())
            {
                StatisticsFilter filter = this.Filter;

                List<SendTask> orderedTasks = dal.GetSendTasks(filter.DateMin, filter.DateMax);
                Dictionary<int, List<SendItem>> dicitems = new Dictionary<int, List<SendItem>>();
                foreach (SendTask task in orderedTasks)
                {
                    List<SendItem> taskItems = new List<SendItem>();
                    List<SendItem> items = dal.GetSendItems(task.Id);
                    foreach (SendItem item in items)
                    {
                        // A single flag lets either filter exclude the item, so the status and
                        // delivery filters combine with AND.
                        bool toSkip = false;

                        //Отправлено/Не отправлено
                        if (filter.Status != StatisticsStatus.All)
                        {
                            // Success keeps only Sended items. Any other value except All
                            // keeps everything else.
                            if (filter.Status == StatisticsStatus.Success)
                            {
                                if (item.State != (int)SendItemStatus.Sended)
                                    toSkip = true;
                            }
                            else
                            {
                                if (item.State == (int)SendItemStatus.Sended)
                                    toSkip = true;
                            }
                        }

                        //Доставлено/Не доставлено
                        if (filter.Delivery != StatisticsDelivery.All)
                        {
                            // Unknown delivery is excluded by neither branch, so those items
                            // appear under Delivered and under the opposite filter alike. Send
                            // counts only against Delivered.
                            if (filter.Delivery == StatisticsDelivery.Delivered)
                            {
                                if (item.Delivery == (int)SendItemDelivery.Expired ||
                                   item.Delivery == (int)SendItemDelivery.NotDelivered ||
                                   item.Delivery == (int)SendItemDelivery.Send)
                                    toSkip = true;
                            }
                            else
                            {
                                // PartlyDelivered counts as delivered here, matching the text the
                                // item row shows for it.
                                if (item.Delivery == (int)SendItemDelivery.Delivered ||
                                   item.Delivery == (int)SendItemDelivery.PartlyDelivered)
                                    toSkip = true;
                            }
                        }

                        if (!toSkip)
                            taskItems.Add(item);
                    }

                    // Every task gets an entry even when all its items are filtered out, so the
                    // task still appears in its day group with an empty list.
                    dicitems[task.Id] = taskItems;
                }

                // Tasks are grouped by the date part of When and the groups are sorted ascending;
                // tasks at 09:00 and 18:30 on one day share a group keyed by that day's midnight,
                // and keep the order GetSendTasks returned.
                var col = orderedTasks.GroupBy(t => t.When.Date)
                            .OrderBy(t => t.Key)
                            .ToList();


                // Clearing first makes a reload replace the groups instead of appending to them.
                this.View.ClearGroups();
                foreach (var i in col)
                    this.View.AddGroup(i.Key, i.ToList(), dicitems);
            }
        }

        #endregion


        #endregion

        #region IStatisticsService Members

        public void Initialize()
        {
            this.Reload();
        }

        public SendItem CurrentItem
        {
            get { return this.View.CurrentItem; }
        }

        public SendTask CurrentTask
        {
            get { return this.View.CurrentTask; }
        }

        public SendItem[] GetTaskItems(SendTask task)
        {
            return this.View.GetTaskItems(task);
        }

        public void RefreshCurrent()
        {
            this.View.RefreshCurrent();
        }

        /// <summary>
        /// Both Remove overloads only change the view; no DAL call is made here.
        /// </summary>
        public void Remove(SendTask task)
        {
            this.View.Remove(task);
        }

        public void Remove(SendItem item)
        {
            this.View.Remove(item);
        }

        #endregion
    }

    #region Data

    #region StatisticsViewNode

    /// <summary>
    /// Base row shared by task and item rows: KeyId and ParentId form the tree, and task rows use
    /// ParentId 0.
    /// </summary>
    public class StatisticsViewNode
    {
        public virtual int KeyId { get; set; }
        public virtual int ParentId { get; set; }
        public virtual int Type { get; set; }
        public virtual string Sendings { get; set; }
        public virtual string Status { get; set; }
        public virtual string Delivery { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual string Message { get; set; }
    }

    public class StatisticsItemViewNode : StatisticsViewNode
    {
        public override int ParentId
        {
            // Equals the KeyId of the owning task's row: an item of task 15 gives 2000000000 + 15
            // = 2000000015.
            get { return 2000000000 + this.Item.Task; }
        }

        public override int KeyId
        {
            get { return this.Item.Id; }
        }

        public override int Type
        {
            get { return 0; }
        }

        public override string Sendings
        {
            get { return this.Item.Phone; }
        }

        public override string Status
        {
            // Sent items show the Delivery text, or the plain sent label when Delivery is empty in
            // the Send state; unsent items show the error label, with Item.Error appended when it
            // has non-whitespace text.
            get 
            {
                if (this.Item.State == (int)SendItemStatus.Sended)
                {
                    if (this.Delivery == "")
                        return "Отправлено";

                    return this.Delivery;
                }
                else if (!string.IsNullOrWhiteSpace(this.Item.Error))
                    return "Ошибка: " + this.Item.Error;

                return "Ошибка";
            }
        }

        public override string Delivery
        {
            get 
            {
                switch ((SendItemDelivery)this.Item.Delivery)
                {
                    case SendItemDelivery.Unknown:
                        return "Не известно";
                    case SendItemDelivery.Delivered:
                    case SendItemDelivery.PartlyDelivered:
                        return "Доставлено";
                    case SendItemDelivery.NotDelivered:
                    case SendItemDelivery.Expired:
                        return "Не доставлено";
                    case SendItemDelivery.Send:
                        return "";
                    default:
                        // Any value outside the listed cases shows ???.
                        return "???";
                }
            }
        }

        public override DateTime Date
        {
            get { return this.Item.FinalizedDate; }
        }

        public override string Message
        {
            get { return this.Item.Message; }
            // Assignments are discarded; the text always comes from Item.
            set { }
        }

        public SendItem Item { get; set; }
    }

    public class StatisticsTaskViewNode : StatisticsViewNode
    {
        public override int ParentId
        {
            get { return 0; }
        }

        public override int KeyId
        {
            // Task Id 15 gives KeyId 2000000015, the same value its item rows return as ParentId.
            get { return 2000000000 + this.Task.Id; }
        }

        public override int Type
        {
            get { return this.Task.Type; }
        }

        public override string Sendings
        {
            get { return this.Task.Name; }
        }

        /// <summary>
        /// Status, Delivery and Message on task rows are stored as assigned, not derived from Task.
        /// </summary>
        public override string Status { get; set; }

        public override string Delivery { get; set; }

        public override DateTime Date
        {
            get { return this.Task.When; }
        }

        public override string Message { get; set; }

        public SendTask Task { get; set; }
    }

    #endregion

    #endregion
}
