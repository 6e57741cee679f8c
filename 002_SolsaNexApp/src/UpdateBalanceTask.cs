/*
 * Fetches the account balance over an API connection and writes it into the Sciter page: the money
 * total goes into the "#price .label" text, and one line per SMS area goes into "#price-popup".
 * The API call runs before Invoke, and only the DOM edits are handed to the GUI service's Invoke
 * as a delegate. The response is also kept in a static property, so the last fetched balance stays
 * readable after Execute returns.
 */
using System.Collections.Generic;
using HelpMaker.Gui.Sciter.Dom;
using SolsaNex.Api;
using SolsaNex.App.Services.Login;
using SolsaNex.App.Services.Server;
using SolsaNex.Core;
using SolsaNex.Core.Services.Gui;

namespace SolsaNex.App
{
    public class UpdateBalanceTask : ILoginTask
    {
        public UpdateBalanceTask(IServiceProvider provider)
        {
            Provider = provider;
        }

        public IServiceProvider Provider { get; set; }

        /// <summary>
        /// Static, so all instances share one value. It is null until the first GetBalance result
        /// is stored, and it keeps the previous value if GetBalance throws.
        /// </summary>
        public static BalanceResponse Balance { get; private set;}

        public void Execute()
        {
            using (var client = Provider.Get<IApiService>().Connect())
            {
                Balance = client.GetBalance();
                // The closure captures this local rather than the static, so the delegate renders
                // this response even if a later Execute replaces Balance before the delegate runs.
                var balance = Balance;
                Provider
                    .Get<IGuiService>()
                    .Invoke(() =>
                        {
                            using (ElementScope.Create())
                            {
                                var rootElement = Provider.Get<IPageService>().Sciter.RootElement;

                                rootElement.Find("#price .label").Text = string.Format("Ваш баланс: {0} руб.",
                                balance.Money);
                                var lines = new List<string>();
                                foreach (var sms in balance.SmsList)
                                {
                                    lines.Add(string.Format(
                                        "<div class=\"line\"><span class=\"country\">{0}</span>" +
                                        " <span>{1} Смс</span></div>", sms.Area, sms.Amount));
                                }
                                var element = rootElement.Find("#price-popup");
                                // Join puts a separator only between entries: two areas give line,
                                // separator, line; one area gives just its line; an empty SmsList
                                // gives an empty string.
                                var potentialHtml = string.Join("<div class=\"separator\"></div>", lines.ToArray());

                                // An empty joined string means there were no SMS entries, so a
                                // fixed placeholder is shown in the popup instead of leaving it
                                // blank.
                                if (string.IsNullOrEmpty(potentialHtml))
                                {
                                    element.InnerHtml = "<center>Нет средств</center>";
                                }
                                else
                                {
                                    element.InnerHtml = potentialHtml;
                                }
                            }
                        });
            }
        }
    }
}
