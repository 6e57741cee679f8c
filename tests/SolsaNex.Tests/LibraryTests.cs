/*
 * Exercises the program's lower layers through the services of the shared ProgramFixture. These
 * are the IDalService store (lists, contacts, extra fields, templates, send tasks, settings rows
 * and transactions), the settings and command services, the service provider, the auto updater and
 * the SMS and phone helpers. Store tests open their own session with dal.Create() and give every
 * list, template or setting a GUID-suffixed name, so they can share one store without colliding.
 * Command containers are built, changed and read only inside fixture.Ui.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Utils;
using SolsaNex.Core;
using SolsaNex.Core.AutoUpdates;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Settings;
using SolsaNex.Core.Utils;
using SolsaNex.Dal;
using Xunit;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.Tests {
    /// <summary>
    /// The libraries the pages rest on: the store, the core services, the updater and the helpers,
    /// each taken from the running program.
    /// </summary>
    [Collection("program")]
    public class LibraryTests {
        private readonly ProgramFixture fixture;
        private readonly IDalService dal;

        public LibraryTests(ProgramFixture fixture) {
            this.fixture = fixture;
            // The store service is resolved once per test instance from the provider the whole
            // collection shares.
            dal = fixture.Services.Get<IDalService>();
        }

        /// <summary>
        /// Appends a 32-character GUID to the prefix, so rows made by different tests or runs never
        /// share a name.
        /// </summary>
        private static string U(string prefix) { return prefix + Guid.NewGuid().ToString("N"); }

        private static Database List(DataAccessor db, DbType type = DbType.Local) {
            return db.CreateDatabase(new Database { Name = U("list"), Type = type });
        }

        /// <summary>
        /// Every contact made here gets the same phone unless one is passed in. Tests that need to
        /// tell contacts apart go by Id or by name.
        /// </summary>
        private static DatabaseItem Contact(DataAccessor db, int list, string name = "n", string phone = "79160000000") {
            return db.CreateDatabaseItem(new DatabaseItem { Database = list, Name = name, Phone = phone, Birthday = new DateTime(1990, 1, 2) });
        }

        [Fact]
        public void Contacts_SoftDeletedAreHiddenAndUncountedUntilCleared_HardDeletedGo() {
            using (var db = dal.Create()) {
                var list = List(db);
                var stop = List(db, DbType.StopList);
                var kept = Contact(db, list.Id);
                var soft = Contact(db, list.Id);
                // Delete without a flag is the soft delete. Delete with true, on the third
                // contact, is the hard delete.
                db.Delete(soft);
                db.Delete(Contact(db, list.Id), true);

                // Total counts only live items: three were created, one soft-deleted and one
                // hard-deleted, which leaves 1.
                Assert.Equal(1, db.GetDatabaseList(DbType.Local).Single(d => d.Id == list.Id).Total);
                // Lists are filtered by type, so the stop list shows up only when StopList is
                // asked for.
                Assert.DoesNotContain(db.GetDatabaseList(DbType.Local), d => d.Id == stop.Id);
                Assert.Equal(0, db.GetDatabaseList(DbType.StopList).Single(d => d.Id == stop.Id).Total);
                Assert.Equal(new[] { kept.Id }, db.GetDatabaseItems(list.Id).Select(i => i.Id));
                Assert.Equal(new[] { soft.Id }, db.GetDatabaseItems(list.Id, ItemState.Deleted).Select(i => i.Id));
                // ItemState.All returns the kept and the soft-deleted item, 2 in all. The
                // hard-deleted one is gone from every view.
                Assert.Equal(2, db.GetDatabaseItems(list.Id, ItemState.All).Length);

                // ClearDatabase purges the soft-deleted rows only, and the live contact stays.
                db.ClearDatabase(list.Id);
                Assert.Equal(new[] { kept.Id }, db.GetDatabaseItems(list.Id, ItemState.All).Select(i => i.Id));
            }
        }

        [Fact]
        public void FindInDatabases_CountsMatchesInFieldsAndExtraValues() {
            using (var db = dal.Create()) {
                var token = U("t");
                var list = List(db);
                var other = List(db);
                // The token is put into one contact's name here, and into another contact's extra
                // value below.
                Contact(db, list.Id, token);
                var byValue = Contact(db, list.Id);
                Contact(db, list.Id);
                Contact(db, other.Id);
                var field = db.CreateExtraField(new DatabaseExtraField { Database = list.Id, Name = "Город", Type = DbFieldType.String });
                // The value only contains the token after an "x", so the search matches substrings
                // of extra values too.
                db.CreateExtraFieldValue(new DatabaseExtraFieldValue { ExtraField = field.Id, ItemId = byValue.Id, Value = "x" + token });

                var found = db.FindInDatabases(token).Single();
                // Found is 2 (the name match plus the extra value match) and Total is 3, the
                // list's contacts. The other list has no match, so Single proves lists without
                // hits are left out.
                Assert.Equal(new object[] { list.Id, list.Name, 2, 3 }, new object[] { found.Id, found.Name, found.Found, found.Total });
            }
        }

        [Fact]
        public void ExtraFields_TableFillsColumns_LoadNeedsEveryValue() {
            using (var db = dal.Create()) {
                var list = List(db);
                var a = Contact(db, list.Id, "a");
                var b = Contact(db, list.Id, "b");
                var field = db.CreateExtraField(new DatabaseExtraField { Database = list.Id, Name = "Город", Type = DbFieldType.String });
                db.CreateExtraFieldValue(new DatabaseExtraFieldValue { ExtraField = field.Id, ItemId = a.Id, Value = "Москва" });

                var rows = db.LoadDatabaseTable(list.Id).Rows.Cast<System.Data.DataRow>();
                // The table has one column per extra field, and a missing value shows as "-".
                // Ordering the strings makes the check independent of row order.
                Assert.Equal(new[] { "a:Москва", "b:-" }, rows.Select(r => r["Name"] + ":" + r["Город"]).OrderBy(s => s));
                // Loading items as objects needs a value for every field of every contact. Here b
                // has none, so the load throws.
                Assert.Throws<Exception>(() => db.LoadDatabase(list.Id));

                db.CreateExtraFieldValue(new DatabaseExtraFieldValue { ExtraField = field.Id, ItemId = b.Id, Value = "Тула" });
                var items = db.LoadDatabase(list.Id);
                Assert.Equal("Москва", items.Single(i => i.Id == a.Id).GetField("Город").Value);
            }
        }

        [Fact]
        public void Templates_CreateUpdateDelete() {
            using (var db = dal.Create()) {
                var template = db.Create(new SmsTemplate { Name = U("tpl"), Content = "a", Type = 1 });
                template.Content = "b";
                db.Update(template);
                Assert.Equal("b", db.LoadTemplates().Single(t => t.Id == template.Id).Content);

                db.Delete(template);
                Assert.DoesNotContain(db.LoadTemplates(), t => t.Id == template.Id);
            }
        }

        [Fact]
        public void SendTasks_BoundsAreExclusive_ItemsUpdate() {
            using (var db = dal.Create()) {
                var when = new DateTime(2031, 3, 4, 5, 6, 7);
                var task = db.Create(new SendTask { When = when, Type = 1, Name = U("task"), Message = "m", Originator = "Shop" });
                // The task is found when it lies strictly inside the window.
                Assert.Equal(1, db.GetSendTasks(when.AddSeconds(-1), when.AddSeconds(1)).Single(t => t.Id == task.Id).Type);
                // The same task is left out when its time equals the lower bound.
                Assert.DoesNotContain(db.GetSendTasks(when, when.AddSeconds(1)), t => t.Id == task.Id);

                var item = db.Create(new SendItem { Task = task.Id, Phone = "79160000000", Message = "m" });
                item.State = (int)SendItemStatus.Sended;
                item.Delivery = (int)SendItemDelivery.Delivered;
                item.FinalizedDate = when;
                db.Update(item);
                var read = db.GetSendItems(task.Id).Single();
                // The assertion pins the stored enum values: Sended reads back as 1 and Delivered
                // as 4. FinalizedDate keeps the full time.
                Assert.Equal(new object[] { item.Id, 1, 4, when }, new object[] { read.Id, read.State, read.Delivery, read.FinalizedDate });
            }
        }

        [Fact]
        public void SettingsRows_CreateGetUpdateDelete() {
            using (var db = dal.Create()) {
                var row = db.Create(new Dal.Settings { Name = U("s"), Value = "1" });
                Assert.Equal(row.Id, db.GetSettings(row.Name).Id);
                row.Value = "2";
                db.Update(row);
                Assert.Equal("2", db.GetSettings(row.Id).Value);

                db.Delete(row);
                // After deleting, the lookup returns null rather than throwing, both by id and by
                // name.
                Assert.Null(db.GetSettings(row.Id));
                Assert.Null(db.GetSettings(row.Name));
            }
        }

        [Fact]
        public void Transaction_KeptOnlyAfterCommit() {
            string dropped = U("list"), kept = U("list");
            // The transaction is disposed without Commit, so its insert must be rolled back.
            using (var t = dal.CreateTransaction())
                t.CreateDatabase(new Database { Name = dropped });
            using (var t = dal.CreateTransaction()) {
                t.CreateDatabase(new Database { Name = kept });
                t.Commit();
            }
            using (var db = dal.Create()) {
                var names = db.GetDatabaseList().Select(d => d.Name).ToList();
                Assert.DoesNotContain(dropped, names);
                Assert.Contains(kept, names);
            }
        }

        [Fact]
        public void DbTypeHelper_NamesRoundTripAndConversions() {
            // Every enum member must survive the trip to its name and back.
            foreach (DbFieldType type in Enum.GetValues(typeof(DbFieldType)))
                Assert.Equal(type, DbTypeHelper.StringToType(DbTypeHelper.TypeToString(type)));
            // A localized label is not an accepted name, and the conversion throws a plain
            // Exception.
            Assert.Throws<Exception>(() => DbTypeHelper.StringToType("Текст"));
            // Bool defaults to "0", while string and date default to the empty string.
            Assert.Equal(new[] { "", "0", "" }, new[] { DbFieldType.String, DbFieldType.Bool, DbFieldType.DateTime }.Select(DbTypeHelper.GetDefaultValue));

            Func<DbFieldType, string, string> change = (type, value) => DbTypeHelper.ChangeType(DbFieldType.String, type, value);
            // The conversion to Sex trims and reads the gender word: " Жен " gives "2", "male"
            // gives "1" and anything else gives "0".
            Assert.Equal(new[] { "2", "1", "0" }, new[] { " Жен ", "male", "x" }.Select(v => change(DbFieldType.Sex, v)));
            // The Bool conversion accepts Russian words regardless of case and writes the .NET
            // names "False" and "True".
            Assert.Equal(new[] { "False", "True" }, new[] { "Нет", "да" }.Select(v => change(DbFieldType.Bool, v)));
            // The thread culture is switched to ru-RU, which uses a decimal comma, and restored in
            // finally so later tests on this thread see the old culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            try {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
                // Under ru-RU both "1.5" and "1,5" come out as "1.5", so stored decimals always
                // use the dot.
                Assert.Equal("1.5", change(DbFieldType.Decimal, "1.5"));
                Assert.Equal("1.5", change(DbFieldType.Decimal, "1,5"));
            } finally {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // A parseable date is written in a form the invariant culture reads back exactly.
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), DateTime.Parse(change(DbFieldType.DateTime, "2020-01-02 03:04:05"), CultureInfo.InvariantCulture));
            // Text that is not a date becomes DateTime.MinValue instead of raising an error.
            Assert.Equal(DateTime.MinValue, DateTime.Parse(change(DbFieldType.DateTime, "вчера"), CultureInfo.InvariantCulture));
        }

        [Fact]
        public void Settings_RoundTripThroughFile_DefaultsAndErrors() {
            var settings = fixture.Services.Get<ISettingsService>();
            // Random keys keep these entries apart from the program's own settings in the shared
            // file.
            string i = U("i"), d = U("d"), b = U("b"), s = U("s"), e = U("e");
            settings.Set(i, 42);
            settings.Set(d, 1.5m);
            settings.Set(b, true);
            settings.Set(s, "a#b");
            // An empty string is stored too. The fresh service below proves it loads back as ""
            // rather than missing.
            settings.Set(e, "");
            settings.Save();
            // Read as the next start reads it, by a service of its own.
            var next = (ISettingsService)Activator.CreateInstance(settings.GetType());
            Assert.True(next.Load());
            Assert.Equal("", next.Get<string>(e));
            // The in-memory values are overwritten after saving. Load must then replace them with
            // the file's values, not merge with them.
            settings.Set(i, 0);
            settings.Set(d, 0m);
            settings.Set(b, false);
            settings.Set(s, "");

            Assert.True(settings.Load());
            // The "#" inside "a#b" must survive the file format, and the types int, decimal and
            // bool are restored from text.
            Assert.Equal(new object[] { 42, 1.5m, true, "a#b" }, new object[] { settings.Get<int>(i), settings.Get<decimal>(d), settings.Get<bool>(b), settings.Get<string>(s) });
            // A missing key with a default returns the default. Without a default, the same lookup
            // throws CoreException.
            Assert.Equal(7, settings.Get(U("none"), 7));
            Assert.Throws<CoreException>(() => settings.Get<int>(U("none")));
            // Reading an int setting as DateTime fails with CoreException instead of giving a
            // default.
            Assert.Throws<CoreException>(() => settings.Get<DateTime>(i));
        }

        [Fact]
        public void ServiceProvider_GetsByTypeAndName_MissingThrows() {
            var services = fixture.Services;
            // Lookup by the service's Name returns the very instance that lookup by type returns.
            Assert.Same(services.Get<IDalService>(), services.Get(services.Get<IDalService>().Name));
            Assert.Throws<ServiceNotFoundException>(() => services.Get<IMissingService>());
            Assert.Throws<ServiceNotFoundException>(() => services.Get(U("none")));
        }

        /// <summary>
        /// Nothing registers this interface, so asking for it must throw.
        /// </summary>
        private interface IMissingService : IService {
        }

        /// <summary>
        /// Counts how often it is run. It passes its name as both first arguments of the base
        /// constructor.
        /// </summary>
        private class Cmd : CommandBase {
            public Cmd(string name) : base(name, name, null) { }
            public int Runs { get; private set; }
            public override void Execute(IServiceProvider provider) { Runs++; }
        }

        [Fact]
        public void Commands_GlobalAndContainerCommandsRunByName() {
            var commands = fixture.Services.Get<ICommandService>();
            Cmd global = new Cmd(U("g")), inGroup = new Cmd(U("c"));
            commands.RegisterCommand(global);
            // Containers are controls, so they are built and run on the GUI thread. ExecuteCommand
            // returns the service, which lets the two calls chain.
            fixture.Ui(() => {
                var container = new CommandContainer(U("bar"), fixture.Services);
                container.RegisterContainer(U("grp"), "grp", null).Register(inGroup);
                commands.RegisterContainer(container);
                commands.ExecuteCommand(global.Name).ExecuteCommand(inGroup.Name);
            });
            // The global command and the one nested in a group each ran exactly once, both found
            // by name alone.
            Assert.Equal(new[] { 1, 1 }, new[] { global.Runs, inGroup.Runs });
        }

        [Fact]
        public void Commands_ShowHideEnableDisableReachContainerAndGroup() {
            var commands = fixture.Services.Get<ICommandService>();
            Cmd top = new Cmd(U("t")), inGroup = new Cmd(U("c"));
            var items = fixture.Ui(() => {
                var container = new CommandContainer(U("bar"), fixture.Services);
                container.Register(top);
                var group = U("grp");
                container.RegisterContainer(group, "grp", null).Register(inGroup);
                commands.RegisterContainer(container);
                // The top command is a direct item of the container. The grouped one sits in the
                // drop-down button named after the group.
                return new[] { container.Items[top.Name], ((ToolStripDropDownButton)container.Items[group]).DropDownItems[inGroup.Name] };
            });
            // Reads each item as Available/Enabled on the GUI thread, for example
            // "True/False,False/True".
            Func<string> state = () => fixture.Ui(() => string.Join(",", items.Select(i => i.Available + "/" + i.Enabled)));

            fixture.Ui(() => commands.HideCommand(top.Name).HideCommand(inGroup.Name).DisableCommand(top.Name).DisableCommand(inGroup.Name));
            Assert.Equal("False/False,False/False", state());
            // Calls by name touch only the named command: top becomes visible and inGroup becomes
            // enabled.
            fixture.Ui(() => commands.ShowCommand(top.Name).EnableCommand(inGroup.Name));
            Assert.Equal("True/False,False/True", state());
            // Calls by type reach every registered Cmd, inside groups as well.
            fixture.Ui(() => commands.ShowCommand<Cmd>().EnableCommand<Cmd>());
            Assert.Equal("True/True,True/True", state());
            fixture.Ui(() => commands.HideCommand<Cmd>().DisableCommand<Cmd>());
            Assert.Equal("False/False,False/False", state());
        }

        [Fact]
        public void AutoUpdater_ComparesVersionAndExtractsZip() {
            var dir = Path.Combine(fixture.Home, U("upd"));
            Directory.CreateDirectory(Path.Combine(dir, "pack"));
            File.WriteAllText(Path.Combine(Path.Combine(dir, "pack"), "new.txt"), "2.0");
            var zip = Path.Combine(dir, "pack.zip");
            new FastZip().CreateZip(zip, Path.Combine(dir, "pack"), false, null);
            var info = Path.Combine(dir, "version.xml");
            // The update descriptor names the same version 2.0 and points at the local zip by its
            // path.
            File.WriteAllText(info, "<update><version>2.0</version><file>" + zip + "</file><message>m</message></update>");
            // Extraction goes into a fixed folder under the startup path, not into the test
            // directory, so it is deleted in finally.
            var target = Path.Combine(Application.StartupPath, "_updater");
            try {
                // The running version equals the offered one, so no update is needed.
                Assert.False(new AutoUpdater("2.0", info).NeedToUpdate());
                // The running version 1.0 is older, so the package is unpacked and true is
                // returned.
                Assert.True(new AutoUpdater("1.0", info).UpdateIfNeeded());
                Assert.Equal("2.0", File.ReadAllText(Path.Combine(target, "new.txt")));
            } finally {
                if (Directory.Exists(target)) Directory.Delete(target, true);
            }
        }

        [Fact]
        public void SmsParts_AtGsmAndUnicodeBoundaries() {
            // Latin text follows GSM-7 limits: 160 characters make one part, 161 make two, 306
            // still fit two at 153 each, and 307 need three.
            Assert.Equal(new[] { 1, 2, 2, 3 }, new[] { 160, 161, 306, 307 }.Select(n => SmsUtils.GetSmsPartsCount(new string('a', n))));
            // Cyrillic text follows UCS-2 limits: 70 per single part and 67 per part when split,
            // so 134 fit in two and 135 need three.
            Assert.Equal(new[] { 1, 2, 2, 3 }, new[] { 70, 71, 134, 135 }.Select(n => SmsUtils.GetSmsPartsCount(new string('я', n))));
            // A single Cyrillic character switches the whole text to the Unicode limit, so 71
            // characters take two parts.
            Assert.Equal(2, SmsUtils.GetSmsPartsCount(new string('a', 70) + "я"));
        }

        [Fact]
        public void Phones_NormalizedAndCounted() {
            // A blank number becomes twelve zeros. A leading 8 becomes 7, a 10-digit number gets 7
            // in front, and a foreign 12-digit number is kept.
            Assert.Equal(new[] { "000000000000", "79161234567", "79161234567", "79161234567", "380671234567" },
                new[] { " ", "+7 (916) 123-45-67", "89161234567", "9161234567", "380671234567" }.Select(SmsUtils.NormalizePhone));
            // Only digits are counted and kept, so the formatted number has length 11.
            Assert.Equal(11, PhoneUtils.Length("+7 (916) 123-45-67"));
            Assert.Equal("79161234567", PhoneUtils.Digits("+7 (916) 123-45-67"));
        }
    }
}
