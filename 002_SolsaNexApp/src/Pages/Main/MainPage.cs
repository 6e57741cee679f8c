using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Main
{
    /// <summary>
    /// The page "main": templates and scheduler on the left, the dashboard and other views on the right.
    /// </summary>
    internal static class MainPage
    {
        public static void Load(IServiceProvider provider)
        {
        }

        public static void Initialize(IServiceProvider provider)
        {
        }
    }
}
