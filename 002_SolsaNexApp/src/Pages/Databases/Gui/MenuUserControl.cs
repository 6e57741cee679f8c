/*
 * Builds the page's left menu: three ListViews list the server databases, the local databases and
 * a single stop-list entry, and each item's Tag holds a DatabaseView whose Name and Count fill its
 * two columns. The current database is kept in _current and changes only through Select, which
 * marks one item across all three lists and raises CurrentDbChanged when the database really
 * changes. _selecting keeps selections made in code from re-entering Select through
 * ItemSelectionChanged. Search counts arrive through UpdateFilteredRows and are matched to
 * databases by Id, including when UseServerList or UseLocalList reloads a list. Typing in the
 * search box only raises FilterChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Services.Databases;
using SolsaNex.Dal;

namespace SolsaNex.App.Pages.Databases.Gui
{
    /// <summary>
    /// The left menu of the page: a search box, the server databases, the local databases and the
    /// stop list, one of them selected at a time.
    /// </summary>
    public class MenuUserControl : UserControl
    {
        private readonly TextBox _filterEdit;
        private readonly ListView _serverList;
        private readonly ListView _localList;
        private readonly ListView _stopList;
        /// <summary>
        /// Created once and never reloaded; only its Total changes, through StopDatabaseCount.
        /// </summary>
        private readonly DatabaseView _stop;
        /// <summary>
        /// Starts empty, so FoundIn gives 0 until a search result arrives.
        /// </summary>
        private List<FilteredDatabase> _found;
        private SmsDatabase _current;
        /// <summary>
        /// Set while code changes item.Selected, so that ItemSelectionChanged does not treat those
        /// changes as user choices.
        /// </summary>
        private bool _selecting;

        public MenuUserControl()
        {
            _filterEdit = new TextBox();
            _filterEdit.TextChanged += (s, e) =>
            {
                if (FilterChanged != null)
                    FilterChanged(this, EventArgs.Empty);
            };
            _serverList = CreateList("Серверные базы");
            _localList = CreateList("Локальные базы");
            _stopList = CreateList("Стоп-лист");
            // The stop list is one fixed entry built here, not loaded like the other two lists.
            _stop = new DatabaseView { Database = new SmsStopDatabase { Id = 10000000, Name = "Стоп-лист" } };
            _stopList.Items.Add(CreateItem(_stop));
            _found = new List<FilteredDatabase>();

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(layout, new Label { Text = "Поиск по базам:", AutoSize = true }, SizeType.AutoSize, 0);
            AddRow(layout, _filterEdit, SizeType.AutoSize, 0);
            AddRow(layout, _serverList, SizeType.Percent, 50);
            AddRow(layout, _localList, SizeType.Percent, 50);
            // The server and local lists share the remaining height equally, and the stop list
            // keeps a fixed row of 52 pixels for its single item.
            AddRow(layout, _stopList, SizeType.Absolute, 52);
            Controls.Add(layout);
        }

        public event EventHandler CurrentDbChanged;
        public event EventHandler FilterChanged;

        public String Filter
        {
            get { return _filterEdit.Text; }
            set { _filterEdit.Text = value; }
        }

        /// <summary>
        /// Setting a database selects the listed one of the same kind and id, so a database from an
        /// earlier load selects its reloaded copy; one that is not listed changes nothing.
        /// </summary>
        public SmsDatabase SelectedDatabase
        {
            get { return _current; }
            set
            {
                if (value == null)
                {
                    Select(null);
                    return;
                }
                // Both the runtime type and the Id must match, so a server database and a local
                // database with the same Id are told apart.
                var view = Views.FirstOrDefault(v => v.Database.GetType() == value.GetType() && v.Database.Id == value.Id);
                if (view != null)
                    Select(view.Database);
            }
        }

        public int StopDatabaseCount
        {
            get { return _stop.Total; }
            set
            {
                _stop.Total = value;
                // Every item is redrawn so that the stop entry's count text picks up the new
                // total.
                RefreshLists();
            }
        }

        public void UseServerList(SmsServerDatabase[] databases)
        {
            UseList(_serverList, databases);
        }

        public void UseLocalList(SmsLocalDatabase[] databases)
        {
            UseList(_localList, databases);
        }

        /// <summary>
        /// Keeps the search result, so later list changes show its counts too.
        /// </summary>
        public void UpdateFilteredRows(List<FilteredDatabase> found)
        {
            _found = found;
            UpdateFilteredRows();
        }

        public void UpdateFilteredRows()
        {
            // Every listed view, the stop entry included, gets its count from FoundIn, which is 0
            // when the search result has no entry for its Id.
            foreach (var view in Views)
                view.Found = FoundIn(view.Database);
            RefreshLists();
        }

        public void SelectServer()
        {
            // Requires at least one listed server database and selects the first one; SelectLocal
            // does the same for the local list.
            Select(((DatabaseView)_serverList.Items[0].Tag).Database);
        }

        public void SelectLocal()
        {
            Select(((DatabaseView)_localList.Items[0].Tag).Database);
        }

        public void SelectStop()
        {
            Select(_stop.Database);
        }

        public void RefreshLists()
        {
            foreach (var item in Items)
                RefreshItem(item);
        }

        public void RefreshCurrentRow()
        {
            // Only items whose database is the current object by reference are redrawn.
            foreach (var item in Items.Where(i => ((DatabaseView)i.Tag).Database == _current))
                RefreshItem(item);
        }

        private IEnumerable<ListViewItem> Items
        {
            get
            {
                // Copied into an array in the order server, local, stop; an empty list contributes
                // nothing.
                return new[] { _serverList, _localList, _stopList }.SelectMany(l => l.Items.Cast<ListViewItem>()).ToArray();
            }
        }

        private IEnumerable<DatabaseView> Views
        {
            get { return Items.Select(i => (DatabaseView)i.Tag); }
        }

        private int FoundIn(SmsDatabase database)
        {
            // Uses the first entry with the database's Id, whatever the database's kind.
            var found = _found.Find(f => f.Id == database.Id);
            return found == null ? 0 : found.Found;
        }

        private void UseList(ListView list, SmsDatabase[] databases)
        {
            // Marking the current database below must not call Select. The comparison is by
            // reference, so a freshly loaded copy of the current database is not marked, and
            // _current is left unchanged either way.
            _selecting = true;
            list.BeginUpdate();
            list.Items.Clear();
            foreach (var database in databases)
            {
                var item = CreateItem(new DatabaseView { Database = database, Found = FoundIn(database) });
                list.Items.Add(item);
                item.Selected = database == _current;
            }
            list.EndUpdate();
            _selecting = false;
        }

        /// <summary>
        /// Marks the database's row as the only selected one and tells the listeners when the
        /// current database changes.
        /// </summary>
        private void Select(SmsDatabase database)
        {
            _selecting = true;
            // Each ListView allows only one selection of its own, so the items in the other lists
            // are unmarked here.
            foreach (var item in Items)
                item.Selected = ((DatabaseView)item.Tag).Database == database;
            _selecting = false;
            // Choosing the current database again only resyncs the marks and raises no event; null
            // unmarks every item and raises the event only if a database was current.
            if (database == _current)
                return;
            _current = database;
            if (CurrentDbChanged != null)
                CurrentDbChanged(this, EventArgs.Empty);
        }

        private ListView CreateList(string caption)
        {
            var list = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = false,
                HeaderStyle = ColumnHeaderStyle.Nonclickable
            };
            list.Columns.Add(caption, 140);
            list.Columns.Add("Записей", 70, HorizontalAlignment.Right);
            // The first column takes what the count column and a 4-pixel margin leave, but never
            // less than 40; a client width of 220 gives 220 - 70 - 4 = 146.
            list.Resize += (s, e) => list.Columns[0].Width = Math.Max(list.ClientSize.Width - list.Columns[1].Width - 4, 40);
            list.ItemSelectionChanged += (s, e) =>
            {
                // Only a user's choice reaches Select: deselection events and selections made in
                // code while _selecting is set are ignored.
                if (e.IsSelected && !_selecting)
                    Select(((DatabaseView)e.Item.Tag).Database);
            };
            return list;
        }

        private static ListViewItem CreateItem(DatabaseView view)
        {
            return new ListViewItem(new[] { view.Name, view.Count }) { Tag = view };
        }

        private static void RefreshItem(ListViewItem item)
        {
            var view = (DatabaseView)item.Tag;
            item.Text = view.Name;
            // SubItems[1] is the record count column created in CreateItem.
            item.SubItems[1].Text = view.Count;
        }

        private static void AddRow(TableLayoutPanel layout, Control control, SizeType size, float height)
        {
            layout.RowStyles.Add(new RowStyle(size, height));
            control.Dock = DockStyle.Fill;
            // Each control goes into the next row, so rows appear in the order AddRow is called.
            layout.Controls.Add(control, 0, layout.RowCount++);
        }
    }
}
