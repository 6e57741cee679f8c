/*
 * Lets the user pick recipients for the project being created through ReceiversForm and adds them
 * to ICreateProjectService. Database receivers already in the project are passed to the form as
 * exclusions first. After OK, Mode 0 turns the selected server and local databases into
 * DatabaseReceiver entries, and any other mode adds one PhoneReceiver holding the entered phones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using SolsaNex.App.Services.Main;
using SolsaNex.App.Forms;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core;

namespace SolsaNex.App.Commands.Main
{
    public class AddReceiversCommand : ICommand
    {
        #region ICommand Members

        public Image Icon
        {
            get { return App.Properties.Resource.base_add; }
        }

        public string Name
        {
            get { return "AddReceivers"; }
        }

        public string Text
        {
            get { return "Добавить"; }
        }

        public void Execute(Core.IServiceProvider provider)
        {
            using (ReceiversForm form = new ReceiversForm(provider))
            {
                // The exclusion list is built before the dialog opens, so the form already knows
                // which databases the project has; phone receivers are dropped by GetOnlyDb.
                var receiver = GetOnlyDb(provider.Get<ICreateProjectService>().Receivers);

                form.Exclude(receiver);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.Mode == 0)
                    {
                        List<Receiver> receivers = new List<Receiver>();

                        // Server databases are visited before local ones, so their receivers come
                        // first in the added array.
                        foreach (SelectiveSmsDatabase[] databases in new SelectiveSmsDatabase[][] { form.ServerDatabases, form.LocalDatabases })
                        {
                            foreach (SelectiveSmsDatabase database in databases)
                            {
                                // A database needs both the Selected flag and at least one chosen
                                // id; one that is ticked with zero chosen entries is skipped.
                                // Count copies the database total, while Items holds only the
                                // chosen ids.
                                if (database.Selected && database.SelectedCount > 0)
                                {
                                    receivers.Add(new DatabaseReceiver()
                                    {
                                        Id = database.Id,
                                        Name = database.Name,
                                        Count = database.Count,
                                        Items = database.GetSelectedIds()
                                    });
                                }
                            }
                        }

                        // The whole batch goes in one Add call, which still runs when nothing
                        // qualified and the array is empty.
                        provider.Get<ICreateProjectService>().Add(receivers.ToArray());
                    }
                    else
                    {
                        // No PhoneReceiver is created when the form returns no phones.
                        if (form.Phones.Length > 0)
                        {
                            provider.Get<ICreateProjectService>().Add(new PhoneReceiver()
                            {
                                Phones = new List<string>(form.Phones)
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the DatabaseReceiver entries in their original order; other receiver types and
        /// null entries fail the is test, so [phone, dbA, dbB] gives [dbA, dbB].
        /// </summary>
        private DatabaseReceiver[] GetOnlyDb(Receiver[] receiver)
        {
            List<DatabaseReceiver> result = new List<DatabaseReceiver>();

            foreach (var item in receiver)              //выделяем только базы
            {
                if(item is DatabaseReceiver)
                {
                    result.Add((DatabaseReceiver)item);
                }
            }

            return result.ToArray();
        }

        #endregion
    }
}
