/*
 * Backs the form for a new SMS mailing: its properties read and write the MainUserControl
 * directly, converting receivers and conditions to and from the view's row objects. CreateProject
 * turns what the form holds into gateway messages and stored records. It reads every form value
 * first. Then, inside the wait service's Run, it expands receivers into contacts with GetContacts,
 * filters them with Meets and Compare, sends one message per contact, stores the SendTask with a
 * SendItem per message and commits. Form work after the send goes through IGuiService.Invoke, and
 * a failure anywhere in that block is shown as an error notification instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using SolsaNex.App.Commands.Main;
using SolsaNex.App.Pages.Main;
using SolsaNex.App.Pages.Main.Gui;
using SolsaNex.Core.Services;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Databases;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Dal;
using SolsaNex.Api;
using SolsaNex.App.Services.ApplicationSettings;
using SolsaNex.App.Services.Async;
using SolsaNex.App.Services.Server;

namespace SolsaNex.App.Services.Main
{
    using Core;
    /// <summary>
    /// Holds no state besides View and Provider; the form properties pass straight through to View,
    /// so the control must be set before they are used.
    /// </summary>
    internal class CreateProjectService: ICreateProjectService
    {
        public CreateProjectService(MainUserControl control, IServiceProvider provider)
        {
            this.View = control;
            this.Provider = provider;
        }

        public string Name { get { return "CreateProject"; } }
        
        public MainUserControl View { get; set; }
        public IServiceProvider Provider { get; set; }

        public string Sender
        {
            get { return View.Sender; }
            set { View.Sender = value; }
        }

        public string Caption
        {
            get { return View.Caption;  }
            set { View.Caption = value; }
        }

        public SmsType Type
        {
            get { return View.Type; }
            set { View.Type = value; }
        }

        public Sms Sms
        {
            get { return View.Sms; }
            set
            {
                // Type is set from the runtime class before the message itself, so a null or an
                // Sms subclass that GetType does not know throws CoreException and leaves the
                // view's message unchanged.
                View.Type = GetType(value);
                View.Sms = value;
            }
        }

        private SmsType GetType(Sms value)
        {
            // E.g. a WapSms maps to SmsType.WapSms; the four tests check sibling classes, so each
            // known message matches exactly one of them.
            if (value is PlainSms)
                return SmsType.Sms;
            else if (value is FlashSms)
                return SmsType.FlashSms;
            else if (value is WapSms)
                return SmsType.WapSms;
            else if (value is VCard)
                return SmsType.VCard;

            throw new CoreException("Invalid sms type");
        }

        public bool SendImideatly
        {
            get { return View.SendImideatly;  }
            set { View.SendImideatly = value; }
        }

        public bool FilterAllConditions
        {
            get { return View.FilterAllConditions; }
            set { View.FilterAllConditions = value; }
        }

        public DateTime StartDate
        {
            get { return View.StartDate; }
            set { View.StartDate = value; }
        }

        public bool SendProlong
        {
            get { return View.SendProlong; }
            set { View.SendProlong = value; }
        }

        public DateTime FinishDate
        {
            get { return View.EndDate; }
            set { View.EndDate = value; }
        }

        public Receiver[] Receivers
        {
            // Builds a fresh array on each read, so changing the array does not touch the view's
            // list, though the Receiver objects in it are the view's own.
            get 
            {
                List<Receiver> collection = new List<Receiver>();
                foreach (var receiverView in View.Receivers)
	                collection.Add(receiverView.Receiver);

                return collection.ToArray();
            }
            set 
            { 
                // Replaces the view's list outright; each row's Description is computed now by
                // FormatReceiver, which also rewrites phone numbers inside a PhoneReceiver.
                List<ReceiversView> receivers = new List<ReceiversView>();
                foreach (Receiver item in value)
                    receivers.Add(new ReceiversView() { Receiver = item, Description = FormatReceiver(item) });

                View.Receivers = receivers;
            }
        }

        public Condition[] Conditions
        {
            get 
            {
                List<Condition> collection = new List<Condition>();
                foreach (OperationView item in View.Operations)
                    collection.Add(item.Condition);

                return collection.ToArray();
            }
            set
            {
                List<OperationView> conditions = new List<OperationView>();
                foreach (Condition condition in value)
                    conditions.Add(new OperationView() { Condition = condition });

                View.Operations = conditions;
            }
        }

        public void Add(Condition condition)
        {
            View.Operations.Add(new OperationView() { Condition = condition });
            // Assigning the list back to itself runs the view's setter with the changed list; the
            // Add above only changes the list.
            this.View.Operations = View.Operations;
        }

        public void Add(Condition[] conditions)
        {
            foreach (Condition condition in conditions)
                View.Operations.Add(new OperationView() { Condition = condition });

            this.View.Operations = View.Operations;
        }

        public void Add(Receiver database)
        {
            View.Receivers.Add(new ReceiversView() { Receiver = database, Description = FormatReceiver(database) });
            this.View.Receivers = View.Receivers;
        }

        public void Add(Receiver[] databases)
        {
            // Same as the single-item overload, but the view's setter runs once for the whole
            // batch.
            foreach (Receiver database in databases)
                View.Receivers.Add(new ReceiversView() { Receiver = database, Description = FormatReceiver(database) });

            this.View.Receivers = View.Receivers;
        }

        public void Update(Receiver receiver)
        {
            // A database receiver is matched by Id, so a new instance describing the same database
            // still updates its row; a phone receiver is matched only by reference.
            if (receiver is DatabaseReceiver)
            {
                var db = (DatabaseReceiver)receiver;
                ReceiversView view = View.Receivers.Find(r => r.Receiver is DatabaseReceiver && ((DatabaseReceiver)r.Receiver).Id == db.Id);
                // No matching row leaves the descriptions as they were; the setter below still
                // runs.
                if (view != null) view.Description = FormatReceiver(db);
            }
            else if (receiver is PhoneReceiver)
            {
                var db = (PhoneReceiver)receiver;
                ReceiversView view = View.Receivers.Find(r => r.Receiver == db);
                if (view != null) view.Description = FormatReceiver(db);
            }

            this.View.Receivers = View.Receivers;
        }

        public void Update(Condition condition)
        {
            this.View.Operations = View.Operations;
        }

        /// <summary>
        /// Describes a receiver for its row; for a phone list it first normalizes the phones in
        /// place, so the stored Receiver changes too.
        /// </summary>
        private string FormatReceiver(Receiver db)
        {
            if (db is PhoneReceiver)
            {
                var recv = (PhoneReceiver)db;

                for (int i = 0; i < recv.Phones.Count; i++)
			    {
                    string phone = recv.Phones[i] ?? "";

                    // E.g. the 11 digits "89001234567" become "79001234567", and the 10 digits
                    // "9001234567" become "79001234567"; any other length or first digit is kept,
                    // and a null entry stays null because only these two branches write back.
                    if (phone.Length == 11 && phone.StartsWith("8"))
                        recv.Phones[i] = "7" + phone.Substring(1);
                    else if (phone.Length == 10 && phone.StartsWith("9"))
                        recv.Phones[i] = "7" + phone;
                }

                return string.Join(", ", recv.Phones.ToArray());
            }
            else if (db is DatabaseReceiver)
            {
                var recv = (DatabaseReceiver)db;

                // E.g. a database named Clients with Count 20 and 5 chosen Items shows "Clients (5
                // из 20)"; with all 20 chosen the first format shows "Clients (20 из 20)".
                if (recv.Items.Length == recv.Count)
                    return string.Format("{0} ({1} из {1})", recv.Name, recv.Count);
                
                return string.Format("{0} ({1} из {2})", recv.Name, recv.Items.Length, recv.Count);
            }

            // Any other Receiver subclass gets this placeholder text.
            return "#???";
        }

        public bool AnyOriginator
        {
            get { return View.AnyOriginator; }
            set { View.AnyOriginator = value; }
        }

        public string[] Originators
        {
            get { return View.Originators; }
            set { View.Originators = value; }
        }

        
        IOriginatorsSource ICreateProjectService.Originators
        {
            // Hands out a new OriginatorSource bound to this service on each read.
            get { return new OriginatorSource(this); }
        }

        public void ReloadTemplates()
        {
            // The accessor lives only for the load; the loaded templates are passed to the view
            // before it is disposed.
            using (DataAccessor dal = Provider.Get<IDalService>().Create())
                View.ReloadTemplates(dal.LoadTemplates());
        }

        public void ClearForm(string message)
        {
            // Puts in a new, empty message of the currently selected type, so clearing keeps the
            // chosen kind; a type outside these four cases keeps the old message.
            switch(Type)
            {
                case SmsType.Sms: Sms = new PlainSms(); break;
                case SmsType.FlashSms: Sms = new FlashSms(); break;
                case SmsType.WapSms: Sms = new WapSms(); break;
                case SmsType.VCard: Sms = new VCard(); break;
            }
        
            // Empty arrays, not null, since both setters enumerate their value.
            this.Receivers = new Receiver[0];
            this.Conditions = new Condition[0];

            Provider.Get<INotificationService>().Notify(message, 4000);
        }

        public void Initialize()
        {
            View.Initialize();
        }

        /// <summary>
        /// The contact's own fields a condition can test, as the view offers them.
        /// </summary>
        internal static readonly string[] ContactFields = { "Имя", "Фамилия", "Отчество", "Телефон", "Дата рождения", "Пол" };

        // The gateway's statuses of a message taken into its turn.
        private static readonly string[] SentStatuses = { "send", "scheduled" };

        /// <summary>
        /// Sends the message to the receivers' phones through the gateway, then stores the task
        /// with an item per phone and clears the form. A refused send stores nothing and leaves the
        /// form as it is.
        /// </summary>
        public void CreateProject()
        {
            // All form values are read here, before Run, so the delegate does not read the view;
            // its only way back to the form is IGuiService.Invoke.
            var sms = Sms;
            var receivers = Receivers;
            var conditions = Conditions;
            var all = FilterAllConditions;
            // FinishDate is used only when SendProlong is on; otherwise MinValue is passed on.
            var end = SendProlong ? FinishDate : DateTime.MinValue;
            // When is the current time for an immediate send, else StartDate, and every abonent
            // below gets that same time; Message holds the text kept with the task, per
            // GetTaskMessage.
            var task = new SendTask
            {
                Name = Caption,
                Message = GetTaskMessage(sms),
                Originator = Sender,
                When = SendImideatly ? DateTime.Now : StartDate,
                Type = GetTaskType(Type)
            };

            Provider.Get<IAsyncWaitService>().Create("Создание рассылки", "Пожалуйста, подождите").Run(() =>
            {
                try
                {
                    // A data accessor made by CreateTransaction and a gateway connection, both
                    // disposed when the block ends; the records are committed only at the end,
                    // after the gateway has answered.
                    using (var dal = Provider.Get<IDalService>().CreateTransaction())
                    using (var api = Provider.Get<IApiService>().Connect())
                    {
                        var request = new SendSmsRequest();
                        // One message per contact. Contacts are not merged, so a phone reached
                        // through two receivers gets two messages.
                        foreach (var contact in GetContacts(dal, receivers, conditions, all))
                        {
                            // A business card is built here from the card's fields; every other
                            // type comes from EditScheduledTaskCommand.BuildApiMessage with the
                            // task and the contact.
                            var message = sms is VCard ? BuildVCardMessage((VCard)sms, task.Originator) : EditScheduledTaskCommand.BuildApiMessage(task, contact);
                            // MinValue, the abonent's default, sends no validity period.
                            message.Abonents.Add(new Abonent(contact.Phone, task.When) { ValidityPeriod = end });
                            request.Messages.Add(message);
                        }
                        // The whole batch goes out in one request; a throw here skips every
                        // dal.Create below and lands in the catch.
                        var response = api.SendSms(request);

                        // Created before its items; each SendItem then takes task.Id.
                        dal.Create(task);
                        foreach (var message in request.Messages)
                        {
                            // Each message got its contact's abonent added in the loop above, read
                            // back here as the first in its list.
                            var abonent = message.Abonents[0];
                            // Matches the gateway's answer to this message by NumberSms; First
                            // throws when no answer matches, which ends in the catch without
                            // reaching Commit.
                            var information = response.Informations.First(i => i.NumberSms == abonent.NumberSms);
                            // E.g. status "scheduled" counts as sent; any other status marks the
                            // item Error and is stored as its Error text.
                            var sent = SentStatuses.Contains(information.Status);
                            dal.Create(new SendItem
                            {
                                Task = task.Id,
                                Phone = abonent.Phone,
                                ServerId = information.IdSms,
                                ServerTurn = information.TurnSms,
                                State = (int)(sent ? SendItemStatus.Sended : SendItemStatus.Error),
                                // A sent message waits for its delivery state from the gateway.
                                Delivery = (int)(sent ? SendItemDelivery.Send : SendItemDelivery.Unknown),
                                Error = sent ? "" : information.Status,
                                Message = message.Text
                            });
                        }
                        // Runs after every item has been created, so the task and all its items
                        // are committed together.
                        dal.Commit();
                    }
                    // The form is cleared with a notice and the scheduler list reloaded to show
                    // the new task, all on the GUI side.
                    Provider.Get<IGuiService>().Invoke(() =>
                    {
                        ClearForm("Рассылка создана");
                        Provider.Get<ISchedulerService>().Reload();
                        // The dashboard, shown again, counts the new mailing on its next pass.
                        Provider.Get<IMainPageService>().ActivatePage(MainPage.Dashboard);
                    });
                    // Runs after the GUI work is handed off; a throw here is also reported by the
                    // catch, though the mailing is by then committed.
                    new UpdateBalanceTask(Provider).Execute();
                }
                catch (Exception ex)
                {
                    // Only the exception's message is shown, after the prefix text.
                    Provider.Get<IGuiService>().Invoke(() => Provider.Get<INotificationService>().Error("Ошибка: " + ex.Message));
                }
            });
        }

        /// <summary>
        /// The type EditScheduledTaskCommand reads back: 0 flash, 1 SMS, 2 WAP; a business card is
        /// 3, which it refuses to reschedule.
        /// </summary>
        private static int GetTaskType(SmsType type)
        {
            // Any SmsType other than these three, VCard included, becomes 3.
            switch (type)
            {
                case SmsType.FlashSms: return 0;
                case SmsType.Sms: return 1;
                case SmsType.WapSms: return 2;
                default: return 3;
            }
        }

        /// <summary>
        /// A WAP message keeps its link on the last line, after "\r\n"; a business card its name.
        /// </summary>
        private static string GetTaskMessage(Sms sms)
        {
            // E.g. a WapSms with Content "Hi" and Link "x" gives "Hi\r\nx"; any message that is
            // not plain, flash or WAP is taken as a VCard by the final cast.
            if (sms is PlainSms)
                return ((PlainSms)sms).Content;
            if (sms is FlashSms)
                return ((FlashSms)sms).Content;
            if (sms is WapSms)
                return ((WapSms)sms).Content + "\r\n" + ((WapSms)sms).Link;
            return ((VCard)sms).Name;
        }

        private static Message BuildVCardMessage(VCard card, string sender)
        {
            // The message text and the contact name are both the card's Name, Url is its Site, and
            // Index and State go to PostalCode and Region.
            return new Message
            {
                Type = MessageType.VCard,
                Sender = sender,
                Text = card.Name,
                Url = card.Site,
                VCard = new VCardData
                {
                    Name = card.Name,
                    PhoneCell = card.MobilePhone,
                    PhoneWork = card.WorkPhone,
                    PhoneFax = card.Fax,
                    EMail = card.EMail,
                    Position = card.Position,
                    Organisation = card.Organization,
                    Additional = card.Description,
                    Address = new Address { Street = card.Address, City = card.City, Region = card.State, PostalCode = card.Index, Country = card.Country }
                }
            };
        }

        /// <summary>
        /// A database's chosen contacts with their extra fields and a phone list's phones, those
        /// meeting the conditions (any number of them with none given), less the stop list's
        /// phones.
        /// </summary>
        private static List<FullDatabaseItem> GetContacts(DataAccessor dal, Receiver[] receivers, Condition[] conditions, bool all)
        {
            // Contacts are gathered in receiver order; an empty receiver array yields an empty
            // list, and the request then carries no messages.
            var contacts = new List<FullDatabaseItem>();
            foreach (var receiver in receivers)
            {
                if (receiver is DatabaseReceiver)
                {
                    var database = (DatabaseReceiver)receiver;
                    // Loads the whole database and keeps only the rows whose Id is among the
                    // chosen Items.
                    contacts.AddRange(dal.LoadDatabase(database.Id).Where(c => database.Items.Contains(c.Id)));
                }
                else
                    contacts.AddRange(((PhoneReceiver)receiver).Phones.Select(p => new FullDatabaseItem { Phone = p }));
            }

            // The stop items are read once for the whole filter; a contact is dropped when any of
            // them IsSamePhone its phone.
            var stop = dal.GetDatabaseItems(10000000);
            return contacts
                .Where(c => conditions.Length == 0 || (all ? conditions.All(k => Meets(c, k)) : conditions.Any(k => Meets(c, k))))
                .Where(c => !stop.Any(s => s.IsSamePhone(c.Phone)))
                .ToList();
        }

        /// <summary>
        /// A field the contact lacks meets no condition.
        /// </summary>
        private static bool Meets(FullDatabaseItem contact, Condition condition)
        {
            var field = GetField(contact, condition.Field);
            if (field == null)
                return false;

            // Null values and expectations count as empty text, so e.g. an unset surname meets
            // Empty.
            var value = field.Value ?? "";
            var expected = condition.Value ?? "";
            switch (condition.Operation)
            {
                // These four tests ignore the field type; e.g. StartsWith "Ann" matches "anna"
                // because case is ignored under the current culture.
                case Operation.Empty: return value.Trim() == "";
                case Operation.NotEmpty: return value.Trim() != "";
                case Operation.StartsWith: return value.StartsWith(expected, StringComparison.CurrentCultureIgnoreCase);
                case Operation.Contains: return value.IndexOf(expected, StringComparison.CurrentCultureIgnoreCase) != -1;
            }

            // The remaining operations compare by type; e.g. an Integer field "25" against "30"
            // gives a negative order, so Less and LessOrEqual hold.
            var order = Compare(value, expected, field.Type);
            switch (condition.Operation)
            {
                case Operation.Equals: return order == 0;
                case Operation.NotEquals: return order != 0;
                case Operation.More: return order > 0;
                case Operation.Less: return order < 0;
                case Operation.MoreOrEqual: return order >= 0;
                // Serves LessOrEqual and any operation not listed above.
                default: return order <= 0;
            }
        }

        /// <summary>
        /// The contact's own fields by their labels in ContactFields, else its extra field.
        /// </summary>
        private static DatabaseField GetField(FullDatabaseItem contact, string name)
        {
            // The labels here must match ContactFields and the condition's Field text exactly; any
            // other name goes to the contact's extra fields.
            switch (name)
            {
                case "Имя": return new DatabaseField { Type = DbFieldType.String, Value = contact.Name };
                case "Фамилия": return new DatabaseField { Type = DbFieldType.String, Value = contact.Surname };
                case "Отчество": return new DatabaseField { Type = DbFieldType.String, Value = contact.Thirdname };
                case "Телефон": return new DatabaseField { Type = DbFieldType.String, Value = contact.Phone };
                case "Дата рождения":
                    // An unset birthday (MinValue) becomes empty text, so Empty and NotEmpty treat
                    // it as missing; a set one is written in the invariant culture, which Compare
                    // reads back.
                    return new DatabaseField { Type = DbFieldType.DateTime, Value = contact.Birthday == DateTime.MinValue ? "" : contact.Birthday.ToString(CultureInfo.InvariantCulture) };
                // Sex is compared as its numeric enum value written as text.
                case "Пол": return new DatabaseField { Type = DbFieldType.Sex, Value = ((int)contact.Sex).ToString() };
                default: return contact.GetField(name);
            }
        }

        /// <summary>
        /// Numbers and dates compare by value, a stored one read as DbTypeHelper writes it
        /// (invariant culture), a typed one in the current culture; a flag or a sex by the value
        /// DbTypeHelper makes of it; the rest as text, ignoring case.
        /// </summary>
        private static int Compare(string value, string expected, DbFieldType type)
        {
            switch (type)
            {
                case DbFieldType.Integer:
                case DbFieldType.Decimal:
                    decimal number, expectedNumber;
                    // The TryParse results are not checked, so text that does not parse compares
                    // as 0.
                    decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number);
                    decimal.TryParse(expected, NumberStyles.Any, CultureInfo.CurrentCulture, out expectedNumber);
                    return number.CompareTo(expectedNumber);
                case DbFieldType.DateTime:
                    DateTime date, expectedDate;
                    // Likewise, a date that does not parse compares as DateTime.MinValue.
                    DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                    DateTime.TryParse(expected, CultureInfo.CurrentCulture, DateTimeStyles.None, out expectedDate);
                    // Only the date part counts; e.g. a stored birthday at 14:00 equals an
                    // expected value naming the same day.
                    return date.Date.CompareTo(expectedDate.Date);
                case DbFieldType.Bool:
                case DbFieldType.Sex:
                    // Both sides go through DbTypeHelper.ChangeType with the same type and are
                    // then compared ordinally, so two spellings it maps to the same value are
                    // equal.
                    return string.CompareOrdinal(DbTypeHelper.ChangeType(type, type, value), DbTypeHelper.ChangeType(type, type, expected));
                default:
                    return string.Compare(value, expected, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        public void GenerateDefaultCaption()
        {
            // A missing setting becomes empty text; "#date#" is replaced by today's short date in
            // the current culture.
            string name = (Provider.Get<IApplicationSettingsService>().Settings.DefaultSendingName ?? "").Trim();
            name = name.Replace("#date#", DateTime.Now.ToShortDateString());
            string suggested = name;

            using (DataAccessor dal = Provider.Get<IDalService>().Create())
            {
                // Reads every stored task with no date limit, so the names of past mailings count
                // too.
                List<SendTask> tasks = dal.GetSendTasks(DateTime.MinValue, DateTime.MaxValue);
                // E.g. when "News" and "News_1" exist, the loop tries News_1, then News_2, and
                // stops; the lambda reads suggested as it changes.
                for (int i = 1; tasks.Find(t => t.Name == suggested) != null; ++i)
                    suggested = name + "_" + i;
            }

            this.Caption = suggested;
        }
    }
}
