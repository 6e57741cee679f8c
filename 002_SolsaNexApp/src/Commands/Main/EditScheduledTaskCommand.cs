/*
 * Moves a scheduled mailing to a new time chosen by the user. Execute rejects tasks whose time has
 * already passed and asks for a date through GetDate. On a background waiter it deletes the
 * server's scheduled copies and resends every send item at the new time, rebuilding each text from
 * the contact data loaded by BuildUsers and formatted by BuildApiMessage and ReplaceMacros. The
 * new server ids and turns are written back to the items and the task in one data transaction, and
 * the scheduler view is updated on the GUI thread. On failure the old time is put back and an
 * error is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.Api;
using SolsaNex.Dal;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using SolsaNex.Core;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Server;
using SolsaNex.App.Services.Main;
using SolsaNex.App.Services.Async;
using SolsaNex.App.Services.Statistics;
using SolsaNex.App.Forms;
using System.Drawing;
using SolsaNex.App.Properties;
using Message = SolsaNex.Api.Message;

namespace SolsaNex.App.Commands.Main
{
    public class EditScheduledTaskCommand
    {
        public Image Icon
        {
            get { return Resource.AddFile; }
        }

        public string Name
        {
            get { return "EditScheduledTask"; }
        }

        public string Text
        {
            get { return "Редактировать"; }
        }

        #region ICommand Members

        public void Execute(SolsaNex.Core.IServiceProvider provider)
        {
            var task = provider.Get<ISchedulerService>().Current;
            if (task == null)
                return;

            // A task whose time is now or earlier counts as already sent and cannot be moved.
            if (task.When <= DateTime.Now)
            {
                provider.Get<INotificationService>().Notify("Невозможно изменить рассылку, так как она уже разослана", 4000);
                return;
            }

            var newDate = GetDate(task.When);
            // GetDate returns DateTime.MinValue when the dialog is not confirmed, so that value
            // means the user made no change.
            if (newDate == DateTime.MinValue)
                return;

            // The new time is set on the task before the worker starts, so the resend and the
            // stored row both use it; if something fails the old time is put back.
            var oldDate = task.When;
            task.When = newDate;
            provider.Get<IAsyncWaitService>().Create("Изменение даты рассылки", "Пожалуйста, подождите").Run(() =>
            {
                try
                {
                    // The item and task updates below are grouped in this transaction and
                    // committed together at the end.
                    using (var dal = provider.Get<IDalService>().CreateTransaction())
                    using (var api = provider.Get<IApiService>().Connect())
                    {
                        // Delete
                        var smsItems = dal.GetSendItems(task.Id);
                        // The delete keys are each item's ServerTurn, the same key the delete
                        // command uses.
                        var deleteRequest = new DeleteScheduledRequest()
                        {
                            Ids = smsItems.Select(s => s.ServerTurn).ToList()
                        };

                        // Create a new one
                        var request = new SendSmsRequest();
                        var items = dal.GetSendItems(task.Id);
                        var users = BuildUsers(dal, items);
                        foreach (var smsItem in items)
                        {
                            // A phone with no saved contact still gets a message, but its macros
                            // come out empty apart from #phone#.
                            var item = users.FirstOrDefault(u => u.Phone == smsItem.Phone) ?? new FullDatabaseItem() { Phone = smsItem.Phone };
                            // Each send item becomes its own message with a single abonent, so
                            // every phone gets personalised text and request.Messages[i] lines up
                            // with items[i] in the update loop.
                            var message = BuildApiMessage(task, item); ;
                            // task.When already holds the new date here, so every abonent is
                            // scheduled at the chosen time.
                            var abonent = new Abonent(smsItem.Phone, task.When);
                            message.Abonents.Add(abonent);
                            request.Messages.Add(message);
                        }
                        // The server copies are deleted once every message is built, just before
                        // the resend, so a failure while building leaves them in place.
                        api.DeleteScheduled(deleteRequest);
                        var sent = api.SendSms(request);

                        // Update
                        // Each item keeps the id and turn of its new server copy, so a later move
                        // or delete reaches that copy and not the deleted one.
                        for (int i = 0; i < items.Count; i++)
                        {
                            // The reply is matched by the NumberSms of the message's only abonent;
                            // First throws when no reply carries it, which jumps to the catch
                            // before Commit.
                            var info = sent.Informations.First(s => s.NumberSms == request.Messages[i].Abonents[0].NumberSms);
                            items[i].ServerId = info.IdSms;
                            items[i].ServerTurn = info.TurnSms;
                            dal.Update(items[i]);
                        }
                        // The task row is saved with its new When in the same transaction as its
                        // items.
                        dal.Update(task);
                        dal.Commit();
                    }
                    provider.Get<IGuiService>().Invoke(() => 
                    {
                        provider.Get<ISchedulerService>().Change(task);
                        provider.Get<INotificationService>().Notify("Изменение даты рассылки прошло успешно", 4000);
                    });
                }
                catch (Exception ex)
                {
                    // This restores the in-memory time, so the task keeps showing its previous
                    // date.
                    task.When = oldDate;
                    provider.Get<Core.Services.Gui.IGuiService>().Invoke(() => provider.Get<Core.Services.Gui.INotificationService>().Error("Ошибка: " + ex.Message, 4000));
                }
            });
        }

        #endregion

        /// <summary>
        /// Loads the saved contact for each phone and attaches its extra field values. Contacts are
        /// grouped by database id so that each database's field list and values are read once; for
        /// example, five phones spread over two databases mean two GetDatabaseFields calls. Phones
        /// with no contact are skipped. Every field of a database must have a value for each
        /// contact, or the method throws. The result comes out grouped by database rather than in
        /// smsItems order.
        /// </summary>
        private static List<FullDatabaseItem> BuildUsers(DataAccessor dal, List<SendItem> smsItems)
        {
            var userDatabases = new Dictionary<int, List<FullDatabaseItem>>();
            foreach (var smsItem in smsItems)
            {
                var item = dal.GetDatabaseItemByPhone(smsItem.Phone, -1);
                if (item == null)
                    continue;
                
                // The first contact seen from a database creates that database's group.
                if (!userDatabases.ContainsKey(item.Database))
                    userDatabases.Add(item.Database, new List<FullDatabaseItem>());

                userDatabases[item.Database].Add(new FullDatabaseItem()
                {
                    Birthday = item.Birthday,
                    Database = item.Database,
                    Id = item.Id,
                    ModifiedDate = item.ModifiedDate,
                    Name = item.Name,
                    Phone = item.Phone,
                    Sex = item.Sex,
                    State = item.State,
                    Surname = item.Surname,
                    Thirdname = item.Thirdname,
                });
            }

            foreach (var group in userDatabases)
            {
                var fields = dal.GetDatabaseFields(group.Key);
                var extras = dal.GetExtraFieldsValues(group.Key, -1);
                foreach (var item in group.Value)
                {
                    var itemFields = new List<DatabaseField>();
                    foreach (var field in fields)
                    {
                        var extra = extras.FirstOrDefault(f => f.ExtraField == field.Id && f.ItemId == item.Id);
                        if (extra == null)
                            throw new Exception("Can't find field value");

                        itemFields.Add(new DatabaseField()
                        {
                            Name = field.Name,
                            Type = field.Type,
                            Value = extra.Value
                        });
                    }
                    // Fields follow the order returned by GetDatabaseFields.
                    item.Fields = itemFields.ToArray();
                }
            }

            return userDatabases.SelectMany(s => s.Value).ToList();
        }

        /// <summary>
        /// Type 0 gives a flash SMS, 1 a plain SMS and 2 an SMS with a link; any other type throws
        /// CoreException. For type 2 the text after the last CRLF is the URL: "Hello
        /// #name#\r\nLINK" gives the macro-replaced text "Hello ..." and Url "LINK". With no CRLF
        /// the whole text is sent with an empty Url.
        /// </summary>
        internal static Message BuildApiMessage(SendTask task, FullDatabaseItem item)
        {
            if (task.Type == 0)
            {
                return new Message()
                {
                    Type = MessageType.FlashSms,
                    Text = ReplaceMacros(task.Message, item),
                    Sender = task.Originator
                };
            }
            else if (task.Type == 1)
            {
                return new Message()
                {
                    Type = MessageType.Sms,
                    Text = ReplaceMacros(task.Message, item),
                    Sender = task.Originator
                };
            }
            else if (task.Type == 2)
            {
                int pos = task.Message.LastIndexOf("\r\n");
                if (pos == -1)
                    return new Message()
                    {
                        Type = MessageType.Sms,
                        Text = ReplaceMacros(task.Message, item),
                        Sender = task.Originator,
                        Url = ""
                    };

                var message = task.Message.Substring(0, pos).Trim();
                // Substring(pos) still starts with the CRLF, and Trim removes it.
                var url = task.Message.Substring(pos).Trim();
                return new Message()
                {
                    Type = MessageType.Sms,
                    Text = ReplaceMacros(message, item),
                    Sender = task.Originator,
                    Url = url
                };
            }
            else
            {
                throw new CoreException("Invalid sms type");
            }
        }
        
        /// <summary>
        /// Substitutes each macro with the contact's value, using an empty string for a missing
        /// surname, name or middle name, an unset birthday (MinValue) or an unknown sex. The
        /// birthday uses the current culture's short date format, and a phone-only contact leaves
        /// every macro but #phone# empty.
        /// </summary>
        internal static string ReplaceMacros(string message, FullDatabaseItem item)
        {
            return message
                .Replace("#phone#", item.Phone)
                .Replace("#last name#", item.Surname ?? "")
                .Replace("#name#", item.Name ?? "")
                .Replace("#middle name#", item.Thirdname ?? "")
                .Replace("#birthday#", item.Birthday == DateTime.MinValue ? "" : item.Birthday.ToShortDateString())
                .Replace("#sex#", item.Sex == Sex.Man ? "мужчина" : (item.Sex == Sex.Woman ? "женщина" : ""));
        }

        /// <summary>
        /// Shows the change-time dialog with both dates set to initial and prolonging turned off,
        /// and returns the chosen start date, or DateTime.MinValue when the dialog is not
        /// confirmed; because the method is virtual, a subclass can supply a date without the form.
        /// </summary>
        protected virtual DateTime GetDate(DateTime initial)
        {
            using (var changeTime = new ChangeTimeForm())
            {
                changeTime.SendProlong = false;
                changeTime.StartDate = initial;
                changeTime.EndDate = initial;
                if (changeTime.ShowDialog() == DialogResult.OK)
                {
                    return changeTime.StartDate;
                }
            }
            return DateTime.MinValue;
        }
    }
}
