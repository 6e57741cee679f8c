/*
 * Checks the running program held by ProgramFixture. It confirms that the module's services were
 * loaded, that a login writes the greeting and balance into the Sciter page header, that the
 * refresh command shows a new balance, and that settings survive a save and read-back. Expected
 * balance text is built from a fresh API client, and each login clears the header first so the old
 * text cannot satisfy an assertion.
 */
using System;
using SolsaNex.Api;
using SolsaNex.App.Services.ApplicationSettings;
using SolsaNex.App.Services.Async;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Login;
using SolsaNex.App.Services.Server;
using SolsaNex.Core.Services.Commands;
using SolsaNex.Core.Services.Gui;
using Xunit;

namespace SolsaNex.Tests {
    /// <summary>
    /// The program's start: the module's services, the login filling the header, the header's
    /// balance refresh and the settings.
    /// </summary>
    [Collection("program")]
    public class StartTests {
        private readonly ProgramFixture fixture;

        public StartTests(ProgramFixture fixture) {
            this.fixture = fixture;
        }

        private string Header(string selector) {
            // Page elements are read on the GUI thread through the fixture.
            return fixture.Ui(() => fixture.Services.Get<IPageService>().Sciter.RootElement.Find(selector).Text);
        }

        private string BalanceText() {
            // Each call opens its own client, so the balance is read fresh from the gateway.
            using (var client = fixture.Services.Get<IApiService>().Connect())
                return string.Format("Ваш баланс: {0} руб.", client.GetBalance().Money);
        }

        private void Login() {
            fixture.Ui(() => {
                var root = fixture.Services.Get<IPageService>().Sciter.RootElement;
                // The two header fields are blanked first, so that a login that writes nothing
                // fails the checks that follow.
                root.Find("#hello span").Text = "";
                root.Find("#price .label").Text = "";
            });
            // Login returns a thread, and Join waits for it to finish before the caller reads the
            // header.
            fixture.Services.Get<LoginService>().Login().Join();
        }

        [Fact]
        public void Start_LoadsModuleServices() {
            var services = fixture.Services;
            Assert.NotNull(services.Get<IApplicationSettingsService>());
            Assert.NotNull(services.Get<IApiService>());
            Assert.NotNull(services.Get<IDalService>());
            Assert.NotNull(services.Get<ILoginService>());
            Assert.NotNull(services.Get<IAsyncWaitService>());
        }

        [Fact]
        public void Login_FillsGreetingAndBalance() {
            Login();
            Assert.Equal("Здравствуйте, " + ProgramFixture.Login, Header("#hello span"));
            Assert.Equal(BalanceText(), Header("#price .label"));
        }

        [Fact]
        public void Refresh_ShowsBalanceAfterSend() {
            // This test spends real money on the program's gateway, so the balance text is read
            // before and after the send rather than being written as a constant.
            var before = BalanceText();
            var message = new Message { Type = MessageType.Sms, Sender = "Shop", Text = "hi" };
            message.Abonents.Add(new Abonent("79161234567", DateTime.Now));
            var request = new SendSmsRequest();
            request.Messages.Add(message);
            using (var client = fixture.Services.Get<IApiService>().Connect())
                client.SendSms(request);
            var after = BalanceText();
            Assert.NotEqual(before, after);

            // The command is started on the GUI thread, but the header is updated later, so the
            // test polls until the header shows the new balance.
            fixture.Ui(() => fixture.Services.Get<ICommandService>().ExecuteCommand("RefreshBalanceCommand"));
            fixture.WaitFor(() => Header("#price .label") == after);
        }

        [Fact]
        public void Settings_SavedAndReadBack_NewLoginUsedAtNextLogin() {
            var service = fixture.Services.Get<IApplicationSettingsService>();
            var saved = service.Settings;
            try {
                var data = service.Settings;
                data.DefaultSendingName = "Рассылка " + Guid.NewGuid();
                data.LiveInTray = !data.LiveInTray;
                data.Login = "other";
                service.Settings = data;

                var read = service.Settings;
                // The password was not changed, so it must read back as the fixture's saved one.
                Assert.Equal(new object[] { data.DefaultSendingName, data.LiveInTray, "other", ProgramFixture.Password },
                    new object[] { read.DefaultSendingName, read.LiveInTray, read.Login, read.Password });
                Login();
                Assert.Equal("Здравствуйте, other", Header("#hello span"));
                Assert.Equal("other", fixture.Services.Get<ApiService>().Login);
            } finally {
                // The original settings are restored and the program logs in again, so later tests
                // sharing the fixture see the demo login.
                service.Settings = saved;
                Login();
            }
        }
    }
}
