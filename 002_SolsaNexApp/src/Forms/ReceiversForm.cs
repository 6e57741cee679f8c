/*
 * Dialog for picking a mailing's receivers, either from stored databases or as typed phones. The
 * database tab lists server databases, then local ones, in a grid. Ticking a database selects all
 * of its contacts, while ticking single contacts in the list beside it builds a partial choice.
 * Both paths keep the database's Selected flag and the grid's count in step. The choices stay on
 * the SelectiveSmsDatabase objects exposed as ServerDatabases and LocalDatabases, next to Mode and
 * Phones.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Main;
using SolsaNex.App.Utils;
using SolsaNex.Dal;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Forms
{
    /// <summary>
    /// Picks the mailing's receivers: databases, whole or by their ticked contacts (Mode 0), or
    /// typed phones (Mode 1).
    /// </summary>
    public class ReceiversForm : Form
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly DataGridView _databasesGrid = new DataGridView
        {
            Dock = DockStyle.Left, Width = 300, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
        };
        private readonly ListView _contactsList = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
        private readonly TextBox _phonesEdit = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private bool loading;

        public ReceiversForm(IServiceProvider provider)
        {
            Provider = provider;
            // Both lists are read through one accessor, which is closed before the controls are
            // built.
            using (DataAccessor dal = provider.Get<IDalService>().Create())
            {
                ServerDatabases = LoadDatabases(dal, DbType.Server);
                LocalDatabases = LoadDatabases(dal, DbType.Local);
            }

            Text = "Получатели";
            ClientSize = new Size(680, 420);
            StartPosition = FormStartPosition.CenterParent;

            // The columns bind by property name to the SelectiveDatabaseView rows that
            // ShowDatabases supplies.
            _databasesGrid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "Selected", HeaderText = "", Width = 30 });
            _databasesGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "База", ReadOnly = true, Width = 170 });
            _databasesGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Count", HeaderText = "Записей", ReadOnly = true, Width = 90 });
            // A tick is taken at once, not when the cell is left.
            _databasesGrid.CellContentClick += (s, e) => _databasesGrid.EndEdit();
            // Only the tick column (index 0) of a real row triggers SelectWhole; header events
            // have RowIndex -1.
            _databasesGrid.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex == 0)
                    SelectWhole((SelectiveDatabaseView)_databasesGrid.Rows[e.RowIndex].DataBoundItem);
            };
            _databasesGrid.SelectionChanged += (s, e) => ShowContacts();

            _contactsList.Columns.Add("Фамилия", 130);
            _contactsList.Columns.Add("Имя", 120);
            _contactsList.Columns.Add("Телефон", 110);
            // Check ignores the events raised while ShowContacts refills the list.
            _contactsList.ItemChecked += (s, e) => Check(e.Item);

            var databases = new TabPage("Базы");
            // The Fill list is added before the Left-docked grid, so the grid takes its edge first
            // and the list fills the rest. The same order holds for the phone box and its label,
            // and for the tabs and the buttons.
            databases.Controls.Add(_contactsList);
            databases.Controls.Add(_databasesGrid);
            var phones = new TabPage("Телефоны");
            phones.Controls.Add(_phonesEdit);
            phones.Controls.Add(new Label { Text = "Телефоны, по одному в строке или через запятую:", Dock = DockStyle.Top });
            _tabs.TabPages.Add(databases);
            _tabs.TabPages.Add(phones);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            CancelButton = cancel;
            Controls.Add(_tabs);
            Controls.Add(buttons);
            ShowDatabases();
        }

        private IServiceProvider Provider { get; set; }

        public SelectiveSmsDatabase[] ServerDatabases { get; private set; }
        public SelectiveSmsDatabase[] LocalDatabases { get; private set; }

        public int Mode
        {
            // 0 while the database tab is selected, 1 for the phones tab.
            get { return _tabs.SelectedIndex; }
        }

        public string[] Phones
        {
            get
            {
                // Splits on line breaks, commas and semicolons and drops blank pieces; "111,
                // 222;\r\n" yields "111" and " 222", each passed untrimmed to NormalizePhone.
                return _phonesEdit.Text.Split(new[] { '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(p => p.Trim() != "").Select(SmsUtils.NormalizePhone).ToArray();
            }
        }

        /// <summary>
        /// The mailing's databases are not offered again.
        /// </summary>
        public void Exclude(DatabaseReceiver[] receivers)
        {
            // A database is dropped from either list when any receiver has its Id.
            ServerDatabases = ServerDatabases.Where(d => !receivers.Any(r => r.Id == d.Id)).ToArray();
            LocalDatabases = LocalDatabases.Where(d => !receivers.Any(r => r.Id == d.Id)).ToArray();
            // The grid is rebuilt from the shortened lists.
            ShowDatabases();
        }

        private static SelectiveSmsDatabase[] LoadDatabases(DataAccessor dal, DbType type)
        {
            return dal.GetDatabaseList(type).Select(d => new SelectiveSmsDatabase
            {
                Id = d.Id,
                Name = d.Name,
                Birthday = d.Birthday,
                Region = d.Region,
                Count = d.Total
            }).ToArray();
        }

        private SelectiveDatabaseView Current
        {
            get { return _databasesGrid.CurrentRow == null ? null : (SelectiveDatabaseView)_databasesGrid.CurrentRow.DataBoundItem; }
        }

        private void ShowDatabases()
        {
            // Each call creates new view objects, server databases first and then local ones.
            _databasesGrid.DataSource = ServerDatabases.Concat(LocalDatabases).Select(d => new SelectiveDatabaseView { Database = d }).ToList();
            ShowContacts();
        }

        /// <summary>
        /// A database ticked takes all its contacts; unticked, none.
        /// </summary>
        private void SelectWhole(SelectiveDatabaseView view)
        {
            var database = (SelectiveSmsDatabase)view.Database;
            // The database's contact choice is cleared first; if its Selected flag is now set,
            // every contact id of the database is selected.
            database.Deselect();
            if (database.Selected)
            {
                using (DataAccessor dal = Provider.Get<IDalService>().Create())
                    database.Select(dal.GetDatabaseItems(database.Id).Select(i => i.Id).ToArray());
            }
            // Found shows the number chosen, for example all 25 contacts of a 25-record database,
            // or 0 after an untick.
            view.Found = database.SelectedCount;
            _databasesGrid.Invalidate();
            // The contact list is refilled so its ticks follow the new choice.
            ShowContacts();
        }

        private void ShowContacts()
        {
            var view = Current;
            // While loading is set, Check ignores the ItemChecked events from items added here, so
            // the refill cannot alter the choice.
            loading = true;
            _contactsList.BeginUpdate();
            _contactsList.Items.Clear();
            if (view != null)
            {
                var database = (SelectiveSmsDatabase)view.Database;
                using (DataAccessor dal = Provider.Get<IDalService>().Create())
                {
                    foreach (var contact in dal.GetDatabaseItems(database.Id))
                    {
                        // The contact id is kept in Tag, which Check reads back as an int.
                        var item = new ListViewItem(new[] { contact.Surname, contact.Name, contact.Phone }) { Tag = contact.Id };
                        // Each item is ticked according to the database's current choice.
                        item.Checked = database.Has(contact.Id);
                        _contactsList.Items.Add(item);
                    }
                }
            }
            _contactsList.EndUpdate();
            loading = false;
        }

        /// <summary>
        /// A ticked contact joins its database's choice; the database counts as chosen while any
        /// contact of it is.
        /// </summary>
        private void Check(ListViewItem item)
        {
            var view = Current;
            // Events during a refill, or with no current database, change nothing.
            if (loading || view == null)
                return;

            var database = (SelectiveSmsDatabase)view.Database;
            var id = (int)item.Tag;
            // A tick adds the id only if it is not already chosen; an untick removes it.
            if (item.Checked && !database.Has(id))
                database.Add(id);
            else if (!item.Checked)
                database.Remove(id);
            // For example, ticking the first contact gives a count of 1 and marks the database,
            // and unticking it again gives 0 and clears the mark.
            database.Selected = database.SelectedCount > 0;
            view.Found = database.SelectedCount;
            _databasesGrid.Invalidate();
        }
    }
}
