using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Databases
{
    /// <summary>
    /// The page "databases": server and local databases, the stop list and their contacts.
    /// </summary>
    internal static class DatabasesPage
    {
        public static void Load(IServiceProvider provider)
        {
        }

        public static void Initialize(IServiceProvider provider)
        {
        }
    }
}
