/*
 * Drives a new mailing from end to end. Receivers are picked in the dialog the AddReceivers
 * command opens or set directly, then caption, sender, message and conditions are set on
 * ICreateProjectService, and CreateProject (or the command of that name) sends. Results are
 * checked in two places: the messages fixture.Gateway records, and the send tasks and items read
 * back from the store by caption. Phones are random and captions GUID-suffixed, so each assertion
 * narrows the shared gateway log and store to what its own test made. Mailing state is touched
 * only through fixture.Ui.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Forms;
using SolsaNex.App.Pages.Databases.Gui;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Main;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Dal;
using Xunit;

namespace SolsaNex.Tests {
    /// <summary>
    /// The new mailing: receivers picked in the dialog, conditions, the stop list, sending through the
    /// gateway stand-in and what is stored.
    /// </summary>
    [Collection("program")]
    public class MailingTests {
        private static readonly Random Random = new Random();
        private readonly ProgramFixture fixture;

        public MailingTests(ProgramFixture fixture) {
            this.fixture = fixture;
            // The senders as the login gives them, which may not have come yet.
            fixture.Ui(() => Mailing.Originators.List = new[] { "News", "Shop" });
        }

        private ICreateProjectService Mailing {
            // The service is resolved on each access rather than kept in a field.
            get { return fixture.Services.Get<ICreateProjectService>(); }
        }

        private static string NewPhone() {
            // Random is not thread-safe, so calls are serialized. The result is "7916" plus seven
            // digits, an 11-digit number.
            lock (Random) return "7916" + Random.Next(1000000, 9999999);
        }

        /// <summary>
        /// A local database of contacts (name, phone, birthday, extra values by field), the extra
        /// fields given as name and type.
        /// </summary>
        private int CreateDatabase(string name, DbFieldType[] types, string[] fields, params object[][] contacts) {
            // Each contact array holds the name, the phone and the birthday, then one string per
            // extra field in the order of fields. Each field's type comes from types at the same
            // index.
            using (var dal = fixture.Services.Get<IDalService>().Create()) {
                var db = dal.CreateDatabase(new Dal.Database { Name = name, Type = DbType.Local });
                var extras = fields.Select((f, i) => dal.CreateExtraField(new DatabaseExtraField { Database = db.Id, Name = f, Type = types[i] })).ToArray();
                foreach (var contact in contacts) {
                    var item = dal.CreateDatabaseItem(new DatabaseItem { Database = db.Id, Name = (string)contact[0], Phone = (string)contact[1], Birthday = (DateTime)contact[2] });
                    for (int i = 0; i < extras.Length; i++)
                        dal.CreateExtraFieldValue(new DatabaseExtraFieldValue { ExtraField = extras[i].Id, ItemId = item.Id, Value = (string)contact[3 + i] });
                }
                return db.Id;
            }
        }

        private int[] ContactIds(int db, params string[] phones) {
            using (var dal = fixture.Services.Get<IDalService>().Create())
                return dal.GetDatabaseItems(db).Where(i => phones.Contains(i.Phone)).Select(i => i.Id).ToArray();
        }

        /// <summary>
        /// Opens the receivers dialog as the toolbar's button does, fills it when shown and confirms it.
        /// </summary>
        private void AddReceivers(Action<ReceiversForm> fill) {
            // The command shows the dialog modally and blocks this call. The timer, started first,
            // keeps ticking inside the modal loop and finds the dialog once it is visible.
            fixture.Ui(() => {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) => {
                    var form = Application.OpenForms.OfType<ReceiversForm>().FirstOrDefault();
                    if (form == null || !form.Visible)
                        return;
                    // The timer is disposed before fill runs, so the dialog is filled only once.
                    timer.Dispose();
                    fill(form);
                    // Setting DialogResult closes the modal dialog and lets ExecuteCommand return.
                    form.DialogResult = DialogResult.OK;
                };
                timer.Start();
                fixture.Services.Get<ICommandService>().ExecuteCommand("AddReceivers");
            });
        }

        private static TabControl Tabs(ReceiversForm form) {
            return form.Controls.OfType<TabControl>().First();
        }

        private List<SendTask> Tasks(string caption) {
            using (var dal = fixture.Services.Get<IDalService>().Create())
                return dal.GetSendTasks(DateTime.MinValue, DateTime.MaxValue).Where(t => t.Name == caption).ToList();
        }

        private List<SendItem> Items(SendTask task) {
            using (var dal = fixture.Services.Get<IDalService>().Create())
                return dal.GetSendItems(task.Id);
        }

        [Fact]
        public void ChosenContactsMeetingTheConditionGetTheMessageLessTheStopList() {
            var ivan = NewPhone(); var petr = NewPhone(); var anna = NewPhone(); var oleg = NewPhone(); var olga = NewPhone();
            var name = "Клиенты " + Guid.NewGuid().ToString("N");
            var db = CreateDatabase(name, new[] { DbFieldType.String }, new[] { "Город" },
                new object[] { "Иван", ivan, DateTime.MinValue, "Москва" }, new object[] { "Пётр", petr, DateTime.MinValue, "Омск" },
                new object[] { "Анна", anna, DateTime.MinValue, "Москва" }, new object[] { "Олег", oleg, DateTime.MinValue, "Москва" },
                new object[] { "Ольга", olga, DateTime.MinValue, "Москва" });
            // Adds anna's phone to database 10000000. She is chosen and lives in Москва, so the
            // single-ivan assertion depends on this entry keeping her out.
            using (var dal = fixture.Services.Get<IDalService>().Create())
                dal.CreateDatabaseItem(new DatabaseItem { Database = 10000000, Name = "Стоп", Phone = anna });
            // Ivan, petr and anna are chosen, while oleg and olga stay unchecked although they
            // match the condition.
            var chosen = ContactIds(db, ivan, petr, anna);

            AddReceivers(form => {
                var grid = Tabs(form).TabPages[0].Controls.OfType<DataGridView>().First();
                // Selecting the row of this database fills the contact list that follows. Each
                // list item's Tag holds a contact id.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => ((DatabaseView)r.DataBoundItem).Id == db).Cells[1];
                foreach (ListViewItem item in Tabs(form).TabPages[0].Controls.OfType<ListView>().First().Items)
                    item.Checked = chosen.Contains((int)item.Tag);
            });
            var caption = "Рассылка " + Guid.NewGuid().ToString("N");
            fixture.Ui(() => {
                // The receiver description reports chosen out of total, here "(3 из 5)".
                Assert.Contains(name + " (3 из 5)", fixture.Services.Get<CreateProjectService>().View.Receivers.Select(r => r.Description));
                Mailing.Caption = caption;
                Mailing.Sender = "Shop";
                Mailing.Sms = new PlainSms { Content = "Привет, #name#!" };
                Mailing.SendImideatly = true;
                Mailing.FilterAllConditions = true;
                // With FilterAllConditions set, every condition must hold. Petr lives in Омск and
                // is dropped.
                Mailing.Add(new Condition { Field = "Город", Operation = Operation.Equals, Value = "Москва" });
                fixture.Services.Get<ICommandService>().ExecuteCommand("CreateProject");
            });

            var sent = fixture.Gateway.Messages.Where(m => new[] { ivan, petr, anna, oleg, olga }.Contains(m.Phone)).ToList();
            // Of the five phones only ivan is sent: petr fails the condition, anna is excluded and
            // the rest were never chosen.
            Assert.Equal(new[] { ivan }, sent.Select(m => m.Phone));
            // The #name# macro is filled from the contact's name.
            Assert.Equal("Привет, Иван!", sent[0].Text);
            Assert.Equal("sms", sent[0].Type);
            var task = Tasks(caption).Single();
            // A mailing sent at once is stored with task Type 1.
            Assert.Equal(1, task.Type);
            Assert.Equal("Shop", task.Originator);
            var items = Items(task);
            Assert.Equal(ivan, items.Single().Phone);
            // The stored item keeps the gateway's IdSms and IdTurn, which link it to the sent
            // message.
            Assert.Equal(sent[0].IdSms, items[0].ServerId);
            Assert.Equal(sent[0].IdTurn, items[0].ServerTurn);
            Assert.Equal((int)SendItemStatus.Sended, items[0].State);
            // A successful send clears both receivers and conditions.
            Assert.Equal(0, fixture.Ui(() => Mailing.Receivers.Length + Mailing.Conditions.Length));
        }

        [Fact]
        public void TypedPhonesGetAPlannedFlashMessageValidTillTheEndDate() {
            var first = NewPhone(); var second = NewPhone();
            AddReceivers(form => {
                Tabs(form).SelectedIndex = 1;
                // The phones are typed in two formats, "8 (916) …" and "+7916-…". The description
                // check below shows both were normalized.
                Tabs(form).TabPages[1].Controls.OfType<TextBox>().First().Text =
                    "8 (" + first.Substring(1, 3) + ") " + first.Substring(4) + "\r\n+" + second.Substring(0, 4) + "-" + second.Substring(4);
            });
            var start = DateTime.Today.AddDays(2).AddHours(10);
            var caption = "План " + Guid.NewGuid().ToString("N");
            fixture.Ui(() => {
                Assert.Contains(first + ", " + second, fixture.Services.Get<CreateProjectService>().View.Receivers.Select(r => r.Description));
                Mailing.Caption = caption;
                Mailing.Sender = "Shop";
                Mailing.Sms = new FlashSms { Content = "Скоро" };
                // A planned mailing takes StartDate as its send time. With SendProlong, FinishDate
                // becomes the validity limit.
                Mailing.SendImideatly = false;
                Mailing.StartDate = start;
                Mailing.SendProlong = true;
                Mailing.FinishDate = start.AddDays(1);
                // Calls the service directly instead of going through the toolbar command.
                Mailing.CreateProject();
            });

            var sent = fixture.Gateway.Messages.Where(m => m.Phone == first || m.Phone == second).ToList();
            Assert.Equal(2, sent.Count);
            Assert.All(sent, m => {
                // FlashSms goes to the gateway as type "flashsms". Every message carries the start
                // as TimeSend and the finish as ValidityPeriod.
                Assert.Equal("flashsms", m.Type);
                Assert.Equal(start, m.TimeSend);
                Assert.Equal(start.AddDays(1), m.ValidityPeriod);
            });
            var task = Tasks(caption).Single();
            // A planned mailing is stored with task Type 0, at the planned time.
            Assert.Equal(0, task.Type);
            Assert.Equal(start, task.When);
            Assert.Equal(2, Items(task).Count);
        }

        [Fact]
        public void ARefusedSendKeepsTheFormAndStoresNothing() {
            var phone = NewPhone();
            var caption = "Отказ " + Guid.NewGuid().ToString("N");
            fixture.Ui(() => {
                // Receivers are emptied first, so the single phone added below is the only one.
                Mailing.Receivers = new Receiver[0];
                Mailing.Caption = caption;
                Mailing.Sender = "News";
                Mailing.Sms = new PlainSms { Content = "Новости" };
                Mailing.SendImideatly = true;
                Mailing.Add(new PhoneReceiver { Phones = new List<string> { phone } });
                Mailing.CreateProject();
            });

            Assert.DoesNotContain(fixture.Gateway.Messages, m => m.Phone == phone);
            // Neither the gateway nor the store got anything for this caption and phone.
            Assert.Empty(Tasks(caption));
            fixture.Ui(() => {
                // Unlike a successful send, the caption and the receiver stay in the form.
                Assert.Equal(caption, Mailing.Caption);
                Assert.Equal(phone, ((PhoneReceiver)Mailing.Receivers.Single()).Phones.Single());
                // Cleans up the receiver so later tests do not inherit it.
                Mailing.Receivers = new Receiver[0];
            });
        }

        [Fact]
        public void AnyConditionComparesNumbersAndDatesByValue() {
            var older = NewPhone(); var born = NewPhone(); var neither = NewPhone();
            var db = CreateDatabase("Возрасты " + Guid.NewGuid().ToString("N"), new[] { DbFieldType.Integer }, new[] { "Возраст" },
                new object[] { "А", older, new DateTime(1990, 1, 1), "45" }, new object[] { "Б", born, new DateTime(1975, 5, 1), "9" },
                new object[] { "В", neither, new DateTime(1990, 1, 1), "9" });
            fixture.Ui(() => {
                Mailing.Caption = "Условия " + Guid.NewGuid().ToString("N");
                Mailing.Sender = "Shop";
                Mailing.Sms = new PlainSms { Content = "Акция" };
                Mailing.SendImideatly = true;
                // Receivers are assigned directly, with all three contacts of the database.
                Mailing.Receivers = new Receiver[] { new DatabaseReceiver { Id = db, Name = "Возрасты", Count = 3, Items = ContactIds(db, older, born, neither) } };
                // FilterAllConditions false means a contact passes when any condition holds.
                Mailing.FilterAllConditions = false;
                // Older passes with 45 > 30 and born passes with 1975 < 1980. Neither's 9 would
                // pass a text comparison ("9" > "30"), so excluding it proves the comparison is
                // numeric.
                Mailing.Conditions = new[] {
                    new Condition { Field = "Возраст", Operation = Operation.More, Value = "30" },
                    new Condition { Field = "Дата рождения", Operation = Operation.Less, Value = "1980-01-01" }
                };
                Mailing.CreateProject();
            });

            var sent = fixture.Gateway.Messages.Select(m => m.Phone).Where(p => p == older || p == born || p == neither);
            // Ordering by p == born puts older first (false sorts before true), so the send order
            // does not matter.
            Assert.Equal(new[] { older, born }, sent.OrderBy(p => p == born));
        }
    }
}
