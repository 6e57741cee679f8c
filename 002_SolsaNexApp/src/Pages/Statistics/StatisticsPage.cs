using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Statistics
{
    /// <summary>
    /// The page "statistics": tasks and their items by date, status and delivery.
    /// </summary>
    internal static class StatisticsPage
    {
        public static void Load(IServiceProvider provider)
        {
        }

        public static void Initialize(IServiceProvider provider)
        {
        }
    }
}
