/*
 * Exercises the statistics page end to end against the shared program fixture. Each test stores a
 * mailing through Mailing, which sends it with SmsClient and records the task and one item per
 * returned id in a single transaction. Tests then set the menu filters, show the page and run
 * toolbar commands, all on the UI thread through fixture.Ui. Shown, Select and Click find rows in
 * the page's only DataGridView by their Tag, which is a task or item view node. Because the
 * "program" collection shares one fixture, state such as the filter selections carries into the
 * next test, so most tests begin with Filter(0, 0, 0).
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolsaNex.Api;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Databases;
using SolsaNex.App.Services.Server;
using SolsaNex.App.Services.Statistics;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Dal;
using Xunit;
using Message = SolsaNex.Api.Message;

namespace SolsaNex.Tests {
    /// <summary>
    /// The page "statistics": mailings stored as the program stores them (sent to the gateway
    /// stand-in, the task and an item per phone with the gateway's ids), shown, filtered, their
    /// delivery states fetched and records deleted through the toolbar's commands.
    /// </summary>
    [Collection("program")]
    public class StatisticsTests {
        private readonly ProgramFixture fixture;

        public StatisticsTests(ProgramFixture fixture) {
            this.fixture = fixture;
        }

        private StatisticsService Service {
            get { return fixture.Services.Get<StatisticsService>(); }
        }

        private DataGridView Grid {
            get { return Service.View.Controls.OfType<DataGridView>().Single(); }
        }

        /// <summary>
        /// Eight hex characters of a new GUID keep task names and texts distinct from mailings
        /// stored by earlier tests in the same database.
        /// </summary>
        private static string Unique() {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static string Phone() {
            // Seeding from a GUID hash stops calls made close together from sharing a time-based
            // seed. Next's upper bound is exclusive, so the result is "7916" plus seven digits
            // from 1000000 to 9999998, eleven digits in all.
            return "7916" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999);
        }

        /// <summary>
        /// Sends a message to the phones through SmsClient, sent a minute back so the stand-in
        /// delivers it at once, and stores the task and its items with the gateway's ids.
        /// </summary>
        private SendTask Mailing(DateTime when, params string[] phones) {
            var message = new Message { Type = MessageType.Sms, Sender = "Shop", Text = "Статистика " + Unique() };
            foreach (var phone in phones)
                message.Abonents.Add(new Abonent(phone, DateTime.Now.AddMinutes(-1)));
            var request = new SendSmsRequest();
            request.Messages.Add(message);
            using (var client = new SmsClient(ProgramFixture.Login, ProgramFixture.Password))
            using (var dal = fixture.Services.Get<IDalService>().CreateTransaction()) {
                // The gateway call runs inside the transaction's using block but before any write,
                // so an exception here leaves nothing created or committed.
                var response = client.SendSms(request);
                var task = dal.Create(new SendTask { When = when, Type = 1, Name = "Рассылка " + Unique(), Message = message.Text, Originator = "Shop" });
                // One item is created per returned information, not per phone, and each is matched
                // back to its phone by NumberSms. First throws if an id comes back that matches no
                // abonent. Delivery is left at its default, and the other tests read that as
                // unknown.
                foreach (var information in response.Informations)
                    dal.Create(new SendItem { Task = task.Id, Phone = message.Abonents.First(a => a.NumberSms == information.NumberSms).Phone, ServerId = information.IdSms,
                        ServerTurn = information.TurnSms, State = (int)SendItemStatus.Sended, Error = "", Message = message.Text });
                // The commit comes before the return, so the returned task, with the Id that
                // dal.Create assigned, is already visible to other data contexts.
                dal.Commit();
                return task;
            }
        }

        private SendItem[] Stored(SendTask task) {
            // ToArray reads the items before the non-transactional context is disposed, so callers
            // see what storage holds now rather than what the grid shows.
            using (var dal = fixture.Services.Get<IDalService>().Create())
                return dal.GetSendItems(task.Id).ToArray();
        }

        /// <summary>
        /// Shows the page as a click on its tab does.
        /// </summary>
        private void Activate() {
            fixture.Ui(() => fixture.Services.Get<IPageService>().ActivatePage("statistics"));
        }

        /// <summary>
        /// Picks the filters' entries by position, as a person picks them in the menu.
        /// </summary>
        private void Filter(int date, int status, int delivery) {
            // Find searches all child controls, and [0] throws if a name is not present in the
            // menu.
            fixture.Ui(() => {
                ((ImageComboBoxEdit)Service.Menu.Controls.Find("_byDateFilterEdit", true)[0]).SelectedIndex = date;
                ((ImageComboBoxEdit)Service.Menu.Controls.Find("_byStatusFilterEdit", true)[0]).SelectedIndex = status;
                ((ImageComboBoxEdit)Service.Menu.Controls.Find("_byDeliveryFilterEdit", true)[0]).SelectedIndex = delivery;
            });
        }

        /// <summary>
        /// The task's row and its items' rows as shown: Sendings, Status and Delivery of each.
        /// </summary>
        private string[] Shown(SendTask task) {
            // Only rows whose Tag belongs to this task are kept, in grid order, so element 0 is
            // the task row and the item rows follow. Cells 0, 1 and 2 are joined with " | ".
            return fixture.Ui(() => Grid.Rows.Cast<DataGridViewRow>()
                .Where(r => (r.Tag is StatisticsTaskViewNode && ((StatisticsTaskViewNode)r.Tag).Task.Id == task.Id)
                    || (r.Tag is StatisticsItemViewNode && ((StatisticsItemViewNode)r.Tag).Item.Task == task.Id))
                .Select(r => string.Join(" | ", new[] { r.Cells[0].Value, r.Cells[1].Value, r.Cells[2].Value }))
                .ToArray());
        }

        private void Select(Func<StatisticsViewNode, bool> match) {
            fixture.Ui(() => {
                // Rows without a Tag are skipped. First throws when nothing matches, so the row
                // has to be shown under the current filters.
                var row = Grid.Rows.Cast<DataGridViewRow>().First(r => r.Tag != null && match((StatisticsViewNode)r.Tag));
                // Moving CurrentCell changes the selection that the commands act on.
                Grid.CurrentCell = row.Cells[0];
            });
        }

        private void Click(string command) {
            // Commands are run by name on the UI thread, just as the toolbar runs them.
            fixture.Ui(() => { fixture.Services.Get<ICommandService>().ExecuteCommand(command); });
        }

        [Fact]
        public void Mailing_SentAfterTheStart_ShowsWhenThePageIsShown() {
            Filter(0, 0, 0);
            var phone = Phone();
            var task = Mailing(DateTime.Now, phone, Phone());
            // Storing a mailing does not refresh the grid by itself; the rows appear only after
            // Activate.
            Assert.Empty(Shown(task));

            Activate();

            var rows = Shown(task);
            // One task row plus two item rows. Both items are Sended with unknown delivery, so the
            // totals read 2 of 2 sent and 0 of 2 delivered.
            Assert.Equal(3, rows.Length);
            Assert.Equal(task.Name + " | Отправлено 2 из 2 | Доставлено 0 из 2", rows[0]);
            Assert.Equal(phone + " | Не известно | Не известно", rows[1]);
        }

        [Fact]
        public void Filters_ChooseItemsByDateStatusAndDelivery() {
            string sent = Phone(), failed = Phone(), delivered = Phone(), waiting = Phone();
            var today = Mailing(DateTime.Now, sent, failed, delivered, waiting);
            // Noon of the previous day stays in yesterday whatever time the test runs.
            var yesterday = Mailing(DateTime.Today.AddDays(-1).AddHours(12), Phone());
            using (var dal = fixture.Services.Get<IDalService>().CreateTransaction()) {
                foreach (var item in dal.GetSendItems(today.Id)) {
                    if (item.Phone == failed) { item.State = (int)SendItemStatus.Error; item.Error = "нет денег"; }
                    if (item.Phone == delivered) item.Delivery = (int)SendItemDelivery.Delivered;
                    if (item.Phone == waiting) item.Delivery = (int)SendItemDelivery.Send;
                    dal.Update(item);
                }
                dal.Commit();
            }
            // Skips the task row and takes the text before the first space, which is the phone
            // because generated phones contain no spaces. The result is sorted so comparisons
            // ignore row order.
            Func<SendTask, string[]> phones = task => Shown(task).Skip(1).Select(r => r.Split(' ')[0]).OrderBy(p => p).ToArray();

            Filter(1, 0, 0);
            // Date entry 1 hides today's task completely and keeps yesterday's single item.
            Assert.Empty(Shown(today));
            Assert.Single(phones(yesterday));

            Filter(0, 1, 0);
            // With date entry 0, yesterday's task is hidden even though the status filter has
            // changed.
            Assert.Empty(Shown(yesterday));
            Assert.Equal(new[] { failed }, phones(today));
            // For an error item, the status cell includes the stored Error text.
            Assert.Equal(failed + " | Ошибка: нет денег | Не известно", Shown(today)[1]);

            Filter(0, 2, 0);
            // Status entry 2 keeps every item that is not an error, whatever its delivery state.
            Assert.Equal(new[] { sent, delivered, waiting }.OrderBy(p => p), phones(today));

            // Unknown delivery passes both delivery filters; Send counts as not delivered.
            Filter(0, 0, 2);
            Assert.Equal(new[] { sent, failed, delivered }.OrderBy(p => p), phones(today));
            Filter(0, 0, 1);
            Assert.Equal(new[] { sent, failed, waiting }.OrderBy(p => p), phones(today));
            // A task whose items are all filtered out stays, with empty sums.
            Filter(1, 1, 0);
            Assert.Equal(new[] { yesterday.Name + " | Отправлено 0 из 0 | Доставлено 0 из 0" }, Shown(yesterday));
            // Restores the default filters, because the fixture and its menu are shared with the
            // tests that follow.
            Filter(0, 0, 0);
        }

        [Fact]
        public void GetSmsStatus_StoresTheGatewaysDeliveryStates() {
            Filter(0, 0, 0);
            string good = Phone();
            // The assertions below expect "123" to come back as not delivered.
            var task = Mailing(DateTime.Now, good, "123");
            Activate();
            // Only one item is selected, yet the assertions expect the task's other item to be
            // updated as well.
            Select(n => n is StatisticsItemViewNode && ((StatisticsItemViewNode)n).Item.Phone == good);

            Click("GetSmsStatus");

            var items = Stored(task);
            Assert.Equal((int)SendItemDelivery.Delivered, items.Single(i => i.Phone == good).Delivery);
            // A delivered item also gets a FinalizedDate, and the task row's totals are recounted
            // to 1 of 2.
            Assert.NotEqual(DateTime.MinValue, items.Single(i => i.Phone == good).FinalizedDate);
            Assert.Equal((int)SendItemDelivery.NotDelivered, items.Single(i => i.Phone == "123").Delivery);
            Assert.Equal(task.Name + " | Отправлено 2 из 2 | Доставлено 1 из 2", Shown(task)[0]);
            Assert.Equal(good + " | Доставлено | Доставлено", Shown(task)[1]);
        }

        [Fact]
        public void GetSmsStatus_RefusedByTheGateway_ShowsTheErrorAndKeepsTheItems() {
            Filter(0, 0, 0);
            var task = Mailing(DateTime.Now, Phone());
            Activate();
            Select(n => n is StatisticsTaskViewNode && ((StatisticsTaskViewNode)n).Task.Id == task.Id);
            var api = fixture.Services.Get<ApiService>();
            var password = api.Password;
            // A wrong password makes the gateway refuse the request. The finally block restores
            // the password so that later tests sharing the fixture can still authenticate.
            api.Password = "wrong";
            try {
                Click("GetSmsStatus");
            } finally {
                api.Password = password;
            }

            // The refused request leaves the stored delivery state as it was, and the error is
            // shown in a visible label on the main form.
            Assert.Equal((int)SendItemDelivery.Unknown, Stored(task).Single().Delivery);
            Assert.True(fixture.Ui(() => fixture.Form.Controls.OfType<Label>().Any(l => l.Visible && l.Text == "Ошибка: Неверный логин или пароль")));
        }

        [Fact]
        public void DeleteStatistics_RemovesTheSelectedItemThenItsTask() {
            Filter(0, 0, 0);
            string kept = Phone(), removed = Phone();
            var task = Mailing(DateTime.Now, kept, removed);
            Activate();

            Select(n => n is StatisticsItemViewNode && ((StatisticsItemViewNode)n).Item.Phone == removed);
            Click("DeleteStatistics");
            // Deleting a selected item removes only that item from storage. The task stays, with
            // its totals recounted to 1 of 1.
            Assert.Equal(new[] { kept }, Stored(task).Select(i => i.Phone));
            Assert.Equal(2, Shown(task).Length);
            Assert.Contains("Отправлено 1 из 1", Shown(task)[0]);

            Select(n => n is StatisticsTaskViewNode && ((StatisticsTaskViewNode)n).Task.Id == task.Id);
            Click("DeleteStatistics");
            Assert.Empty(Shown(task));
            // Reloading the page through Activate shows that the task was removed from storage,
            // not just hidden from the grid.
            Activate();
            Assert.Empty(Shown(task));
        }

        [Fact]
        public void DeleteStatisticsClients_RemovesTheSelectedItemsClientThenAllTheTasks() {
            Filter(0, 0, 0);
            string first = Phone(), second = Phone();
            var task = Mailing(DateTime.Now, first, second);
            int db;
            using (var dal = fixture.Services.Get<IDalService>().Create()) {
                // A local database with three clients, two of which share the mailing's phones.
                // The third client's phone is one the mailing does not use.
                db = dal.CreateDatabase(new SolsaNex.Dal.Database { Type = DbType.Local, Name = "Клиенты " + Unique() }).Id;
                foreach (var phone in new[] { first, second, Phone() })
                    dal.CreateDatabaseItem(new DatabaseItem { Database = db, Name = "Клиент", Phone = phone });
            }
            var panel = fixture.Services.Get<DatabasePanelService>();
            // Count is read from the panel's list on the UI thread, and Single throws if the
            // database is missing from that list.
            Func<int> count = () => fixture.Ui(() => panel.LocalDatabases.Single(d => d.Id == db).Count);
            // Reload is needed because the database was created directly through the data layer,
            // outside the panel.
            fixture.Ui(() => panel.Reload());
            Assert.Equal(3, count());
            Activate();

            Select(n => n is StatisticsItemViewNode && ((StatisticsItemViewNode)n).Item.Phone == first);
            Click("DeleteStatisticsClients");
            // With an item selected, only the client whose phone matches that item is removed.
            Assert.Equal(2, count());

            Select(n => n is StatisticsTaskViewNode && ((StatisticsTaskViewNode)n).Task.Id == task.Id);
            Click("DeleteStatisticsClients");
            // With the task selected, the client for the second phone is removed as well. The
            // unrelated third client remains, so the count is 1.
            Assert.Equal(1, count());
            using (var dal = fixture.Services.Get<IDalService>().Create())
                Assert.Empty(dal.GetDatabaseItemsByPhone(first).Concat(dal.GetDatabaseItemsByPhone(second)));
            // Removing clients leaves both of the task's send items in storage.
            Assert.Equal(2, Stored(task).Length);
        }
    }
}
