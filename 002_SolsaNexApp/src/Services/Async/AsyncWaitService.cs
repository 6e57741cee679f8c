/*
 * Blocks the caller behind a small modal window while the given work runs on a background thread.
 * Create makes a waiter with a caption and message, owned by the GUI service's main form. Run
 * shows the window, starts the thread once the window appears, and returns only after the window
 * closes. The thread closes the window in a finally block, whether the work finishes or throws.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SolsaNex.Core.Services.Gui;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Services.Async
{
    internal class AsyncWaitService : IAsyncWaitService
    {
        public AsyncWaitService(IServiceProvider provider)
        {
            Provider = provider;
        }

        private IServiceProvider Provider { get; set; }

        public string Name
        {
            get { return "AsyncWait"; }
        }

        public IWaiter Create(string text, string description)
        {
            return new Waiter(Provider.Get<IGuiService>().MainForm) { Text = text, Description = description };
        }

        /// <summary>
        /// Shows a modal wait window while the work runs on a background thread; the window's
        /// message loop lets the work's Invoke calls through.
        /// </summary>
        private class Waiter : IWaiter
        {
            public Waiter(Form owner)
            {
                Owner = owner;
            }

            private Form Owner { get; set; }
            public string Text { get; set; }
            public string Description { get; set; }
            public bool Finished { get; private set; }

            public IWaiter Run(ThreadStart exe)
            {
                using (var form = new Form { Text = Text, FormBorderStyle = FormBorderStyle.FixedDialog, ControlBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(360, 80) })
                {
                    form.Controls.Add(new Label { Text = Description, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                    // Starting the thread on Shown means the form's handle already exists when the
                    // thread later calls BeginInvoke on it.
                    form.Shown += (s, e) => new Thread(() =>
                    {
                        try
                        {
                            exe();
                        }
                        finally
                        {
                            // Finished is set before the close is queued, so it is true once Run
                            // returns. An exception from exe is not caught here and leaves on the
                            // background thread, not through Run.
                            Finished = true;
                            // BeginInvoke runs Close on the UI thread that owns the form;
                            // ShowDialog then returns and the using block disposes the form.
                            form.BeginInvoke((MethodInvoker)form.Close);
                        }
                    }) { IsBackground = true }.Start();
                    form.ShowDialog(Owner);
                }
                return this;
            }

            /// <summary>
            /// Nothing is held between calls, because Run disposes its own form.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
