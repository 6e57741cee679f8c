/*
 * Fetches the database list over an API connection and stores it in a static property; it does not
 * touch the GUI.
 */
using System.Collections.Generic;
using SolsaNex.Api;
using SolsaNex.App.Services.Login;
using SolsaNex.App.Services.Server;
using SolsaNex.Core;

namespace SolsaNex.App
{
    public class UpdateServerStatisticsTask : ILoginTask
    {
        public UpdateServerStatisticsTask(IServiceProvider provider)
        {
            Provider = provider;
        }

        public IServiceProvider Provider { get; set; }

        /// <summary>
        /// Static, so all instances share one value. It is null until the first Execute completes
        /// and is replaced as a whole on each call.
        /// </summary>
        public static List<Database> Databases { get; private set;}

        public void Execute()
        {
            using (var client = Provider.Get<IApiService>().Connect())
            {
                Databases = client.GetDatabases();
            }
        }
    }
}
