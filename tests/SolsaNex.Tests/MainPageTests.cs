/*
 * Checks the main page inside the running program: the dashboard labels, the template list and its
 * toolbar commands, and the scheduler tree of planned mailings. Tests make rows in the store or
 * messages on fixture.Gateway, drive commands or panel state through fixture.Ui, and then compare
 * what the controls show, what the gateway recorded and what the store holds. Scheduler tests
 * first send a mailing with Plan and select its node, which sets the scheduler's Current that the
 * move and delete commands act on. Shared settings and store files that a test changes are
 * restored in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.Api;
using SolsaNex.App;
using SolsaNex.App.Commands.Main;
using SolsaNex.App.Forms;
using SolsaNex.App.Pages.Main.Gui;
using SolsaNex.App.Services.ApplicationSettings;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Main;
using SolsaNex.App.Services.Server;
using SolsaNex.Core;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Dal;
using Xunit;
using Database = SolsaNex.Dal.Database;
using Message = SolsaNex.Api.Message;

namespace SolsaNex.Tests {
    /// <summary>
    /// The page "main": the dashboard, the templates with their toolbar and the scheduler of
    /// planned mailings, all taken from the running program.
    /// </summary>
    [Collection("program")]
    public class MainPageTests {
        private readonly ProgramFixture fixture;

        public MainPageTests(ProgramFixture fixture) {
            this.fixture = fixture;
        }

        private T Get<T>() where T : IService {
            return fixture.Services.Get<T>();
        }

        private static string U(string prefix) { return prefix + Guid.NewGuid().ToString("N"); }

        private static DateTime ToMinute(DateTime time) {
            // Drops the seconds and smaller units. The moved time is then compared exactly with
            // what the gateway and the store report.
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
        }

        // ---- dashboard ----

        private Dictionary<string, string> Dashboard() {
            // Reads the six dashboard labels by control name on the GUI thread. Find searches
            // nested controls too.
            return fixture.Ui(() => {
                var view = ((MainPageService)Get<IMainPageService>()).Panel.Controls.OfType<StatisticsUserControl>().Single();
                return new[] { "_todaySend", "_todayBirthday", "_planedCount", "_localBases", "_syncDatabases", "_databasesOnServer" }
                    .ToDictionary(n => n, n => view.Controls.Find(n, true)[0].Text);
            });
        }

        private static int Count(string text) {
            // Handles counts with and without the " смс" suffix.
            return int.Parse(text.Replace(" смс", ""));
        }

        [Fact]
        public void Dashboard_CountsTodaysMailingsBirthdaysPlannedAndDatabases() {
            // Runs the statistics refresh once, then waits until the sent count shows its suffix,
            // the sign that the labels are filled.
            new UpdateServerStatisticsTask(fixture.Services).Execute();
            fixture.WaitFor(() => Dashboard()["_todaySend"].EndsWith("смс"));
            // The baseline is taken as numbers. The server database count is compared with the
            // gateway instead, so its baseline is set to 0.
            var before = Dashboard().ToDictionary(p => p.Key, p => p.Key == "_databasesOnServer" ? 0 : Count(p.Value));
            using (var db = Get<IDalService>().Create()) {
                var local = db.CreateDatabase(new Database { Name = U("list"), Type = DbType.Local });
                db.CreateDatabase(new Database { Name = U("list"), Type = DbType.Server });
                // A birthday 28 years ago today counts as today's birthday.
                db.CreateDatabaseItem(new DatabaseItem { Database = local.Id, Name = "n", Phone = "79160000001", Birthday = DateTime.Today.AddYears(-28) });
                // A task one second after midnight counts as sent today. Its two items add 2 to
                // the sent count.
                var sent = db.Create(new SendTask { When = DateTime.Today.AddSeconds(1), Type = 1, Name = U("task"), Message = "m", Originator = "Shop" });
                db.Create(new SendItem { Task = sent.Id, Phone = "79160000001", Message = "m" });
                db.Create(new SendItem { Task = sent.Id, Phone = "79160000002", Message = "m" });
                // Only the task three days ahead adds to the planned count. The Server-type list
                // adds to the synced count and the Local one to the local count.
                db.Create(new SendTask { When = DateTime.Now.AddDays(3), Type = 1, Name = U("task"), Message = "m", Originator = "Shop" });
            }

            var expected = new Dictionary<string, int> { { "_todaySend", 2 }, { "_todayBirthday", 1 }, { "_planedCount", 1 }, { "_localBases", 1 }, { "_syncDatabases", 1 } };
            // Polls until every label has moved by its expected amount from the baseline and the
            // server count equals the gateway's databases.
            fixture.WaitFor(() => {
                var now = Dashboard();
                return expected.All(e => now[e.Key] == (before[e.Key] + e.Value) + (e.Key == "_todaySend" ? " смс" : ""))
                    && now["_databasesOnServer"] == fixture.Gateway.Databases.Count.ToString();
            });
        }

        [Fact]
        public void Dashboard_WhenTheStoreFails_ShowsError() {
            var label = fixture.Ui(() => ((MainPageService)Get<IMainPageService>()).Panel.Controls.OfType<StatisticsUserControl>().Single().Controls.Find("_todaySend", true)[0]);
            var offThread = false;
            // Records whether the label text was ever changed from a thread other than the GUI
            // thread.
            EventHandler check = (s, e) => offThread |= label.InvokeRequired;
            fixture.Ui(() => label.TextChanged += check);
            fixture.WaitFor(() => label.Text.EndsWith("смс"));
            var store = Path.Combine(fixture.Home, "config", "solsaNex", "Settings", "solsaNex.db");
            // Moving the store file away makes the next refresh fail.
            File.Move(store, store + ".saved");
            try {
                fixture.WaitFor(() => label.Text == "Ошибка");
            } finally {
                // Any store file made meanwhile is deleted first, so the saved one can be moved
                // back.
                File.Delete(store);
                File.Move(store + ".saved", store);
                fixture.Ui(() => label.TextChanged -= check);
            }
            Assert.False(offThread, "the label was set off the GUI thread");
        }

        // ---- templates ----

        private SmsTemplatesService Templates {
            get { return (SmsTemplatesService)Get<ISmsTemplatesService>(); }
        }

        /// <summary>
        /// Runs the toolbar command; the template dialog it opens is handed to the given action
        /// and closed with its OK button.
        /// </summary>
        private void RunWithTemplateForm(string command, Action<SMSTemplateForm> fill) {
            fixture.Ui(() => {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) => {
                    var form = Application.OpenForms.OfType<SMSTemplateForm>().FirstOrDefault();
                    // Keeps polling until the dialog opens. The timer is stopped before filling,
                    // so the form is handled once.
                    if (form == null)
                        return;
                    timer.Stop();
                    fill(form);
                    ((Button)form.Controls.Find("simpleButton2", true).Single()).PerformClick();
                    // If the button did not accept the form, it is closed so the modal call
                    // returns and the test does not hang.
                    if (form.DialogResult != DialogResult.OK)
                        form.Close();
                };
                timer.Start();
                Get<ICommandService>().ExecuteCommand(command);
            });
        }

        private static string Describe(Sms sms) {
            // Joins the type name with every public property sorted by name, so two messages
            // compare equal by value. A difference in any field then shows up in the failure text.
            return sms.GetType().Name + ":" + string.Join("|", sms.GetType().GetProperties().OrderBy(p => p.Name).Select(p => p.Name + "=" + p.GetValue(sms, null)));
        }

        private SmsTemplate ReadBack(string name) {
            fixture.Ui(() => Templates.Reload());
            // Reloads from the store first. Returns null once the template is gone.
            return Templates.View.SmsList.Select(v => v.Template).SingleOrDefault(t => t.Name == name);
        }

        public static IEnumerable<object[]> Kinds() {
            yield return new object[] { SmsType.Sms };
            yield return new object[] { SmsType.FlashSms };
            yield return new object[] { SmsType.WapSms };
            yield return new object[] { SmsType.VCard };
        }

        private static Sms NewSms(SmsType type, string name, string text) {
            switch (type) {
                case SmsType.Sms: return new PlainSms { Caption = name, Sender = "", Content = text };
                case SmsType.FlashSms: return new FlashSms { Caption = name, Sender = "", Content = text };
                case SmsType.WapSms: return new WapSms { Caption = name, Sender = "", Content = text, Link = "http://example.org/" + text };
                default:
                    // The vCard values include commas, quotes and "=" so that the round trip
                    // through the store is tested with awkward characters.
                    return new VCard { Caption = name, Sender = "", Name = "Иван " + text, MobilePhone = "+7 916 123-45-67", WorkPhone = "84951234567", Fax = "84957654321",
                        Index = "101000", Country = "Россия", State = "МО", City = "Москва", Address = "Тверская, 1", EMail = "ivan@example.ru",
                        Site = "example.ru", Organization = "ООО, \"Ромашка\"", Position = "директор", Description = "=a,b=" };
            }
        }

        [Theory]
        [MemberData(nameof(Kinds))]
        public void Template_AddedEditedDeletedThroughToolbar_ReadBackFromStore(SmsType type) {
            var name = U("tpl");
            var added = NewSms(type, name, "Привет, #name#!");
            RunWithTemplateForm("AddSmsTemplate", form => { form.Type = type; form.Template = added; });
            var stored = ReadBack(name);
            // The stored Type is the enum's number.
            Assert.Equal((int)type, stored.Type);
            // GetSms rebuilds a message from the stored row that equals the one entered, field by
            // field.
            Assert.Equal(Describe(added), Describe(Templates.GetSms(stored)));

            var edited = NewSms(type, name, "Пока");
            string shown = null;
            fixture.Ui(() => Templates.Current = stored);
            // Edit opens on the Current template. The form is expected to show the added message
            // before it is replaced.
            RunWithTemplateForm("EditSmsTemplate", form => { shown = Describe(form.Template); form.Template = edited; });
            Assert.Equal(Describe(added), shown);
            var changed = ReadBack(name);
            // Editing keeps the same row and changes only its content.
            Assert.Equal(stored.Id, changed.Id);
            Assert.Equal(Describe(edited), Describe(Templates.GetSms(changed)));

            fixture.Ui(() => {
                Templates.Current = changed;
                Get<ICommandService>().ExecuteCommand("DeleteSmsTemplate");
            });
            Assert.Null(ReadBack(name));
        }

        [Fact]
        public void SendSmsTemplate_EnabledOnlyWhileATemplateIsSelected() {
            var template = new SmsTemplate { Type = (int)SmsType.Sms, Name = U("tpl"), Content = "c" };
            // Reads the Enabled state of the send command in the toolbar beside the template view.
            Func<bool> enabled = () => fixture.Ui(() => Templates.View.Parent.Controls.OfType<CommandContainer>().Single().Items[SendSmsTemplateCommand.Id].Enabled);

            fixture.Ui(() => { Templates.Add(template); Templates.Current = template; });
            Assert.True(enabled());
            // Removing the current template leaves nothing selected, so the command turns off.
            fixture.Ui(() => Templates.Remove(template));
            Assert.False(enabled());
        }

        // ---- scheduler ----

        private SchedulerUserControl Scheduler {
            get { return ((SchedulerService)Get<ISchedulerService>()).View; }
        }

        private List<TreeNode> TaskNodes() {
            // The tree has two levels: one node per day, and the tasks as its children. Only the
            // children are returned.
            return fixture.Ui(() => Scheduler.Controls.OfType<TreeView>().Single().Nodes.Cast<TreeNode>().SelectMany(d => d.Nodes.Cast<TreeNode>()).ToList());
        }

        private TreeNode Node(SendTask task) {
            return TaskNodes().SingleOrDefault(n => ((SendTask)n.Tag).Id == task.Id);
        }

        /// <summary>
        /// A planned mailing as the program makes it: its messages sent to the gateway for the
        /// given time, the task and its items stored with the gateway's ids and turns.
        /// </summary>
        private SendTask Plan(DateTime when, string text, params string[] phones) {
            var message = new Message { Type = MessageType.Sms, Sender = "Shop", Text = text };
            // Each phone becomes one abonent scheduled for the given time.
            message.Abonents.AddRange(phones.Select(p => new Abonent(p, when)));
            var request = new SendSmsRequest();
            request.Messages.Add(message);
            List<Information> sent;
            using (var client = Get<IApiService>().Connect())
                sent = client.SendSms(request).Informations;
            using (var db = Get<IDalService>().Create()) {
                var task = db.Create(new SendTask { When = when, Type = 1, Name = U("task"), Message = text, Originator = "Shop" });
                // The gateway's answers are matched to phones by index, assuming they come back in
                // request order.
                for (int i = 0; i < phones.Length; i++)
                    db.Create(new SendItem { Task = task.Id, Phone = phones[i], ServerId = sent[i].IdSms, ServerTurn = sent[i].TurnSms, State = (int)SendItemStatus.Sended, Message = text });
                // The scheduler is reloaded so that the new task shows in the tree.
                fixture.Ui(() => Get<ISchedulerService>().Reload());
                return task;
            }
        }

        private void Select(SendTask task) {
            fixture.Ui(() => Scheduler.Controls.OfType<TreeView>().Single().SelectedNode = Node(task));
            // Selecting a node must make that task the scheduler's Current, which the commands act
            // on.
            Assert.Equal(task.Id, fixture.Ui(() => Get<ISchedulerService>().Current.Id));
        }

        private class MoveTo : EditScheduledTaskCommand {
            public MoveTo(DateTime to) { To = to; }
            private DateTime To { get; set; }
            /// <summary>
            /// Always returns the fixed target time, whatever the initial date.
            /// </summary>
            protected override DateTime GetDate(DateTime initial) { return To; }
        }

        [Fact]
        public void Scheduler_ListsFromNowOrFromMidnightBySetting() {
            SendTask earlier;
            using (var db = Get<IDalService>().Create())
                earlier = db.Create(new SendTask { When = DateTime.Today.AddSeconds(1), Type = 1, Name = U("task"), Message = "m", Originator = "Shop" });
            var planned = Plan(DateTime.Now.AddDays(2), "m", "79161230001");
            var settings = Get<IApplicationSettingsService>();
            // The whole settings object is saved and put back in finally, so the changed flag does
            // not leak into other tests.
            var saved = settings.Settings;
            try {
                foreach (var show in new[] { true, false }) {
                    var data = settings.Settings;
                    data.ShowScheduledTaskThatAlreadySendedToday = show;
                    settings.Settings = data;
                    fixture.Ui(() => Get<ISchedulerService>().Reload());
                    Assert.Equal(show, Node(earlier) != null);
                    // A future task sits under a day node titled like "04.03.2031, вторник", in
                    // both modes.
                    Assert.Equal(planned.When.ToString("dd.MM.yyyy, dddd"), fixture.Ui(() => Node(planned).Parent.Text));
                }
            } finally {
                settings.Settings = saved;
            }
        }

        [Fact]
        public void Move_DeletesOnGatewayAndSendsAgainWithMacros_StoresAndShowsNewTime() {
            var phone = "7916" + new Random().Next(1000000, 9999999);
            using (var db = Get<IDalService>().Create()) {
                var list = db.CreateDatabase(new Database { Name = U("list"), Type = DbType.Local });
                db.CreateDatabaseItem(new DatabaseItem { Database = list.Id, Name = "Иван", Surname = "Петров", Phone = phone, Birthday = new DateTime(1990, 1, 2), Sex = Sex.Man });
            }
            // The text uses every contact macro. They are filled from the contact stored above,
            // which has this phone.
            var task = Plan(DateTime.Now.AddDays(1), "#name# #last name#, #phone#, #birthday#, #sex#", phone);
            var to = ToMinute(DateTime.Now.AddDays(5));
            Select(task);

            fixture.Ui(() => new MoveTo(to).Execute(fixture.Services));

            var messages = fixture.Gateway.Messages.Where(m => m.Phone == phone).ToList();
            // The first gateway message, the original, is deleted. The second is the copy sent
            // again.
            Assert.True(messages[0].Deleted);
            // The birthday uses the short date format of the current culture. Sex.Man comes out as
            // "мужчина".
            Assert.Equal("Иван Петров, " + phone + ", " + new DateTime(1990, 1, 2).ToShortDateString() + ", мужчина", messages[1].Text);
            Assert.Equal(to, messages[1].TimeSend);
            using (var db = Get<IDalService>().Create()) {
                Assert.Equal(to, db.GetSendTasks(to.AddSeconds(-1), to.AddSeconds(1)).Single(t => t.Id == task.Id).When);
                var item = db.GetSendItems(task.Id).Single();
                // The stored item now points at the new gateway message, and the task keeps its Id
                // with the new When.
                Assert.Equal(new[] { messages[1].IdSms, messages[1].IdTurn }, new[] { item.ServerId, item.ServerTurn });
            }
            // The node moved under the day node of the new date.
            Assert.Equal(to.ToString("dd.MM.yyyy, dddd"), fixture.Ui(() => Node(task).Parent.Text));
        }

        [Fact]
        public void Move_WhenAContactLacksAFieldValue_KeepsTheServerCopies() {
            var phone = "7916" + new Random().Next(1000000, 9999999);
            using (var db = Get<IDalService>().Create()) {
                var list = db.CreateDatabase(new Database { Name = U("list"), Type = DbType.Local });
                db.CreateDatabaseItem(new DatabaseItem { Database = list.Id, Name = "Иван", Phone = phone });
                // The list gets an extra field that the contact has no value for.
                db.CreateExtraField(new DatabaseExtraField { Database = list.Id, Name = "Город", Type = DbFieldType.String });
            }
            var task = Plan(DateTime.Now.AddDays(1), "#name#", phone);
            Select(task);

            fixture.Ui(() => new MoveTo(DateTime.Now.AddDays(5)).Execute(fixture.Services));

            // The move leaves the gateway copy in place, and Single shows that no second copy was
            // sent for this phone.
            Assert.False(fixture.Gateway.Messages.Single(m => m.Phone == phone).Deleted);
        }

        [Fact]
        public void Move_OfAMailingAlreadyGone_IsRefused() {
            SendTask task;
            using (var db = Get<IDalService>().Create())
                task = db.Create(new SendTask { When = DateTime.Today.AddSeconds(1), Type = 1, Name = U("task"), Message = "m", Originator = "Shop" });
            fixture.Ui(() => Get<ISchedulerService>().Reload());
            Select(task);

            fixture.Ui(() => new MoveTo(DateTime.Now.AddDays(1)).Execute(fixture.Services));

            // The refusal appears in the label docked at the bottom of the main form.
            Assert.Equal("Невозможно изменить рассылку, так как она уже разослана", fixture.Ui(() => fixture.Form.Controls.OfType<Label>().Single(l => l.Dock == DockStyle.Bottom).Text));
            // The current task keeps its old time.
            Assert.Equal(DateTime.Today.AddSeconds(1), fixture.Ui(() => Get<ISchedulerService>().Current.When));
        }

        [Fact]
        public void Delete_DeletesOnGatewayThenFromStoreAndList() {
            var phone = "7916" + new Random().Next(1000000, 9999999);
            var task = Plan(DateTime.Now.AddDays(1), "m", phone);
            Select(task);

            fixture.Ui(() => Get<ICommandService>().ExecuteCommand("DeleteScheduledTask"));

            // The gateway message is deleted, then the task leaves the store and the tree.
            Assert.True(fixture.Gateway.Messages.Single(m => m.Phone == phone).Deleted);
            using (var db = Get<IDalService>().Create())
                Assert.DoesNotContain(db.GetSendTasks(DateTime.Today, DateTime.MaxValue), t => t.Id == task.Id);
            Assert.Null(Node(task));
        }
    }
}
