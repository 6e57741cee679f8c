/*
 * Service exposing the main form and a way to run code on its thread.
 */
using System.Windows.Forms;

namespace SolsaNex.Core.Services.Gui {
    public interface IGuiService : IService {
        Form MainForm { get; }
        void Invoke(System.Threading.ThreadStart start);
    }
}
