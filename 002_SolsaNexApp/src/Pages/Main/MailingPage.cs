using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Main
{
    /// <summary>
    /// The new mailing: its view on the main page, its receivers, conditions and sending.
    /// </summary>
    internal static class MailingPage
    {
        public static void Load(IServiceProvider provider)
        {
        }

        public static void Initialize(IServiceProvider provider)
        {
        }
    }
}
