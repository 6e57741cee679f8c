using System;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Commands.Databases;
using SolsaNex.App.Pages.Databases.Gui;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Databases;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Dal;
using Xunit;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.Tests {
    /// <summary>
    /// The page "databases" as the module joins it: the panel of lists, the contacts grid and the
    /// database commands, on the running program and its gateway stand-in.
    /// </summary>
    [Collection("program")]
    public class DatabasesTests {
        private readonly ProgramFixture fixture;

        public DatabasesTests(ProgramFixture fixture) {
            this.fixture = fixture;
        }

        private DatabasePanelService Panel {
            get { return fixture.Services.Get<DatabasePanelService>(); }
        }

        private DatabaseContentPanelService Content {
            get { return fixture.Services.Get<DatabaseContentPanelService>(); }
        }

        /// <summary>
        /// Each call hands out a new accessor from the DAL service, so callers must dispose it;
        /// every use here is in a using block.
        /// </summary>
        private DataAccessor Store() {
            return fixture.Services.Get<IDalService>().Create();
        }

        private static string Unique(string name) {
            // Appends the first 8 hex digits of a new GUID, e.g. "Поиск 1a2b3c4d". Without the
            // suffix, repeated runs would leave several databases with one name in the shared
            // store, and the Single lookups in MenuCount would throw.
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// A database written to the store as the program keeps it, the lists reloaded and it made
        /// current.
        /// </summary>
        private int CreateCurrent(DbType type, int serverId, string name, params string[] contacts) {
            return fixture.Ui(() => {
                int id;
                using (var store = Store()) {
                    id = store.CreateDatabase(new Database { Type = type, ServerId = serverId, Name = name }).Id;
                    foreach (var contact in contacts)
                        store.CreateDatabaseItem(new DatabaseItem { Database = id, Name = contact, Phone = "" });
                }
                // The panel reads the store only when reloaded, so the new database is not in its
                // lists before this call.
                Panel.Reload();
                // Single over both lists throws if Reload did not pick up the new id, so a missing
                // database fails here rather than later.
                Panel.CurrentDb = Panel.ServerDatabases.Concat<SmsDatabase>(Panel.LocalDatabases).Single(d => d.Id == id);
                return id;
            });
        }

        /// <summary>
        /// The count the left menu shows for a database.
        /// </summary>
        private string MenuCount(string name) {
            // The menu's lists can sit inside nested containers, so every ListView under it is
            // gathered; sub-item 1 of the row whose text is the name holds the count as shown,
            // e.g. "3" or "2 из 3".
            return fixture.Ui(() => AllLists(Panel.Menu).SelectMany(l => l.Items.Cast<ListViewItem>())
                .Single(i => i.Text == name).SubItems[1].Text);
        }

        private static ListView[] AllLists(Control control) {
            // Recurses into every child that is not itself a ListView; a ListView's own children
            // are not searched.
            return control.Controls.Cast<Control>().SelectMany(c => c is ListView ? new[] { (ListView)c } : AllLists(c)).ToArray();
        }

        private DataGridViewRow GridRow(DatabaseRow row) {
            // Tag is typed object, so == compares references: only the grid row holding this very
            // DatabaseRow object matches.
            return Content.View.Grid.Rows.Cast<DataGridViewRow>().Single(r => r.Tag == row);
        }

        [Fact]
        public void Reload_lists_server_and_local_databases_and_counts_the_stop_list() {
            var local = Unique("Локальная");
            var server = Unique("Серверная");
            var before = fixture.Ui(() => Panel.StopDatabaseCount);
            fixture.Ui(() => {
                using (var store = Store()) {
                    store.CreateDatabase(new Database { Type = DbType.Local, Name = local });
                    store.CreateDatabase(new Database { Type = DbType.Server, ServerId = 11, Name = server });
                    // The test expects an item stored under database 10000000 to raise
                    // StopDatabaseCount by one, in the panel and in the menu text.
                    store.CreateDatabaseItem(new DatabaseItem { Database = 10000000, Phone = "+79160000001" });
                }
                Panel.Reload();
            });

            Assert.Contains(local, fixture.Ui(() => Panel.LocalDatabases.Select(d => d.Name).ToArray()));
            Assert.Contains(server, fixture.Ui(() => Panel.ServerDatabases.Select(d => d.Name).ToArray()));
            Assert.Equal(before + 1, fixture.Ui(() => Panel.StopDatabaseCount));
            Assert.Equal((before + 1).ToString(), MenuCount("Стоп-лист"));
        }

        [Fact]
        public void Search_shows_found_of_total_by_the_database() {
            var name = Unique("Поиск");
            var token = Guid.NewGuid().ToString("N").Substring(0, 10);
            // The token is in two of the three contact names, so filtering by it should make the
            // menu show "2 из 3"; resetting the filter brings back the plain total "3".
            CreateCurrent(DbType.Local, 0, name, "Анна " + token, "Олег", "Ирина " + token);

            fixture.Ui(() => Panel.Menu.Filter = token);
            Assert.Equal("2 из 3", MenuCount(name));

            fixture.Ui(() => Panel.ResetFilterText());
            Assert.Equal("3", MenuCount(name));
        }

        private class FilledAddDbCommand : AddDbCommand {
            public string DbName;

            /// <summary>
            /// Sets the name and returns true; the test relies on this to let Execute go on to
            /// create and select the database without user input.
            /// </summary>
            protected override bool Edit(IServiceProvider provider, Database database) {
                database.Name = DbName;
                return true;
            }
        }

        private class FilledEditDbCommand : EditDbCommand {
            public Database Fields;

            /// <summary>
            /// Copies every field the test later reads back from the store; Type is not copied, and
            /// the test checks that it stays Local after the edit.
            /// </summary>
            protected override bool Edit(IServiceProvider provider, Database database) {
                database.Name = Fields.Name;
                database.Region = Fields.Region;
                database.Birthday = Fields.Birthday;
                database.BirthdayMessage = Fields.BirthdayMessage;
                database.BirthdayOriginator = Fields.BirthdayOriginator;
                database.BirthdayTime = Fields.BirthdayTime;
                database.BirthdayDay = Fields.BirthdayDay;
                return true;
            }
        }

        [Fact]
        public void A_created_local_database_is_listed_current_and_its_edited_fields_saved() {
            var name = Unique("Новая");
            fixture.Ui(() => new FilledAddDbCommand { DbName = name }.Execute(fixture.Services));

            var created = fixture.Ui(() => Panel.CurrentDb);
            Assert.IsType<SmsLocalDatabase>(created);
            Assert.Equal(name, created.Name);
            Assert.Contains(created, fixture.Ui(() => Panel.LocalDatabases));
            using (var store = Store())
                Assert.Equal(DbType.Local, store.GetDatabase(created.Id).Type);

            // BirthdayTime and BirthdayDay are kept as strings, so they are compared as the exact
            // text written here.
            var fields = new Database { Name = Unique("Изменённая"), Region = true, Birthday = true, BirthdayMessage = "С днём рождения!", BirthdayOriginator = "Shop", BirthdayTime = "10:30:00", BirthdayDay = "3" };
            fixture.Ui(() => new FilledEditDbCommand { Fields = fields }.Execute(fixture.Services));

            using (var store = Store()) {
                var saved = store.GetDatabase(created.Id);
                Assert.Equal(new object[] { fields.Name, true, true, "С днём рождения!", "Shop", "10:30:00", "3", DbType.Local },
                    new object[] { saved.Name, saved.Region, saved.Birthday, saved.BirthdayMessage, saved.BirthdayOriginator, saved.BirthdayTime, saved.BirthdayDay, saved.Type });
            }
            Assert.Equal(fields.Name, fixture.Ui(() => Panel.CurrentDb.Name));
            // A freshly created database has no contacts, so its menu count is "0" under the new
            // name.
            Assert.Equal("0", MenuCount(fields.Name));
        }

        [Fact]
        public void Contacts_added_edited_and_deleted_in_the_grid_reach_the_store_and_the_count() {
            var name = Unique("Контакты");
            var id = CreateCurrent(DbType.Local, 0, name);
            var field = fixture.Ui(() => {
                int created;
                using (var store = Store())
                    created = store.CreateExtraField(new DatabaseExtraField { Database = id, Name = "Город" }).Id;
                // The extra field's grid column, named "Field" plus the field id, exists only
                // after the scheme is refreshed; before that the cell lookup below would fail.
                Content.RefreshScheme();
                return created;
            });

            var row = fixture.Ui(() => { Content.AddNewRow(); return Content.Current; });
            // Adding an empty row already counts as a contact, before any cell is filled in.
            Assert.Equal("1", MenuCount(name));

            fixture.Ui(() => {
                GridRow(row).Cells["Name"].Value = "Анна";
                GridRow(row).Cells["Field" + field].Value = "Тула";
            });
            using (var store = Store()) {
                Assert.Equal("Анна", store.GetDatabaseItems(id).Single().Name);
                Assert.Equal("Тула", store.GetExtraFieldsValues(id).Single().Value);
            }

            fixture.Ui(() => Content.DeleteCurrentRow());
            Assert.Equal("0", MenuCount(name));
            using (var store = Store()) {
                Assert.Empty(store.GetDatabaseItems(id));
                // Deleting does not remove the item: it stays in the store in the Deleted state
                // with the same id and drops out of the default item query and the count.
                Assert.Equal(row.Id, store.GetDatabaseItems(id, ItemState.Deleted).Single().Id);
            }
        }

        [Fact]
        public void An_edited_phone_gets_its_region_and_operator_from_the_gateway() {
            var id = CreateCurrent(DbType.Local, 0, Unique("Регионы"));
            var row = fixture.Ui(() => { Content.AddNewRow(); return Content.Current; });

            fixture.Ui(() => GridRow(row).Cells["Phone"].Value = "+79131234567");

            fixture.WaitFor(() => (string)GridRow(row).Cells["Operator"].Value == "МТС");
            Assert.Equal("Новосибирская область", fixture.Ui(() => GridRow(row).Cells["Region"].Value));
            using (var store = Store()) {
                var item = store.GetDatabaseItems(id).Single();
                Assert.Equal(new[] { "+79131234567", "Новосибирская область", "МТС" }, new[] { item.Phone, item.Region, item.Operator });
            }
        }

        /// <summary>
        /// Runs DeleteDbCommand as a click would, answering its question with Yes.
        /// </summary>
        private void DeleteCurrentDb() {
            fixture.Ui(() => {
                // This is a Windows Forms timer: it ticks on the UI thread's message loop, which
                // keeps running while the command's modal question is open.
                using (var timer = new Timer { Interval = 100 }) {
                    timer.Tick += (s, e) => {
                        // The question is found by its window title. Setting DialogResult on a
                        // modal form closes it with that answer, and the timer is stopped so later
                        // ticks do nothing.
                        var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "solsaNex");
                        if (box != null) {
                            timer.Stop();
                            box.DialogResult = DialogResult.Yes;
                        }
                    };
                    // The timer must run before Execute, because Execute does not return until the
                    // question is answered.
                    timer.Start();
                    new DeleteDbCommand().Execute(fixture.Services);
                }
            });
        }

        private bool Listed(int id) {
            return fixture.Ui(() => Panel.ServerDatabases.Concat<SmsDatabase>(Panel.LocalDatabases).Any(d => d.Id == id));
        }

        [Fact]
        public void DeleteDb_removes_a_server_database_on_the_gateway_and_locally() {
            var id = CreateCurrent(DbType.Server, 12, Unique("Сотрудники"));

            DeleteCurrentDb();

            Assert.DoesNotContain(fixture.Gateway.Databases, d => d.Id == 12);
            using (var store = Store())
                Assert.Null(store.GetDatabase(id));
            Assert.False(Listed(id));
        }

        [Fact]
        public void DeleteDb_keeps_a_database_the_gateway_answers_an_error_for() {
            var id = CreateCurrent(DbType.Server, 99, Unique("Чужая"));

            DeleteCurrentDb();

            using (var store = Store())
                Assert.NotNull(store.GetDatabase(id));
            Assert.True(Listed(id));
        }

        [Fact]
        public void DeleteDb_removes_a_local_database_without_asking_the_gateway() {
            var id = CreateCurrent(DbType.Local, 0, Unique("Локальная"));
            // Counted before the delete, so an unchanged count afterwards shows that no gateway
            // database was removed.
            var onGateway = fixture.Gateway.Databases.Count;

            DeleteCurrentDb();

            using (var store = Store())
                Assert.Null(store.GetDatabase(id));
            Assert.False(Listed(id));
            Assert.Equal(onGateway, fixture.Gateway.Databases.Count);
        }
    }
}
