/*
 * Shows notifications in one label docked at the bottom of the main form, coloured by kind, and
 * hides it when a timer ticks after the given timeout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolsaNex.Core.Services.Gui {
    /// <summary>
    /// Shows a message in a strip at the bottom of the main form for the given time
    /// </summary>
    class NotificationService : INotificationService {
        public NotificationService(IServiceProvider provider) {
            this.Provider = provider;
        }

        private IServiceProvider Provider { get; set; }
        private Label Strip { get; set; }
        private Timer Timer { get; set; }

        public string Name {
            get { return "NotificationService"; }
        }

        public void Notify(String message, int timeout = 4000) {
            this.Show(message, Color.LightSteelBlue, timeout);
        }

        public void Warning(String message, int timeout = 4000) {
            this.Show(message, Color.Khaki, timeout);
        }

        public void Error(String message, int timeout = 4000) {
            this.Show(message, Color.LightCoral, timeout);
        }

        private void Show(string message, Color color, int timeout) {
            // The strip and timer are made on first use, so the main form must exist by the first
            // call; later calls reuse them.
            if (this.Strip == null) {
                this.Strip = new Label { Dock = DockStyle.Bottom, Height = 28, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(8, 0, 0, 0) };
                this.Timer = new Timer();
                this.Timer.Tick += (s, e) => { this.Timer.Stop(); this.Strip.Hide(); };
                this.Provider.Get<IGuiService>().MainForm.Controls.Add(this.Strip);
            }
            this.Strip.Text = message;
            this.Strip.BackColor = color;
            this.Strip.Show();
            this.Strip.BringToFront();
            // Stopping before setting the interval restarts the countdown, so a new message gets
            // its full timeout even while an earlier one is showing.
            this.Timer.Stop();
            // A zero or negative timeout becomes one millisecond, the smallest interval the timer
            // accepts, so such a message hides almost at once.
            this.Timer.Interval = Math.Max(1, timeout);
            this.Timer.Start();
        }
    }
}
