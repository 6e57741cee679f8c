using SolsaNex.App.Services.Main;

namespace SolsaNex.App.Pages.Main.Gui
{
    /// <summary>
    /// A row of the mailing's receivers: the receiver and the text shown for it.
    /// </summary>
    public class ReceiversView
    {
        public Receiver Receiver { get; set; }
        public string Description { get; set; }
    }
}
