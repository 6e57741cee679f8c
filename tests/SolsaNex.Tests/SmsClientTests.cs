/*
 * Runs SmsClient and its request types against in-process Gateway instances. Each test starts its
 * own gateway on a free loopback port with the demo login, a chosen amount of money and the sender
 * list "Shop:active,News:order", then points SOLSANEX_GATEWAY_URL at it before building the
 * client. Balances, charges, statuses and errors are then checked both in the client's answers and
 * in the gateway's recorded Messages, Databases and Money. Because the tests share the program's
 * collection, each one restores the program's gateway URL when it is disposed.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using SmsGateway;
using SolsaNex.Api;
using Xunit;

namespace SolsaNex.Tests {
    /// <summary>
    /// SmsClient against the stand-in gateway (stubs/SmsGateway) hosted in-process on a free
    /// loopback port. Tests of this class run one after another, so the process-wide
    /// SOLSANEX_GATEWAY_URL each of them sets is not changed under it.
    /// </summary>
    [Collection("program")]
    public class SmsClientTests : IDisposable {
        // The program's tests share the process; each test here points the client back at the
        // program's gateway when it ends.
        private readonly string programGateway = Environment.GetEnvironmentVariable("SOLSANEX_GATEWAY_URL");

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so this restores
        /// the URL that was read when that test's instance was created.
        /// </summary>
        public void Dispose() {
            Environment.SetEnvironmentVariable("SOLSANEX_GATEWAY_URL", programGateway);
        }

        private const string Login = "demo";
        private const string Password = "secret";

        /// <summary>
        /// Call this before creating the SmsClient, so the URL is already set when the client is
        /// built. Port 0 leaves the choice of a free port to the gateway, and its Url carries the
        /// port it was given.
        /// </summary>
        private static Gateway StartGateway(decimal money = 100m) {
            var gateway = new Gateway(0, Login, Password, money, "Shop:active,News:order", false);
            gateway.Start();
            Environment.SetEnvironmentVariable("SOLSANEX_GATEWAY_URL", gateway.Url);
            return gateway;
        }

        /// <summary>
        /// Builds a one-message SMS request whose abonents all share the sender and text; the tests
        /// vary only the abonents' numbers, send times and validity.
        /// </summary>
        private static SendSmsRequest SendRequest(string sender, string text, params Abonent[] abonents) {
            var message = new Message { Type = MessageType.Sms, Sender = sender, Text = text };
            message.Abonents.AddRange(abonents);
            var request = new SendSmsRequest();
            request.Messages.Add(message);
            return request;
        }

        /// <summary>
        /// Drops the seconds and any smaller part of the time. The status test needs this because
        /// the gateway works to the minute: for example 12:34:56.789 becomes 12:34:00.
        /// </summary>
        private static DateTime ToMinute(DateTime time) {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
        }

        /// <summary>
        /// The per-area counts are the money divided by the area's price, with the fraction cut
        /// off. For example 100 / 1.50 = 66.67 gives 66, 100 / 1.20 = 83.33 gives 83, and 100 /
        /// 4.00 = 25.
        /// </summary>
        [Fact]
        public void GetBalance_GivesMoneyAndSmsCountPerArea() {
            using(var gateway = StartGateway(100m))
            using(var client = new SmsClient(Login, Password)) {
                var balance = client.GetBalance();

                Assert.Equal(100m, balance.Money);
                // Prices per part: Россия 1.50, Украина 1.20, other countries 4.00.
                Assert.Equal(66m, balance.GetForArea("Россия"));
                Assert.Equal(83m, balance.GetForArea("Украина"));
                Assert.Equal(25m, balance.GetForArea("Другие страны"));
            }
            // A negative balance is passed through unchanged rather than clamped to zero.
            using(var gateway = StartGateway(-12.5m))
            using(var client = new SmsClient(Login, Password))
                Assert.Equal(-12.5m, client.GetBalance().Money);
        }

        [Fact]
        public void UpdateDatabasePhone_WritesAContactWithOnlyPhoneAndRegion() {
            // This test needs no gateway: it serializes the request with its credentials and reads
            // the single phone element's attributes. The name is empty and number_phone is "1".
            var request = new UpdateDatabasePhoneRequest { Id = 3 };
            request.Items.Add(new UpdateDatabasePhoneRequest.PhoneItem { Phone = "79161234567", Region = "Москва" });
            var phone = XDocument.Parse(request.Auth(Login, Password).Serialize()).Descendants("phone").Single();
            Assert.Equal(new[] { "79161234567", "", "Москва", "1" }, new[] { "phone", "name", "region", "number_phone" }.Select(a => phone.Attribute(a).Value));
        }

        [Fact]
        public void GetOriginator_GivesNamesStatesAndAnyFlag() {
            using(var gateway = StartGateway())
            using(var client = new SmsClient(Login, Password)) {
                var answer = client.GetOriginator();

                // The originators come back in the order of the list passed to the Gateway
                // constructor, as name and status.
                Assert.Equal(new[] { "Shop:active", "News:order" }, answer.Originators.Select(o => o.Name + ":" + o.Status));
                Assert.False(answer.AnyOriginator);
            }
        }

        [Fact]
        public void GetDatabases_GivesServerDatabasesFromDataFile() {
            using(var gateway = StartGateway())
            using(var client = new SmsClient(Login, Password)) {
                var databases = client.GetDatabases();

                Assert.Equal(gateway.Databases.Count, databases.Count);
                // The gateway seeds three databases, one of which is id 11.
                Assert.Equal(3, databases.Count);
                Assert.Equal("Клиенты", databases.Single(d => d.Id == 11).Name);
            }
        }

        [Fact]
        public void GetPhoneInfo_GivesRegionOperatorAndTimeZoneByPrefix() {
            using(var gateway = StartGateway())
            using(var client = new SmsClient(Login, Password)) {
                var answer = client.GetPhoneInfo(new PhoneInfoRequest { Phones = { "+79161234567", "15551234567" } });

                var moscow = answer.Phones[0];
                // A number keeps its leading "+" in the answer. The region, operator and time zone
                // come from the number's prefix.
                Assert.Equal(new[] { "+79161234567", "Москва", "МТС", "+3" }, new[] { moscow.Number, moscow.Region, moscow.Operator, moscow.TimeZone });
                // The client turns the gateway's "unknown" region and operator into "-".
                var unknown = answer.Phones[1];
                // The time zone is not mapped to "-": it keeps the gateway's "unknown".
                Assert.Equal(new[] { "15551234567", "-", "-", "unknown" }, new[] { unknown.Number, unknown.Region, unknown.Operator, unknown.TimeZone });
            }
        }

        [Fact]
        public void SendSms_Now_ChargesPartsPerAreaAndRecordsMessages() {
            using(var gateway = StartGateway(10m))
            using(var client = new SmsClient(Login, Password)) {
                // 200 Latin characters exceed one 160-character part, so they split into
                // 153-character parts: ceil(200 / 153) = 2.
                var text = new string('a', 200);    // Latin, 2 parts of 153
                var answer = client.SendSms(SendRequest("Shop", text,
                    new Abonent("79161234567", DateTime.Now), new Abonent("380671234567", DateTime.Now)));

                // NumberSms counts the abonents from 1 in request order, and the IdSms values
                // match the gateway's Messages in the same order.
                Assert.Equal(new[] { 1, 2 }, answer.Informations.Select(i => i.NumberSms));
                Assert.All(answer.Informations, i => Assert.Equal(2, i.Parts));
                Assert.All(answer.Informations, i => Assert.Equal("send", i.Status));
                Assert.Equal(gateway.Messages.Select(m => m.IdSms), answer.Informations.Select(i => i.IdSms));
                // 2 parts at 1.50 (Россия) and 2 parts at 1.20 (Украина).
                Assert.Equal(4.60m, client.GetBalance().Money);
                var sent = gateway.Messages[0];
                Assert.Equal(new[] { "79161234567", text, "Shop", "sms" }, new[] { sent.Phone, sent.Text, sent.Sender, sent.Type });

                // Cyrillic text counts 70 chars in one part, then 67 per part.
                var unicode = client.SendSms(SendRequest("Shop", new string('я', 71), new Abonent("79161234567", DateTime.Now)));
                // 71 Cyrillic characters exceed the 70 that fit in one part, so they split into
                // parts of 67: ceil(71 / 67) = 2.
                Assert.Equal(2, unicode.Informations.Single().Parts);
            }
        }

        [Fact]
        public void SendSms_FromSenderNotAllowedOrBeyondMoney_IsRefused() {
            // With only 1.00 of money, a one-part send to Россия at 1.50 is refused for lack of
            // money.
            using(var gateway = StartGateway(1m))
            using(var client = new SmsClient(Login, Password)) {
                // "Nobody" is not in the sender list at all, while "News" is listed but its status
                // is "order", not "active". The client turns each refusal into a plain Exception
                // carrying the gateway's text.
                var unknown = Assert.Throws<Exception>(() => client.SendSms(SendRequest("Nobody", "Hi", new Abonent("79161234567", DateTime.Now))));
                var notActive = Assert.Throws<Exception>(() => client.SendSms(SendRequest("News", "Hi", new Abonent("79161234567", DateTime.Now))));
                var poor = Assert.Throws<Exception>(() => client.SendSms(SendRequest("Shop", "Hi", new Abonent("79161234567", DateTime.Now))));

                Assert.Contains("Nobody", unknown.Message);
                Assert.Contains("News", notActive.Message);
                Assert.StartsWith("Недостаточно средств", poor.Message);
                // A refused send records no message and charges nothing.
                Assert.Empty(gateway.Messages);
                Assert.Equal(1m, gateway.Money);
            }
        }

        [Fact]
        public void DeleteScheduled_ByTurnId_DeletesScheduledMessagesAndReturnsMoney() {
            using(var gateway = StartGateway(100m))
            using(var client = new SmsClient(Login, Password)) {
                // A send time an hour ahead makes the gateway hold the messages as "scheduled". It
                // still charges them at once: 100 - 2 × 1.50 = 97.
                var later = DateTime.Now.AddHours(1);
                var sent = client.SendSms(SendRequest("Shop", "Later", new Abonent("79161234567", later), new Abonent("79211234567", later)));
                Assert.All(sent.Informations, i => Assert.Equal("scheduled", i.Status));
                Assert.Equal(97m, gateway.Money);

                // As the program does it: each item's turn id, repeated for items of one turn.
                var answer = client.DeleteScheduled(new DeleteScheduledRequest { Ids = sent.Informations.Select(i => i.TurnSms).ToList() });

                // Deleting by turn id gives one item per message, answered with the message's
                // IdSms rather than with the turn id.
                Assert.Equal(sent.Informations.Select(i => i.IdSms), answer.Items.Select(i => i.Id));
                Assert.All(answer.Items, i => Assert.Equal("deleted", i.Status));
                Assert.All(gateway.Messages, m => Assert.True(m.Deleted));
                // The charge for deleted scheduled messages is refunded, bringing the money back
                // from 97 to 100.
                Assert.Equal(100m, client.GetBalance().Money);
            }
        }

        [Fact]
        public void GetSmsStatus_ComputesStatesFromNumberTimesAndValidity() {
            using(var gateway = StartGateway(100m))
            using(var client = new SmsClient(Login, Password)) {
                var past = DateTime.Now.AddMinutes(-10);
                // The four abonents each produce one state. The first, sent in the past, is
                // delivered. "123" is not a valid number, so it is not delivered. The third is due
                // an hour ahead, so it is still "send". The fourth has a validity that has already
                // passed, so it has expired.
                var sent = client.SendSms(SendRequest("Shop", "Hi",
                    new Abonent("79161234567", past),
                    new Abonent("123", past),
                    new Abonent("79161234567", DateTime.Now.AddHours(1)),
                    new Abonent("79161234567", past) { ValidityPeriod = past }));
                var request = new SmsStatusRequest();
                request.SmsIds.AddRange(sent.Informations.Select(i => i.IdSms));

                var statuses = client.GetSmsStatus(request).Statuses;

                Assert.Equal(request.SmsIds, statuses.Select(s => s.Id));
                Assert.Equal(new[] { "deliver", "not_deliver", "send", "expired" }, statuses.Select(s => s.State));
                // Delivered a few seconds (2 + parts) after the time to send, which goes to the minute.
                Assert.Equal(ToMinute(past).AddSeconds(3), statuses[0].Time);
                // States that never reached a time report DateTime.MinValue.
                Assert.Equal(DateTime.MinValue, statuses[1].Time);
                Assert.Equal(DateTime.MinValue, statuses[2].Time);
                Assert.Equal(ToMinute(past), statuses[3].Time);
            }
        }

        [Fact]
        public void DeleteDatabase_RemovesKnownAndRefusesUnknownId() {
            using(var gateway = StartGateway())
            using(var client = new SmsClient(Login, Password)) {
                Assert.Equal(12, client.DeleteDatabase(new DeleteDatabaseRequest { Id = 12 }).Id);
                // Id 12 is already gone by the second call, so the gateway refuses it with its own
                // message.
                var unknown = Assert.Throws<Exception>(() => client.DeleteDatabase(new DeleteDatabaseRequest { Id = 12 }));

                Assert.Equal("База с id 12 не найдена", unknown.Message);
                Assert.Equal(new[] { 11, 15 }, client.GetDatabases().Select(d => d.Id));
                // The remaining ids agree between the client's list and the gateway's own list.
                Assert.Equal(new[] { 11, 15 }, gateway.Databases.Select(d => d.Id));
            }
        }

        [Fact]
        public void Calls_WithWrongPasswordOrNoGateway_ThrowWithGatewayOrConnectionText() {
            using(var gateway = StartGateway())
            using(var client = new SmsClient(Login, "wrong")) {
                var refused = Assert.Throws<Exception>(() => client.GetBalance());
                // A wrong password is refused by the gateway itself, and its text is the
                // exception's message.
                Assert.Equal("Неверный логин или пароль", refused.Message);

                // Once the gateway is stopped, the client wraps the connection failure: the outer
                // Exception has the WebException as its inner exception and repeats its message.
                gateway.Stop();
                var down = Assert.Throws<Exception>(() => client.GetOriginator());
                Assert.IsType<WebException>(down.InnerException);
                Assert.Equal(down.InnerException.Message, down.Message);
            }
        }

        [Fact]
        public void FakeSmsClient_SendSms_AnswersEveryAbonentWithoutGateway() {
            // The URL is set to port 1 on loopback so that no gateway is reachable. FakeSmsClient
            // still answers, with one single-part item for each abonent.
            Environment.SetEnvironmentVariable("SOLSANEX_GATEWAY_URL", "http://127.0.0.1:1/");
            using(var client = new FakeSmsClient(Login, Password)) {
                var answer = client.SendSms(SendRequest("Shop", "Hi", new Abonent("79161234567", DateTime.Now), new Abonent("79211234567", DateTime.Now)));

                Assert.Equal(2, answer.Informations.Count);
                Assert.All(answer.Informations, i => Assert.Equal(1, i.Parts));
            }
        }
    }
}
