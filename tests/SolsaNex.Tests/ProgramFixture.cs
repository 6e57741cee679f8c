using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SmsGateway;
using SolsaNex.App.Services.Server;
using SolsaNex.Core;
using IServiceProvider = SolsaNex.Core.IServiceProvider;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolsaNex.Tests {
    /// <summary>
    /// The program as it starts: a main form given to CoreProvider.Load and run on a GUI thread of
    /// its own, a user folder in a temporary directory holding the saved login, and the gateway
    /// stand-in on a free loopback port.
    /// </summary>
    public class ProgramFixture : IDisposable {
        public const string Login = "demo";
        public const string Password = "secret";

        public ProgramFixture() {
            Home = Path.Combine(Path.GetTempPath(), "solsanex-tests-" + Guid.NewGuid().ToString("N"));
            var settings = Path.Combine(Path.Combine(Path.Combine(Home, "config"), "solsaNex"), "Settings");
            Directory.CreateDirectory(settings);
            File.WriteAllText(Path.Combine(settings, "settings.dat"), "Login#" + Login + "\r\nPassword#" + Password);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));

            Gateway = new Gateway(0, Login, Password, 1000m, "Shop:active,News:order", false);
            Gateway.Start();
            Environment.SetEnvironmentVariable("SOLSANEX_GATEWAY_URL", Gateway.Url);

            var started = new ManualResetEvent(false);
            Thread = new Thread(() => {
                Form = new XtraForm { Width = 1000, Height = 700 };
                Form.Shown += (s, e) => started.Set();
                Core = new CoreProvider();
                Core.Load(Form);
                Application.Run(Form);
            });
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.IsBackground = true;
            Thread.Start();
            Assert.True(started.WaitOne(90000), "the main form was not shown");
            // The login starts on the same Shown event, after this fixture was told of it.
            WaitFor(() => Services.Get<ApiService>().Login == Login);
        }

        public string Home { get; private set; }
        public Gateway Gateway { get; private set; }
        public Form Form { get; private set; }
        public CoreProvider Core { get; private set; }
        public IServiceProvider Services { get { return Core.Services; } }
        private Thread Thread { get; set; }

        /// <summary>
        /// Runs the action on the GUI thread, as a click would, and waits for it.
        /// </summary>
        public void Ui(Action action) {
            Form.Invoke(action);
        }

        public T Ui<T>(Func<T> func) {
            T result = default(T);
            Form.Invoke((Action)(() => result = func()));
            return result;
        }

        /// <summary>
        /// Waits until the condition, read on the GUI thread, holds; work that runs off the GUI
        /// thread ends this way.
        /// </summary>
        public void WaitFor(Func<bool> condition, int timeout = 20000) {
            var end = DateTime.Now.AddMilliseconds(timeout);
            while (!Ui(condition)) {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        public void Dispose() {
            Ui(() => { Core.UnLoad(); Form.Close(); });
            Gateway.Dispose();
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> {
    }
}
