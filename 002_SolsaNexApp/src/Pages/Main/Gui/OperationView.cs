using SolsaNex.App.Services.Main;

namespace SolsaNex.App.Pages.Main.Gui
{
    /// <summary>
    /// A row of the mailing's conditions, shown as "field operation value".
    /// </summary>
    public class OperationView
    {
        public Condition Condition { get; set; }

        public string Description
        {
            get { return string.Format("{0} {1} {2}", Condition.Field, Condition.ToString(Condition.Operation), Condition.Value).Trim(); }
        }
    }
}
