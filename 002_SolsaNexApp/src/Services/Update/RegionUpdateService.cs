/*
 * Refreshes the operator and region of a phone-number row after that row is edited. Initialize
 * subscribes to the content panel's RowModified event. Each event starts a background thread that
 * asks the API for phone info. It then switches through IGuiService.Invoke to write the answer
 * into both the on-screen row and its stored item, commit, and refresh the row. Until Initialize
 * runs, edits trigger no lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using SolsaNex.Core;
using SolsaNex.Core.Services;
using SolsaNex.Core.Services.Gui;
using SolsaNex.App.Services.Server;
using SolsaNex.Dal;
using SolsaNex.App.Services.Data;
using SolsaNex.Api;
using SolsaNex.App.Services.Databases;
using SolsaNex.App.Pages.Databases.Gui;
using System.Threading;
using SolsaNex.App.Pages.Databases;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Services.Update
{
    /// <summary>
    /// Обновляет регионы и операторов для номеров при их редактировании
    /// </summary>
    [Export(typeof(IService))]
    class RegionUpdateService : IRegionUpdateService
    {
        [ImportingConstructor]
        public RegionUpdateService([Import("ServicesProvider")] IServiceProvider provider)
        {
            Provider = provider;
        }

        #region IService implementation
        public string Name
        {
            get { return "RegionUpdate"; }
        }
        #endregion

        private IServiceProvider Provider
        {
            get;
            set;
        }

        public void Initialize()
        {
            // Each call attaches the handler once more, so it is meant to be called a single time.
            Provider.Get<IDatabaseContentPanelService>().RowModified += RegionUpdateService_RowModified;
        }

        void RegionUpdateService_RowModified(Pages.Databases.Gui.DatabaseRow row)
        {
            // The client is connected on the event's thread but used and disposed only by the
            // worker thread.
            SmsClient api = Provider.Get<IApiService>().Connect();           
            // A background thread does not keep the process alive, so an unfinished lookup does
            // not block exit.
            new Thread(() =>
            {
                // Any failure in the lookup or the database update is swallowed, and the row keeps
                // its previous operator and region.
                try
                {
                    PhoneInfoResponse answer = api.GetPhoneInfo(new PhoneInfoRequest()
                    {
                        Phones = new List<String>(){row.Phone}
                    });

                    // Writing to the row and the panel goes through Invoke rather than happening
                    // directly on the worker thread.
                    Provider.Get<IGuiService>().Invoke(() =>
                    {
                        using(DataAccessor accessor = Provider.Get<IDalService>().CreateTransaction())
                        {
                            foreach (PhoneInfoResponse.Phone phone in answer.Phones)
                            {
                                // The item is looked up again by row.Id. If it is no longer found,
                                // it is skipped, but Commit still runs.
                                DatabaseItem dbItem = accessor.GetDatabaseItem(row.Id);
                                if (dbItem != null)
                                {
                                    // A null operator or region from the API is stored as an empty
                                    // string.
                                    row.Operator = dbItem.Operator = phone.Operator == null ? "" : phone.Operator;
                                    row.Region = dbItem.Region = phone.Region == null ? "" : phone.Region;
                                    accessor.Update(dbItem);
                                }
                            }
                            accessor.Commit();
                        }
                        Provider.Get<IDatabaseContentPanelService>().Refresh(row);
                    });
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs whether the lookup succeeded or threw, so the connection is released in
                    // both cases.
                    api.Dispose();
                }
            }){IsBackground = true}.Start();
        }
    }
}
