/*
 * Service exposing the header Sciter control and registering and activating pages by name.
 */
using System.Windows.Forms;
using HelpMaker.Gui.Sciter;

namespace SolsaNex.Core.Services.Gui {
    public interface IPageService : IService {
        SciterControl Sciter { get; }
        void RegisterPage(PageInfo info);
        void ActivatePage(string name);
    }
}
