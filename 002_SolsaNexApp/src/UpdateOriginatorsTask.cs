/*
 * Fetches the originator data over an API connection and copies it into the create-project
 * service. The API call completes first, and only the two assignments are passed to the GUI
 * service's Invoke as a delegate.
 */
using System.Linq;
using SolsaNex.Api;
using SolsaNex.App.Services.Login;
using SolsaNex.App.Services.Main;
using SolsaNex.App.Services.Server;
using SolsaNex.Core;
using SolsaNex.Core.Services.Gui;

namespace SolsaNex.App
{
    internal class UpdateOriginatorsTask : ILoginTask
    {
        public UpdateOriginatorsTask(IServiceProvider provider)
        {
            Provider = provider;
        }

        public IServiceProvider Provider { get; set; }

        public void Execute()
        {
            using (var client = Provider.Get<IApiService>().Connect())
            {
                var originators = client.GetOriginator();
                Provider.Get<IGuiService>().Invoke(() =>
                    {
                        Provider.Get<ICreateProjectService>().Originators.Any = originators.AnyOriginator;
                        // Only each originator's Name is kept. The names are sorted with the
                        // default string comparer and copied into an array, so the stored list is
                        // a fixed snapshot and does not re-run the query.
                        Provider.Get<ICreateProjectService>().Originators.List = originators.Originators.
                            Select(s => s.Name).OrderBy(s => s).ToArray();
                    });
            }
        }
    }
}
