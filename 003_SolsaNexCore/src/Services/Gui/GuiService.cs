/*
 * Gives services the main form and runs delegates on its UI thread. Invoke goes through
 * Form.Invoke, which blocks the caller until the delegate finishes.
 */
using System.Windows.Forms;
using System.Threading;

namespace SolsaNex.Core.Services.Gui {
    class GuiService : IGuiService {
        public GuiService(Form form) {
            this.MainForm = form;
        }

        public Form MainForm {
            get;
            set;
        }

        public string Name {
            get { return "GuiService"; }
        }


        public void Invoke(System.Threading.ThreadStart start) {
            this.MainForm.Invoke(start);
        }
    }
}
