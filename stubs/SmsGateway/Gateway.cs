// Stand-in for the SMS gateway, written from this project's requests and responses
// (001_SolsaNexApi/src/Api.cs and SmsClient.cs). It is no copy of the real gateway: it keeps an
// account, its money, originators, sent messages and server databases while it runs, and answers
// in the XML that the responses' Load methods read. A call is told by the last path segment of
// the URL the client posts to (balance, originator, databases, phone_info, send_sms,
// delete_scheduled, sms_status, delete_database). Any refusal is answered with HTTP 200 and
// <response><error>text</error></response>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace SmsGateway {
    /// <summary>
    /// One message as it reached the gateway, one per abonent
    /// </summary>
    public class SentMessage {
        /// <summary>
        /// Get SMS ID given by the gateway (id_sms)
        /// </summary>
        public int IdSms { get; internal set; }

        /// <summary>
        /// Get turn ID: one per send call, shared by all its messages (id_turn)
        /// </summary>
        public int IdTurn { get; internal set; }

        /// <summary>
        /// Get number_sms the client gave the abonent
        /// </summary>
        public int NumberSms { get; internal set; }

        /// <summary>
        /// Get phone as sent
        /// </summary>
        public string Phone { get; internal set; }

        /// <summary>
        /// Get text
        /// </summary>
        public string Text { get; internal set; }

        /// <summary>
        /// Get originator
        /// </summary>
        public string Sender { get; internal set; }

        /// <summary>
        /// Get message type (sms, flashsms, wappush, vcard)
        /// </summary>
        public string Type { get; internal set; }

        /// <summary>
        /// Get time to send
        /// </summary>
        public DateTime TimeSend { get; internal set; }

        /// <summary>
        /// Get end of validity period
        /// </summary>
        public DateTime ValidityPeriod { get; internal set; }

        /// <summary>
        /// Get parts count
        /// </summary>
        public int Parts { get; internal set; }

        /// <summary>
        /// Get money charged
        /// </summary>
        public decimal Cost { get; internal set; }

        /// <summary>
        /// Get whether it was deleted while scheduled (and its money returned)
        /// </summary>
        public bool Deleted { get; internal set; }

        /// <summary>
        /// Get delivery state now
        /// </summary>
        public string State {
            get {
                DateTime time;
                return StateAt(DateTime.Now, out time);
            }
        }

        /// <summary>
        /// Computes delivery state at a moment
        /// </summary>
        /// <param name="now">Moment</param>
        /// <param name="time">Time of the final state, MinValue when there is none</param>
        /// <returns>not_deliver, send, expired or deliver</returns>
        internal string StateAt(DateTime now, out DateTime time) {
            time = DateTime.MinValue;
            if(!Regex.IsMatch(Phone.Replace("+", ""), @"^\d{11,15}$"))
                return "not_deliver";
            if(TimeSend > now)
                return "send";
            // Delivery takes two seconds plus one per part after the time to send.
            var delivered = TimeSend.AddSeconds(2 + Parts);
            if(ValidityPeriod < delivered) {
                time = ValidityPeriod;
                return "expired";
            }
            if(delivered > now)
                return "send";
            time = delivered;
            return "deliver";
        }
    }

    /// <summary>
    /// Phone database kept on the gateway
    /// </summary>
    public class GatewayDatabase {
        /// <summary>
        /// Get ID (id_base)
        /// </summary>
        public int Id { get; internal set; }

        /// <summary>
        /// Get name
        /// </summary>
        public string Name { get; internal set; }
    }

    /// <summary>
    /// The stand-in gateway: an HTTP server on 127.0.0.1
    /// </summary>
    public class Gateway : IDisposable {
        /// <summary>
        /// Originator state that lets a name send
        /// </summary>
        public const string AllowedState = "active";

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // Areas with the price of one SMS part; the longest matching prefix wins, "" matches all.
        private static readonly string[][] Areas = {
            new[] { "7", "Россия", "1.50" },
            new[] { "380", "Украина", "1.20" },
            new[] { "", "Другие страны", "4.00" }
        };

        // Number prefixes with region, operator and time zone; the longest matching prefix wins.
        private static readonly string[][] Prefixes = {
            new[] { "7916", "Москва", "МТС", "+3" },
            new[] { "7921", "Санкт-Петербург", "МегаФон", "+3" },
            new[] { "7913", "Новосибирская область", "МТС", "+7" },
            new[] { "38067", "Киев", "Киевстар", "+2" },
            new[] { "38050", "Харьков", "Vodafone", "+2" }
        };

        private readonly object sync = new object();
        private readonly int port;
        private readonly string login;
        private readonly string password;
        private readonly List<string[]> originators;
        private readonly bool anyOriginator;
        private readonly List<SentMessage> messages = new List<SentMessage>();
        private readonly List<GatewayDatabase> databases;
        private decimal money;
        private int lastSms = 1000;
        private int lastTurn;
        private HttpListener listener;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="port">Port on 127.0.0.1, 0 for a free one</param>
        /// <param name="login">Account login</param>
        /// <param name="password">Account password</param>
        /// <param name="money">Money on the account</param>
        /// <param name="originators">"Name:state,Name2:state"; only state "active" may send</param>
        /// <param name="anyOriginator">Whether any sender name may send</param>
        /// <param name="databasesFile">Server databases file, databases.xml beside the program by default</param>
        public Gateway(int port, string login, string password, decimal money, string originators, bool anyOriginator, string databasesFile = null) {
            this.port = port;
            this.login = login;
            this.password = password;
            this.money = money;
            this.anyOriginator = anyOriginator;
            this.originators = (originators ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(o => o.Trim().Split(':')).Select(o => new[] { o[0], o.Length > 1 ? o[1] : "" }).ToList();
            var file = databasesFile ?? Path.Combine(Path.GetDirectoryName(new Uri(typeof(Gateway).Assembly.CodeBase).LocalPath), "databases.xml");
            databases = XDocument.Load(file).Root.Elements("database")
                .Select(d => new GatewayDatabase { Id = (int)d.Attribute("id_base"), Name = d.Value }).ToList();
        }

        /// <summary>
        /// Get address it serves, known after Start
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// Get money left
        /// </summary>
        public decimal Money {
            get { lock(sync) return money; }
        }

        /// <summary>
        /// Get every message sent so far, in order
        /// </summary>
        public List<SentMessage> Messages {
            get { lock(sync) return messages.ToList(); }
        }

        /// <summary>
        /// Get server databases left
        /// </summary>
        public List<GatewayDatabase> Databases {
            get { lock(sync) return databases.ToList(); }
        }

        /// <summary>
        /// Starts serving on a background thread
        /// </summary>
        public void Start() {
            var free = port;
            if(free == 0) {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                free = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + free + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "SmsGateway" }.Start();
        }

        /// <summary>
        /// Stops serving
        /// </summary>
        public void Stop() {
            if(listener != null && listener.IsListening)
                listener.Close();
        }

        /// <summary>
        /// Stops serving
        /// </summary>
        public void Dispose() {
            Stop();
        }

        private void Serve() {
            while(true) {
                HttpListenerContext context;
                try {
                    context = listener.GetContext();
                } catch(Exception) {
                    return;     // stopped
                }
                XElement answer;
                try {
                    var request = XDocument.Load(context.Request.InputStream);
                    lock(sync)
                        answer = Handle(context.Request.Url.Segments.Last().Trim('/'), request);
                } catch(Exception ex) {
                    answer = new XElement("response", new XElement("error", ex.Message));
                }
                var bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + answer.ToString(SaveOptions.DisableFormatting));
                // One request a connection: Mono's listener stalls on a reused one and now and then refuses it.
                context.Response.KeepAlive = false;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private XElement Handle(string call, XDocument request) {
            var security = request.Root.Element("security") ?? new XElement("security");
            if(Attr(security.Element("login"), "value") != login || Attr(security.Element("password"), "value") != password)
                throw new Exception("Неверный логин или пароль");
            switch(call) {
                case "balance":
                    return new XElement("response", new XElement("money", money.ToString("0.00", Inv)),
                        Areas.Select(a => new XElement("sms", new XAttribute("area", a[1]), Math.Floor(money / Price(a)).ToString(Inv))));
                case "originator":
                    return new XElement("response", new XElement("any_originator", anyOriginator ? "TRUE" : "FALSE"),
                        new XElement("originators", originators.Select(o => new XElement("originator", new XAttribute("state", o[1]), o[0]))));
                case "databases":
                    return new XElement("response", new XElement("databases",
                        databases.Select(d => new XElement("database", new XAttribute("id_base", d.Id), d.Name))));
                case "phone_info":
                    return new XElement("response", new XElement("phones", request.Descendants("phone").Select(p => {
                        var row = Match(Prefixes, p.Value) ?? new[] { "", "unknown", "unknown", "unknown" };
                        return new XElement("phone", new XAttribute("operator", row[2]), new XAttribute("region", row[1]), new XAttribute("time_zone", row[3]), p.Value);
                    })));
                case "send_sms":
                    return Send(request);
                case "delete_scheduled":
                    return DeleteScheduled(request);
                case "sms_status":
                    var now = DateTime.Now;
                    return new XElement("response", request.Descendants("id_sms")
                        .Select(id => messages.FirstOrDefault(m => m.IdSms == int.Parse(id.Value, Inv) && !m.Deleted)).Where(m => m != null)
                        .Select(m => {
                            DateTime time;
                            var state = m.StateAt(now, out time);
                            return new XElement("state", new XAttribute("id_sms", m.IdSms),
                                new XAttribute("time", time == DateTime.MinValue ? "" : time.ToString("yyyy-MM-dd HH:mm:ss", Inv)), state);
                        }));
                case "delete_database":
                    var idBase = int.Parse(Attr(request.Descendants("base").FirstOrDefault(), "id_base") ?? "", Inv);
                    if(databases.RemoveAll(d => d.Id == idBase) == 0)
                        throw new Exception("База с id " + idBase + " не найдена");
                    return new XElement("response", new XElement("base", new XAttribute("id_base", idBase), "deleted"));
                default:
                    throw new Exception("Неизвестный вызов: " + call);
            }
        }

        private XElement Send(XDocument request) {
            var now = DateTime.Now;
            var batch = new List<SentMessage>();
            foreach(var message in request.Root.Elements("message")) {
                var sender = (string)message.Element("sender") ?? "";
                if(!anyOriginator && !originators.Any(o => o[0] == sender && o[1] == AllowedState))
                    throw new Exception("Отправитель '" + sender + "' не разрешён");
                var text = (string)message.Element("text") ?? "";
                foreach(var abonent in message.Elements("abonent")) {
                    var phone = Attr(abonent, "phone") ?? "";
                    var timeSend = ParseTime(Attr(abonent, "time_send"), now);
                    // Valid 24 hours from placing in the turn (or from the time to send, if later).
                    var validity = ParseTime(Attr(abonent, "validity_period"), (timeSend > now ? timeSend : now).AddHours(24));
                    var parts = Parts(text);
                    batch.Add(new SentMessage {
                        NumberSms = int.Parse(Attr(abonent, "number_sms") ?? "0", Inv), Phone = phone, Text = text, Sender = sender,
                        Type = Attr(message, "type"), TimeSend = timeSend, ValidityPeriod = validity, Parts = parts,
                        Cost = parts * Price(Match(Areas, phone))
                    });
                }
            }
            var cost = batch.Sum(m => m.Cost);
            if(cost > money)
                throw new Exception(string.Format(Inv, "Недостаточно средств: нужно {0:0.00} руб., на счёте {1:0.00} руб.", cost, money));
            money -= cost;
            lastTurn++;
            foreach(var m in batch) {
                m.IdSms = ++lastSms;
                m.IdTurn = lastTurn;
                messages.Add(m);
            }
            return new XElement("response", batch.Select(m => new XElement("information", new XAttribute("number_sms", m.NumberSms),
                new XAttribute("id_sms", m.IdSms), new XAttribute("id_turn", m.IdTurn), new XAttribute("parts", m.Parts),
                m.TimeSend > now ? "scheduled" : "send")));
        }

        private XElement DeleteScheduled(XDocument request) {
            // The ids are turn ids; every message of a turn is answered, deleted or not.
            var now = DateTime.Now;
            var answer = new XElement("response");
            var turns = request.Descendants("schedule").Select(s => int.Parse(Attr(s, "id_sms"), Inv)).Distinct();
            foreach(var m in messages.Where(m => turns.Contains(m.IdTurn))) {
                var status = m.Deleted ? "already_deleted" : m.TimeSend <= now ? "already_sent" : "deleted";
                if(status == "deleted") {
                    m.Deleted = true;
                    money += m.Cost;
                }
                answer.Add(new XElement("scheduled", new XAttribute("id_sms", m.IdSms), status));
            }
            return answer;
        }

        /// <summary>
        /// Parts of a text: with any char >= 128 it is Unicode, 70 chars in one part, else 67 per
        /// part; otherwise 160 in one part, else 153 per part
        /// </summary>
        private static int Parts(string text) {
            var unicode = text.Any(c => c >= 128);
            var single = unicode ? 70 : 160;
            var multi = unicode ? 67 : 153;
            return text.Length <= single ? 1 : (text.Length + multi - 1) / multi;
        }

        private static string[] Match(string[][] table, string phone) {
            var digits = phone.Replace("+", "");
            return table.Where(r => digits.StartsWith(r[0], StringComparison.Ordinal)).OrderByDescending(r => r[0].Length).FirstOrDefault();
        }

        private static decimal Price(string[] area) {
            return decimal.Parse(area[2], Inv);
        }

        private static DateTime ParseTime(string text, DateTime missing) {
            return string.IsNullOrEmpty(text) ? missing :
                DateTime.ParseExact(text, new[] { "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss" }, Inv, DateTimeStyles.None);
        }

        private static string Attr(XElement element, string name) {
            return element == null || element.Attribute(name) == null ? null : element.Attribute(name).Value;
        }
    }
}
