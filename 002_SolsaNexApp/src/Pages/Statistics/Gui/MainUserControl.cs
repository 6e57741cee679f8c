/*
 * Fills a read-only grid from days of send tasks and their items, and keeps each task's item list
 * in _items so that task rows can be summed and items fetched again. AddGroup appends a day row
 * followed by each task and its items; Fill writes a row's cells from its node and works out a
 * task's sent and delivered counts from _items. The Remove methods drop the matching rows together
 * with their entries in _items. CurrentTask walks upward from the selected row, so rows must stay
 * in the order AddGroup writes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Services.Statistics;
using SolsaNex.Dal;

namespace SolsaNex.App.Pages.Statistics.Gui
{
    /// <summary>
    /// The statistics tree as a grid: a row per day, below it its tasks and below each task its
    /// items, indented by level. A task or item row keeps its view node in Tag; a day row keeps none.
    /// </summary>
    public class MainUserControl : UserControl
    {
        /// <summary>
        /// Pixels of left padding per level: a task row, at level 1, is indented 20 and an item
        /// row, at level 2, is indented 40.
        /// </summary>
        private const int Indent = 20;

        private readonly DataGridView _grid;
        /// <summary>
        /// Maps a task Id to the item list AddGroup was given for it; Fill, GetTaskItems and both
        /// Remove methods read it.
        /// </summary>
        private readonly Dictionary<int, List<SendItem>> _items = new Dictionary<int, List<SendItem>>();

        public MainUserControl()
        {
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = SystemColors.Window
            };
            // The column order here must match the order of values passed to SetValues in Fill.
            _grid.Columns.Add("Sendings", "Рассылка");
            _grid.Columns.Add("Status", "Статус");
            _grid.Columns.Add("Delivery", "Доставка");
            _grid.Columns.Add("Date", "Дата");
            _grid.Columns.Add("Message", "Сообщение");
            this.Controls.Add(_grid);
        }

        public SendItem CurrentItem
        {
            get
            {
                // Only an item row yields an item; task rows and day rows give null.
                var node = _grid.CurrentRow == null ? null : _grid.CurrentRow.Tag as StatisticsItemViewNode;
                return node == null ? null : node.Item;
            }
        }

        /// <summary>
        /// The selected task, or the task of the selected item: the nearest task row above it.
        /// </summary>
        public SendTask CurrentTask
        {
            get
            {
                // A day row has no Tag, so selecting a day yields no task.
                if (_grid.CurrentRow == null || _grid.CurrentRow.Tag == null)
                    return null;

                // Example: with rows day, task A, item a1 and item a2, selecting a2 at index 3
                // checks indexes 3 and 2, which hold items, and returns A from index 1.
                for (int i = _grid.CurrentRow.Index; i >= 0; i--)
                {
                    var node = _grid.Rows[i].Tag as StatisticsTaskViewNode;
                    if (node != null)
                        return node.Task;
                }
                return null;
            }
        }

        public void ClearGroups()
        {
            _grid.Rows.Clear();
            // The lists are dropped too, so a later Fill never sums items from an earlier load.
            _items.Clear();
        }

        public void AddGroup(DateTime day, List<SendTask> tasks, Dictionary<int, List<SendItem>> items)
        {
            // The single value goes into the first column; the index that Add returns locates the
            // new row.
            var dayRow = _grid.Rows[_grid.Rows.Add(day.ToShortDateString())];
            dayRow.DefaultCellStyle.Font = new Font(_grid.Font, FontStyle.Bold);

            foreach (SendTask task in tasks)
            {
                // The items dictionary needs an entry for every task, or the lookup throws; a task
                // Id that appears again replaces the list stored for it earlier.
                _items[task.Id] = items[task.Id];
                // The list is stored before the task row is added because AddRow calls Fill, which
                // sums that list.
                AddRow(new StatisticsTaskViewNode { Task = task }, 1);
                foreach (SendItem item in items[task.Id])
                    AddRow(new StatisticsItemViewNode { Item = item }, 2);
            }
        }

        public SendItem[] GetTaskItems(SendTask task)
        {
            // Throws KeyNotFoundException for a task that is not shown.
            return _items[task.Id].ToArray();
        }

        /// <summary>
        /// Rewrites every row from its node, so changed items and their tasks' sums show.
        /// </summary>
        public void RefreshCurrent()
        {
            // Day rows are included here, but Fill leaves them unchanged.
            foreach (DataGridViewRow row in _grid.Rows)
                Fill(row);
        }

        public void Remove(SendTask task)
        {
            _items.Remove(task.Id);
            // Task rows are matched by reference, and item rows by their Task field being equal to
            // the task's Id. The day row stays, even if it is left empty.
            RemoveRows(node => (node is StatisticsTaskViewNode && ((StatisticsTaskViewNode)node).Task == task)
                || (node is StatisticsItemViewNode && ((StatisticsItemViewNode)node).Item.Task == task.Id));
        }

        public void Remove(SendItem item)
        {
            // The item's Task field is the task Id key. The task row keeps its old sums until
            // RefreshCurrent runs Fill again.
            _items[item.Task].Remove(item);
            RemoveRows(node => node is StatisticsItemViewNode && ((StatisticsItemViewNode)node).Item == item);
        }

        private void RemoveRows(Func<StatisticsViewNode, bool> match)
        {
            // The matches are collected into a list first, because removing rows while enumerating
            // the collection would change it during iteration; day rows, with a null Tag, are
            // skipped.
            var rows = _grid.Rows.Cast<DataGridViewRow>().Where(r => r.Tag != null && match((StatisticsViewNode)r.Tag)).ToList();
            foreach (var row in rows)
                _grid.Rows.Remove(row);
        }

        private void AddRow(StatisticsViewNode node, int level)
        {
            var row = _grid.Rows[_grid.Rows.Add()];
            row.Tag = node;
            // Only the first cell is indented, so the tree shape shows in the Sendings column
            // alone.
            row.Cells[0].Style.Padding = new Padding(level * Indent, 0, 0, 0);
            Fill(row);
        }

        /// <summary>
        /// A task row sums up its items: how many were sent and how many delivered of all shown.
        /// </summary>
        private void Fill(DataGridViewRow row)
        {
            // Day rows have no node and keep the date they were given.
            var node = row.Tag as StatisticsViewNode;
            if (node == null)
                return;

            var taskNode = node as StatisticsTaskViewNode;
            if (taskNode != null)
            {
                var items = _items[taskNode.Task.Id];
                // Example: of three items, two in the Sended state give "Отправлено 2 из 3".
                taskNode.Status = string.Format("Отправлено {0} из {1}", items.Count(i => i.State == (int)SendItemStatus.Sended), items.Count);
                // A throwaway item node is built for each item so that its Delivery text can be
                // reused; items whose text equals "Доставлено" are counted.
                taskNode.Delivery = string.Format("Доставлено {0} из {1}", items.Count(i => new StatisticsItemViewNode { Item = i }.Delivery == "Доставлено"), items.Count);
                taskNode.Message = taskNode.Task.Message;
            }

            // A DateTime.MinValue date is shown as an empty cell; other dates use the "g" short
            // date and time pattern.
            row.SetValues(node.Sendings, node.Status, node.Delivery,
                node.Date == DateTime.MinValue ? "" : node.Date.ToString("g"), node.Message);
        }
    }
}
