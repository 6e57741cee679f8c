using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;

namespace SolsaNex.Api {
    /// <summary>
    /// Base request
    /// </summary>
    public abstract class Request {
        /// <summary>
        /// Serialize request body
        /// </summary>
        /// <returns>Serialized XML request body</returns>
        protected abstract string SerializeBody();

        /// <summary>
        /// Ctor
        /// </summary>
        public Request() {
            // Credentials start as empty strings, so Serialize and Auth can read and write
            // Security without a null check.
            Security = new Security("", "");
        }

        /// <summary>
        /// Get or set SolsaNex auth credentials
        /// </summary>
        public Security Security { get; set; }

        /// <summary>
        /// Quotes XML
        /// </summary>
        /// <param name="data">XML data</param>
        /// <returns>Quoted XML data</returns>
        protected string Quote(string data) {
            // Ampersand is replaced first so the entities added by the later replacements are not
            // escaped a second time: "a<b&c" becomes "a&lt;b&amp;c". Values end up inside
            // double-quoted attributes or element text, so the double quote is escaped and the
            // apostrophe is left as is. A null value is written as an empty one.
            return (data ?? "").Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Serialize request
        /// </summary>
        /// <returns>Serialized XML request with body</returns>
        public string Serialize() {
            // The body ({0}) is inserted as raw XML and must already be escaped by the subclass.
            // Only the login and password are quoted here.
            return String.Format(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
                    <request>
                        <security>
                            <login value=""{1}"" />
                            <password value=""{2}"" />
                        </security>
                        {0}
                    </request>", SerializeBody(), Quote(Security.Login), Quote(Security.Password));
        }

        /// <summary>
        /// Set authorization tokens
        /// </summary>
        /// <param name="Login">User</param>
        /// <param name="Password">User password</param>
        /// <returns>This request</returns>
        public Request Auth(string Login, string Password) {
            Security.Login = Login;
            Security.Password = Password;

            // Returns the base type so calls can be chained, e.g. new BalanceRequest().Auth(login,
            // password).Serialize().
            return this;
        }
    }

    /// <summary>
    /// Balance request
    /// </summary>
    public class BalanceRequest : Request {
        /// <summary>
        /// Serialize request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            return "";
        }
    }

    /// <summary>
    /// Base response
    /// </summary>
    public abstract class Response {
        /// <summary>
        /// Ctor
        /// </summary>
        protected Response() {
        }
    }

    /// <summary>
    /// Balance response
    /// </summary>
    public class BalanceResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public BalanceResponse() {
            // The list starts empty, and Load appends to it, so calling Load twice on one object
            // doubles the entries.
            SmsList = new List<Sms>();
        }

        /// <summary>
        /// Account balance
        /// </summary>
        public decimal Money { get; set; }

        /// <summary>
        /// Balance for SMS per regions
        /// </summary>
        public List<Sms> SmsList { get; set; }

        /// <summary>
        /// Loads response from succeccful response
        /// </summary>
        /// <param name="doc">XML to parse</param>
        /// <returns>Parsed response</returns>
        public BalanceResponse Load(XmlDocument doc) {
            // Both lookups search the whole document at any depth, so they find the first money
            // element and every sms element wherever they appear.
            var money = doc.SelectSingleNode("//money");
            var nodeList = doc.SelectNodes("//sms");
            if(money != null) {
                // Empty text gives 0. The comma is turned into a dot so "12,50" and "12.50" both
                // give 12.50 under the invariant culture, and "-12,50" gives -12.50.
                var str = money.InnerText.Replace(',', '.');
                Money = str.Trim() == "" ? 0 : decimal.Parse(str, CultureInfo.InvariantCulture);
            }
            if(nodeList != null) {
                foreach(XmlNode node in nodeList) {
                    var area = node.Attributes["area"].Value;
                    var smsCount = node.InnerText;
                    // Here the amount text has no "0" prefix, so it must contain a number. Comma
                    // and dot are both accepted as the decimal separator.
                    SmsList.Add(new Sms(area, decimal.Parse(smsCount.Replace(',', '.'), CultureInfo.InvariantCulture)));
                }
            }
            return this;
        }

        /// <summary>
        /// Get balance for defined area
        /// </summary>
        /// <param name="area">Region</param>
        /// <returns>Balance for the area, or 0 if unknown</returns>
        public decimal GetForArea(string area) {
            // An area that is not in the list yields 0 through an empty placeholder. If several
            // entries share the same area, the first one wins. Area names are compared
            // case-sensitively.
            var balance = SmsList.FirstOrDefault(s => s.Area == area) ?? new Sms("", 0);
            return balance.Amount;
        }

        /// <summary>
        /// Inner bit of balance info
        /// </summary>
        public class Sms {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="area">Area</param>
            /// <param name="amount">Amount</param>
            public Sms(string area, decimal amount) {
                Area = area;
                Amount = amount;
            }

            /// <summary>
            /// Get or set area
            /// </summary>
            public string Area { get; set; }

            /// <summary>
            /// Get or set amount
            /// </summary>
            public decimal Amount { get; set; }
        }
    }

    /// <summary>
    /// Get phone description request
    /// </summary>
    public class PhoneInfoRequest : Request {
        /// <summary>
        /// Ctor
        /// </summary>
        public PhoneInfoRequest() {
            Phones = new List<string>();
        }

        /// <summary>
        /// Get or set forecome list with phone numbers
        /// </summary>
        public List<string> Phones { get; set; }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            // An empty Phones list still produces an empty phones element.
            return string.Format("<phones>{0}</phones>",
                String.Join("", Phones.Select(p => string.Format("<phone>{0}</phone>", Quote(p))).ToArray()));
        }
    }

    /// <summary>
    /// Phone description repsonse
    /// </summary>
    public class PhoneInfoResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public PhoneInfoResponse() {
            Phones = new List<Phone>();
        }

        /// <summary>
        /// Get account balance
        /// </summary>
        public decimal Money { get; set; }

        /// <summary>
        /// Get phone numbers
        /// </summary>
        public List<Phone> Phones { get; set; }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">XML document</param>
        /// <returns>Parsed response</returns>
        public PhoneInfoResponse Load(XmlDocument doc) {
            // Every phone element at any depth becomes one entry, in document order.
            var nodeList = doc.SelectNodes("//phone");
            if(nodeList != null) {
                foreach(XmlNode node in nodeList) {
                    // A missing operator, region or time_zone attribute leaves the property null.
                    // Only the two literal unknown spellings are turned into "-".
                    var _operator = node.Attributes["operator"] == null ? null : node.Attributes["operator"].Value;
                    var region = node.Attributes["region"] == null ? null : node.Attributes["region"].Value;
                    var timeZone = node.Attributes["time_zone"] == null ? null : node.Attributes["time_zone"].Value;
                    var phone = node.InnerText;

                    // Both spellings are mapped to "-", so callers only need to test for one
                    // marker.
                    if(_operator == "uncnoun" || _operator == "unknown")
                        _operator = "-";
                    if(region == "uncnoun" || region == "unknown")
                        region = "-";

                    Phones.Add(new Phone() {
                        Number = phone,
                        Operator = _operator,
                        Region = region,
                        TimeZone = timeZone
                    });
                }
            }
            return this;
        }

        /// <summary>
        /// Phone description bit
        /// </summary>
        public class Phone {
            /// <summary>
            /// Get or set phone number
            /// </summary>
            public string Number { get; set; }

            /// <summary>
            /// Get or set phone region
            /// </summary>
            public string Region { get; set; }

            /// <summary>
            /// Get or set phone operator
            /// </summary>
            public string Operator { get; set; }

            /// <summary>
            /// Get or set phone timezone
            /// </summary>
            public string TimeZone { get; set; }
        }
    }

    /// <summary>
    /// Request to modify local blacklist
    /// </summary>
    public class ModifyStopListRequest : Request {
        /// <summary>
        /// Ctor
        /// </summary>
        public ModifyStopListRequest() {
            AddPhones = new List<string>();
            DeletePhones = new List<string>();
        }

        /// <summary>
        /// Get or set phones to add to blacklist
        /// </summary>
        public List<string> AddPhones { get; set; }

        /// <summary>
        /// Get or set phones to remove from blacklist
        /// </summary>
        public List<string> DeletePhones { get; set; }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            // Each list is written only when it has entries. If both lists are empty, the body is
            // empty.
            var result = "";
            if(AddPhones.Count > 0) {
                result += "<add_stop>" + string.Join("", AddPhones.Select(p => 
                    String.Format("<phone phone=\"{0}\" />",p)).ToArray()) + "</add_stop>";
            }
            if(DeletePhones.Count > 0) {
                result += "<delete_stop>" + string.Join("", DeletePhones.Select(p =>
                    String.Format("<phone phone=\"{0}\" />", p)).ToArray()) + "</delete_stop>";
            }
            return result;
        }
    }

    /// <summary>
    /// Response for local blacklist modification
    /// </summary>
    public class ModifyStopListResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public ModifyStopListResponse() {
            Phones = new List<Phone>();
        }

        /// <summary>
        /// Get result per phone action
        /// </summary>
        public List<Phone> Phones { get; set; }

        /// <summary>
        /// Load response from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public ModifyStopListResponse Load(XmlDocument doc) {
            var nodeList = doc.SelectNodes("//phone");
            if(nodeList != null) {
                foreach(XmlNode node in nodeList) {
                    var phone = node.Attributes["phone"].Value;
                    var result = node.InnerText;
                    Phones.Add(new Phone() {
                        Number = phone,
                        Result = result
                    });
                }
            }
            return this;
        }

        /// <summary>
        /// Phone bits of a response
        /// </summary>
        public class Phone {
            /// <summary>
            /// Get or set phone number in defined action
            /// </summary>
            public string Number { get; set; }

            /// <summary>
            /// Get or set action result
            /// </summary>
            public string Result { get; set; }
        }
    }

    /// <summary>
    /// Request full local blacklist
    /// </summary>
    public class StopListRequest : Request {
        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            return "";
        }
    }

    /// <summary>
    /// Response for full local blacklist request
    /// </summary>
    public class StopListResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public StopListResponse() {
            Phones = new List<string>();
        }

        /// <summary>
        /// Get phone numbers from local blacklist
        /// </summary>
        public List<string> Phones { get; set; }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">Source XML</param>
        /// <returns>Parsed response</returns>
        public StopListResponse Load(XmlDocument doc) {
            var nodeList = doc.SelectNodes("//phone");
            if(nodeList != null) {
                foreach(XmlNode node in nodeList) {
                    // InnerText is never null for an element, so each phone in the list yields an
                    // entry, possibly an empty string.
                    Phones.Add(node.InnerText ?? "");
                }
            }
            return this;
        }
    }

    /// <summary>
    /// Update database with new phone numbers and information abount these phones
    /// </summary>
    public class UpdateDatabasePhoneRequest : Request {
        /// <summary>
        /// Ctor
        /// </summary>
        public UpdateDatabasePhoneRequest() {
            Items = new List<PhoneItem>();
            DeleteItems = new List<DeleteItem>();
        }

        /// <summary>
        /// Get or set ID of phone database
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Get or set phone numbers
        /// </summary>
        public List<PhoneItem> Items { get; set; }

        /// <summary>
        /// Get or set phone numbers to delete
        /// </summary>
        public List<DeleteItem> DeleteItems { get; set; }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            var strBuilder = new StringBuilder();
            // A single counter numbers both added and deleted phones, so deletions continue after
            // the additions. With 3 Items and 2 DeleteItems, the adds get 1..3 and the deletes get
            // 4 and 5.
            int i = 1;
            // Id is sent as an attribute of the base element, and every phone element is nested
            // inside it.
            strBuilder.AppendFormat("<base id_base=\"{0}\">", Id);
            foreach(var phone in Items) {
                strBuilder.AppendFormat(@"<phone 
                    phone=""{0}"" name=""{3}"" surname=""{4}"" patronymic=""{5}"" 
                    date_birth=""{6}"" male=""{7}""  addition_1=""{8}"" addition_2=""{9}"" number_phone=""{10}"" region=""{11}"" operator=""{12}"" />",
                    Quote(phone.Phone),
                    Quote(""),
                    Quote(""),
                    Quote(phone.Name),
                    Quote(phone.Surname),
                    Quote(phone.Patronymic),
                    Quote(phone.DateBirth == "0001-01-01" ? "0000-00-00" : phone.DateBirth),
                    Quote(phone.Male),
                    Quote(phone.Addition_1),
                    Quote(phone.Addition_2),
                    Quote("" + i),
                    Quote(phone.Region ?? ""),
                    Quote(phone.Operator ?? "")
                );
                i++;
            }
            foreach(var phone in DeleteItems) {
                // The Number property of DeleteItem is not used here. number_phone comes from the
                // shared counter i.
                strBuilder.AppendFormat("<phone phone=\"{0}\" action=\"delete\" number_phone=\"{1}\" />", Quote(phone.Phone), Quote("" + i));
                i++;
            }
            strBuilder.AppendFormat("</base>");

            return strBuilder.ToString();
        }

        /// <summary>
        /// Delete phone bit
        /// </summary>
        public class DeleteItem {
            /// <summary>
            /// Get or set phone database
            /// </summary>
            public string Phone { get; set; }

            /// <summary>
            /// Get or set number of phone in database
            /// </summary>
            public string Number { get; set; }
        }

        /// <summary>
        /// Phone in database structure
        /// </summary>
        public class PhoneItem {
            /// <summary>
            /// Get or set phone
            /// </summary>
            public string Phone { get; set; }

            /// <summary>
            /// Get or set region
            /// </summary>
            public string Region { get; set; }

            /// <summary>
            /// Get or set operator
            /// </summary>
            public string Operator { get; set; }

            /// <summary>
            /// Get or set name
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Get or set surname
            /// </summary>
            public string Surname { get; set; }

            /// <summary>
            /// Get or set patronymic
            /// </summary>
            public string Patronymic { get; set; }

            /// <summary>
            /// Get or set date birth
            /// </summary>
            public string DateBirth { get; set; }

            /// <summary>
            /// Get or set male info
            /// </summary>
            public string Male { get; set; }

            /// <summary>
            /// Get or set additional information #1
            /// </summary>
            public string Addition_1 { get; set; }

            /// <summary>
            /// Get or set additional information #2
            /// </summary>
            public string Addition_2 { get; set; }
        }
    }

    /// <summary>
    /// Responce for database update
    /// </summary>
    public class UpdateDatabasePhoneResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public UpdateDatabasePhoneResponse() {
            Items = new List<PhoneItem>();
        }

        /// <summary>
        /// Get or set database ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Get or set phone numbers action results
        /// </summary>
        public List<PhoneItem> Items { get; set; }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public UpdateDatabasePhoneResponse Load(XmlDocument doc) {
            var baseNode = doc.SelectSingleNode("//base");
            var nodeList = doc.SelectNodes("//phone");
            // The base element and its id_base attribute are expected to be present, and id_base
            // must be an integer.
            Id = Convert.ToInt32(baseNode.Attributes["id_base"].Value);
            foreach(XmlNode node in nodeList) {
                var phone = node.Attributes["phone"];
                var numberPhone = node.Attributes["number_phone"];
                // The inner text is the result of the action for that phone, paired with the
                // echoed number_phone so it can be matched with the request.
                var result = node.InnerText ?? "";
                Items.Add(new PhoneItem() {
                    Phone = phone.Value,
                    NumberPhone = numberPhone.Value,
                    Result = result
                });
            }
            return this;
        }

        /// <summary>
        /// Phone action bit
        /// </summary>
        public class PhoneItem {
            /// <summary>
            /// Get or set phone
            /// </summary>
            public string Phone { get; set; }

            /// <summary>
            /// Get or set phone number in phone database
            /// </summary>
            public string NumberPhone { get; set; }

            /// <summary>
            /// Get or set action result
            /// </summary>
            public string Result { get; set; }
        }
    }

    /// <summary>
    /// Deatete scheduled to send SMS requests
    /// </summary>
    public class DeleteScheduledRequest : Request {
        /// <summary>
        /// Ctor
        /// </summary>
        public DeleteScheduledRequest() {
            Ids = new List<int>();
        }

        /// <summary>
        /// Get or set scheduled SMS IDs to delete
        /// </summary>
        public List<int> Ids { get; set; }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            var strBuilder = new StringBuilder();
            strBuilder.Append("<delete_schedule>");
            foreach(var id in Ids) {
                // An empty Ids list still sends an empty delete_schedule element.
                strBuilder.AppendFormat("<schedule id_sms=\"{0}\" />", id);
            }
            strBuilder.Append("</delete_schedule>");
            return strBuilder.ToString();
        }
    }

    /// <summary>
    /// Response for request to deleteing scheduled SMS
    /// </summary>
    public class DeleteScheduledResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public DeleteScheduledResponse() {
            Items = new List<Item>();
        }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public DeleteScheduledResponse Load(XmlDocument doc) {
            foreach(XmlNode node in doc.SelectNodes("//scheduled")) {
                var id = node.Attributes["id_sms"].Value;
                var status = node.InnerText;
                // The "0" prefix turns an empty id_sms into 0 and leaves other digit strings
                // unchanged, e.g. "42" becomes "042", which is 42.
                Items.Add(new Item(Convert.ToInt32("0" + id), status));
            }
            return this;
        }

        /// <summary>
        /// Get or set result information
        /// </summary>
        public List<Item> Items { get; set; }

        /// <summary>
        /// Result bit
        /// </summary>
        public class Item {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="id">ID of Scheduled SMS</param>
            /// <param name="status">Scheduled SMS status</param>
            public Item(int id = 0, string status = "") {
                Id = id;
                Status = status;
            }

            /// <summary>
            /// Gets of set ScheduledSMS ID
            /// </summary>
            public int Id { get; set; }

            /// <summary>
            /// Get or set ScheduledSMS status
            /// </summary>
            public string Status { get; set; }
        }
    }

    /// <summary>
    /// Request delivery states of sent SMS
    /// </summary>
    public class SmsStatusRequest : Request {
        /// <summary>
        /// Ctor
        /// </summary>
        public SmsStatusRequest() {
            SmsIds = new List<int>();
        }

        /// <summary>
        /// Get or set server SMS IDs to ask about
        /// </summary>
        public List<int> SmsIds { get; set; }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            // An empty SmsIds list still sends an empty get_state element.
            return string.Format("<get_state>{0}</get_state>",
                string.Join("", SmsIds.Select(id => string.Format("<id_sms>{0}</id_sms>", Quote("" + id))).ToArray()));
        }
    }

    /// <summary>
    /// Response with delivery states of sent SMS
    /// </summary>
    public class SmsStatusResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public SmsStatusResponse() {
            Statuses = new List<Item>();
        }

        /// <summary>
        /// Get or set delivery states, one per known SMS
        /// </summary>
        public List<Item> Statuses { get; set; }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public SmsStatusResponse Load(XmlDocument doc) {
            foreach(XmlNode node in doc.SelectNodes("//state")) {
                // The text is the state: send, not_deliver, expired, deliver or partly_deliver.
                // A missing or empty time attribute gives DateTime.MinValue, "no time".
                var time = node.Attributes["time"] == null ? "" : node.Attributes["time"].Value;
                Statuses.Add(new Item() {
                    Id = Convert.ToInt32(node.Attributes["id_sms"].Value),
                    State = node.InnerText,
                    Time = time == "" ? DateTime.MinValue :
                        DateTime.ParseExact(time, new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None)
                });
            }
            return this;
        }

        /// <summary>
        /// State of one SMS
        /// </summary>
        public class Item {
            /// <summary>
            /// Get or set server SMS ID
            /// </summary>
            public int Id { get; set; }

            /// <summary>
            /// Get or set delivery state
            /// </summary>
            public string State { get; set; }

            /// <summary>
            /// Get or set time of the final state, DateTime.MinValue when the gateway gives none
            /// </summary>
            public DateTime Time { get; set; }
        }
    }

    /// <summary>
    /// Phone database kept on the server
    /// </summary>
    public class Database {
        /// <summary>
        /// Get or set server database ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Get or set database name
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Request list of server databases
    /// </summary>
    public class DatabasesRequest : Request {
        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            return "";
        }
    }

    /// <summary>
    /// Response with list of server databases
    /// </summary>
    public class DatabasesResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public DatabasesResponse() {
            Databases = new List<Database>();
        }

        /// <summary>
        /// Get or set server databases
        /// </summary>
        public List<Database> Databases { get; set; }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public DatabasesResponse Load(XmlDocument doc) {
            // Each database element carries its ID in id_base, and its text is the name.
            foreach(XmlNode node in doc.SelectNodes("//database")) {
                Databases.Add(new Database() {
                    Id = Convert.ToInt32(node.Attributes["id_base"].Value),
                    Name = node.InnerText
                });
            }
            return this;
        }
    }

    /// <summary>
    /// Request to delete server database
    /// </summary>
    public class DeleteDatabaseRequest : Request {
        /// <summary>
        /// Get or set ID of server database to delete
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            return string.Format("<base id_base=\"{0}\" action=\"delete\" />", Quote("" + Id));
        }
    }

    /// <summary>
    /// Response for server database deletion
    /// </summary>
    public class DeleteDatabaseResponse : Response {
        /// <summary>
        /// Get or set ID of deleted database
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public DeleteDatabaseResponse Load(XmlDocument doc) {
            // The base element and its id_base attribute are expected to be present.
            Id = Convert.ToInt32(doc.SelectSingleNode("//base").Attributes["id_base"].Value);
            return this;
        }
    }

    /// <summary>
    /// Get originators request
    /// </summary>
    public class OriginatorRequest : Request {
        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            return "";
        }
    }

    /// <summary>
    /// Get originators response
    /// </summary>
    public class OriginatorResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public OriginatorResponse() {
            Originators = new List<Originator>();
        }
        /// <summary>
        /// Get originators list
        /// </summary>
        public List<Originator> Originators { get; set; }

        /// <summary>
        /// Get or set status of 'any originator'
        /// </summary>
        public bool AnyOriginator { get; set; }

        /// <summary>
        /// Loads responses from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public OriginatorResponse Load(XmlDocument doc) {
            foreach(XmlNode node in doc.SelectNodes("//originator")) {
                // Each originator element must carry a state attribute. Its text is taken as the
                // sender name.
                var status = node.Attributes["state"].Value;
                var originator = node.InnerText;

                var origo = new Originator() { Status = status, Name = originator };
                Originators.Add(origo);
            }
            var anyOriginatorNode = doc.SelectSingleNode("//any_originator");
            if(anyOriginatorNode != null) {
                // Only the exact, case-sensitive text "TRUE" sets the flag. Any other text, or a
                // missing element, leaves it false.
                AnyOriginator = anyOriginatorNode.InnerText == "TRUE";
            }
            return this;
        }
    }

    /// <summary>
    /// Originator bit
    /// </summary>
    public class Originator {
        /// <summary>
        /// Get or set orignator name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set originator state
        /// </summary>
        public string Status { get; set; }
    }

    /// <summary>
    /// Requrest scheduled SMS list
    /// </summary>
    public class ScheduledListRequest : Request {
        /// <summary>
        /// Ctor
        /// </summary>
        public ScheduledListRequest() {
            Page = 1;
        }

        /// <summary>
        /// Get of set current page number to request
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            // Page defaults to 1 in the constructor, so an unset request asks for the first page.
            return string.Format("<scheduled page=\"{0}\"/>", Page);
        }
    }

    /// <summary>
    /// Response for scheduled list request
    /// </summary>
    public class ScheduledListResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public ScheduledListResponse() {
            Scheduled = new List<Scheduled>();
        }

        /// <summary>
        /// Get page number
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Get page count
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// Get scheduled SMS list
        /// </summary>
        public List<Scheduled> Scheduled { get; set; }

        /// <summary>
        /// Loads response from XML
        /// </summary>
        /// <param name="doc">XML</param>
        /// <returns>Loaded response</returns>
        public ScheduledListResponse Load(XmlDocument doc) {
            var messageNode = doc.SelectSingleNode("//phones");
            // Paging values come from the attributes of the phones element, not from the scheduled
            // elements.
            Page = Convert.ToInt32(messageNode.Attributes["page"].Value);
            PageCount = Convert.ToInt32(messageNode.Attributes["num_pages"].Value);
            foreach(XmlNode item in doc.SelectNodes("//scheduled")) {
                var idSms = item.Attributes["id_sms"].Value;        // SMS ID
                var timePutTurn = item.Attributes["time_put_turn"].Value;  // Date SMS to scheduled
                var originator = item.Attributes["originator"].Value;   // Name send
                var phone = item.Attributes["phone"].Value;   // phone
                var typSms = item.Attributes["type_sms"].Value;   // Type send:sms, wappush, vcard
                var textSms = item.Attributes["text_sms"].Value;   // Text send
                var countSms = item.Attributes["count_sms"].Value;   // parts SMS
                var nameDelivery = item.Attributes["name_delivery"].Value;   // Name Delivery
                var timeSend = item.Attributes["time_send"].Value;   // Time SMS to abonent
                // validity_period is the only optional attribute. When it is missing, a
                // placeholder is used that ParseDate turns into DateTime.MinValue, the same value
                // Abonent uses for "not set".
                var validity = item.Attributes["validity_period"];
                var validityPeriod = "0001-01-01 00:00:00";
                if(validity != null) {
                    validityPeriod = validity.Value;
                }
                var scheduled = new Scheduled() {
                    CountSms = Convert.ToInt32(countSms),
                    IdSms = Convert.ToInt32(idSms),
                    NameDelivery = nameDelivery,
                    Originator = originator,
                    Phone = phone,
                    TextSms = textSms,
                    TimePutTurn = ParseDate(timePutTurn),
                    TimeSend = ParseDate(timeSend),
                    TypeSms = typSms,
                    ValidityPeriod = ParseDate(validityPeriod)
                };
                Scheduled.Add(scheduled);
            }
            return this;
        }
        /// <summary>
        /// Convert string to datetime
        /// </summary>
        /// <param name="date">String to convert</param>
        /// <returns>DateTime</returns>
        private static DateTime ParseDate(string date) {
            // Empty text and the zero dates, with or without seconds, all become
            // DateTime.MinValue. Any other text must match "yyyy-MM-dd HH:mm:ss" or "yyyy-MM-dd
            // HH:mm" exactly, otherwise ParseExact throws FormatException.
            if(date == "") {
                date = "0001-01-01 00:00";
            }
            if(date == "0000-00-00 00:00") {
                date = "0001-01-01 00:00";
            }
            if(date == "0000-00-00 00:00:00") {
                date = "0001-01-01 00:00:00";
            }
            return DateTime.ParseExact(date, new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }

    /// <summary>
    /// Scheduled SMS data
    /// </summary>
    public class Scheduled {
        /// <summary>
        /// Get or set SMS ID
        /// </summary>
        public int IdSms { get; set; }

        /// <summary>
        /// Get or set date of putting SMS into turn
        /// </summary>
        public DateTime TimePutTurn { get; set; }

        /// <summary>
        /// Get or set originator
        /// </summary>
        public string Originator { get; set; }

        /// <summary>
        /// Get or set phone to send
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Get or set SMS type
        /// </summary>
        public string TypeSms { get; set; }

        /// <summary>
        /// Get or set SMS text
        /// </summary>
        public string TextSms { get; set; }

        /// <summary>
        /// Get of set SMS parts count
        /// </summary>
        public int CountSms { get; set; }

        /// <summary>
        /// Get or set name of deliviery
        /// </summary>
        public string NameDelivery { get; set; }

        /// <summary>
        /// Get or set datetime of sending SMS to abonent
        /// </summary>
        public DateTime TimeSend { get; set; }

        /// <summary>
        /// Get or set expiration date
        /// </summary>
        public DateTime ValidityPeriod { get; set; }
    }

    /// <summary>
    /// Request to send message(s)
    /// </summary>
    public class SendSmsRequest : Request {
        /// <summary>
        /// Ctor
        /// </summary>
        public SendSmsRequest() {
            Messages = new List<Message>();
            // Numbering starts at 1 and is shared by every abonent of every message in this
            // request.
            NumberSms = 1;
        }

        /// <summary>
        /// Get or set message list to send
        /// </summary>
        public List<Message> Messages { get; set; }

        /// <summary>
        /// Get or set next SMS number to assign to an abonent
        /// </summary>
        private int NumberSms {
            get;
            set;
        }

        /// <summary>
        /// Serializes request body
        /// </summary>
        /// <returns>Serialized request body</returns>
        protected override string SerializeBody() {
            var result = "";
            foreach(var msg in Messages) {
                // Each message becomes one message element whose type attribute comes from
                // GetType. An unknown enum value throws before any output is returned.
                result += String.Format("<message type=\"{0}\">{1}</message>", GetType(msg.Type), GetMessageBody(msg));
            }
            return result;
        }
        /// <summary>
        /// Create serialized messaged body
        /// </summary>
        /// <param name="msg">Messae body</param>
        /// <returns>Serialized message body</returns>
        private string GetMessageBody(Message msg) {
            var strBuilder = new StringBuilder();
            // Sender, text, url, vCard name
            strBuilder.AppendFormat("<sender>{0}</sender>", Quote(msg.Sender));
            strBuilder.AppendFormat("<text>{0}</text>", Quote(msg.Text));
            // Null, empty and whitespace-only optional fields are left out entirely rather than
            // sent as empty elements.
            if(!string.IsNullOrWhiteSpace(msg.Url))
                strBuilder.AppendFormat("<url>{0}</url>", Quote(msg.Url));
            // VCard fields are read for every message type, not only vcard, so VCard and its
            // Address must not be null. The Message and VCardData constructors create them.
            if(!string.IsNullOrWhiteSpace(msg.VCard.Name))
                strBuilder.AppendFormat("<name>{0}</name>", Quote(msg.VCard.Name));
            // Phone
            if(!string.IsNullOrWhiteSpace(msg.VCard.PhoneCell) || !string.IsNullOrWhiteSpace(msg.VCard.PhoneWork) || !string.IsNullOrWhiteSpace(msg.VCard.PhoneFax)) {
                // The phone element is written only when at least one of the three numbers is
                // present, and each attribute only when that number has a value.
                strBuilder.Append("<phone ");
                if(!string.IsNullOrWhiteSpace(msg.VCard.PhoneCell))
                    strBuilder.AppendFormat(" cell=\"{0}\"", Quote(msg.VCard.PhoneCell));
                if(!string.IsNullOrWhiteSpace(msg.VCard.PhoneWork))
                    strBuilder.AppendFormat(" work=\"{0}\"", Quote(msg.VCard.PhoneWork));
                if(!string.IsNullOrWhiteSpace(msg.VCard.PhoneFax))
                    strBuilder.AppendFormat(" fax=\"{0}\"", Quote(msg.VCard.PhoneFax));
                strBuilder.Append(" />");
            }
            // Email
            if(!string.IsNullOrWhiteSpace(msg.VCard.EMail))
                strBuilder.AppendFormat("<email>{0}</email>", Quote(msg.VCard.EMail));
            // Position
            if(!string.IsNullOrWhiteSpace(msg.VCard.Position))
                strBuilder.AppendFormat("<position>{0}</position>", Quote(msg.VCard.Position));
            // Orgnisation
            if(!string.IsNullOrWhiteSpace(msg.VCard.Organisation))
                strBuilder.AppendFormat("<organisation>{0}</organisation>", Quote(msg.VCard.Organisation));
            // Address
            if(!string.IsNullOrWhiteSpace(msg.VCard.Address.City) ||
                !string.IsNullOrWhiteSpace(msg.VCard.Address.Country) ||
                !string.IsNullOrWhiteSpace(msg.VCard.Address.PostalCode) ||
                !string.IsNullOrWhiteSpace(msg.VCard.Address.PostOfficeBox) ||
                !string.IsNullOrWhiteSpace(msg.VCard.Address.Region) ||
                !string.IsNullOrWhiteSpace(msg.VCard.Address.Street)) {
                // The address element is written only when at least one address field has a value.
                // The attributes follow the order city, country, postal_code, post_office_box,
                // region, street.
                strBuilder.Append("<address ");
                if(!string.IsNullOrWhiteSpace(msg.VCard.Address.City))
                    strBuilder.AppendFormat(" city=\"{0}\"", Quote(msg.VCard.Address.City));
                if(!string.IsNullOrWhiteSpace(msg.VCard.Address.Country))
                    strBuilder.AppendFormat(" country=\"{0}\"", Quote(msg.VCard.Address.Country));
                if(!string.IsNullOrWhiteSpace(msg.VCard.Address.PostalCode))
                    strBuilder.AppendFormat(" postal_code=\"{0}\"", Quote(msg.VCard.Address.PostalCode));
                if(!string.IsNullOrWhiteSpace(msg.VCard.Address.PostOfficeBox))
                    strBuilder.AppendFormat(" post_office_box=\"{0}\"", Quote(msg.VCard.Address.PostOfficeBox));
                if(!string.IsNullOrWhiteSpace(msg.VCard.Address.Region))
                    strBuilder.AppendFormat(" region=\"{0}\"", Quote(msg.VCard.Address.Region));
                if(!string.IsNullOrWhiteSpace(msg.VCard.Address.Street))
                    strBuilder.AppendFormat(" street=\"{0}\"", Quote(msg.VCard.Address.Street));
                strBuilder.Append(" />");
            }
            // Additional
            if(!string.IsNullOrWhiteSpace(msg.VCard.Additional))
                strBuilder.AppendFormat("<additional>{0}</additional>", Quote(msg.VCard.Additional));
            // Abonents
            const string timeFormat = "yyyy-MM-dd HH:mm";
            foreach(var abon in msg.Abonents) {
                // The counter lives on the request and is never reset, so numbers keep growing
                // across messages and across repeated Serialize calls. Two messages with 2 and 3
                // abonents get 1,2 and then 3,4,5, and a second Serialize continues from 6. The
                // number is written back to the abonent so it can be matched with
                // Information.NumberSms in the response.
                abon.NumberSms = NumberSms++;
                // DateTime.MinValue (the default) means no validity period was set, so the
                // attribute is left out. Times are sent to the minute without seconds or time
                // zone.
                if(abon.ValidityPeriod != DateTime.MinValue) {
                    strBuilder.AppendFormat("<abonent phone=\"{0}\" number_sms=\"{1}\" time_send=\"{2}\" validity_period=\"{3}\" />",
                        Quote(abon.Phone), abon.NumberSms, abon.TimeSend.ToString(timeFormat, CultureInfo.InvariantCulture), abon.ValidityPeriod.ToString(timeFormat, CultureInfo.InvariantCulture));
                } else {
                    strBuilder.AppendFormat("<abonent phone=\"{0}\" number_sms=\"{1}\" time_send=\"{2}\" />", 
                        Quote(abon.Phone), abon.NumberSms, abon.TimeSend.ToString(timeFormat, CultureInfo.InvariantCulture));
                }
            }
            // Sender and Text are always written, even when null or empty.
            return strBuilder.ToString();
        }

        /// <summary>
        /// Get string type representation
        /// </summary>
        /// <param name="messageType">Message type</param>
        /// <returns>Message type string</returns>
        /// <exception cref="Exception">Invalid SMS type specified</exception>
        private string GetType(MessageType messageType) {
            // This overload takes a MessageType argument, so it does not replace object.GetType().
            // Any value outside the four listed ones throws.
            switch(messageType) {
                case MessageType.FlashSms:
                    return "flashsms";
                case MessageType.Sms:
                    return "sms";
                case MessageType.WapPush:
                    return "wappush";
                case MessageType.VCard:
                    return "vcard";
                default:
                    throw new Exception("Invalid sms type");
            }
        }
    }

    /// <summary>
    /// Send SMS response
    /// </summary>
    public class SendSmsResponse : Response {
        /// <summary>
        /// Ctor
        /// </summary>
        public SendSmsResponse() {
            Informations = new List<Information>();
        }

        /// <summary>
        /// Information about SMS messages sending results
        /// </summary>
        public List<Information> Informations { get; set; }

        /// <summary>
        /// Load response from successful request
        /// </summary>
        /// <param name="doc">XML response</param>
        /// <returns>Parsed response</returns>
        public SendSmsResponse Load(XmlDocument doc) {
            foreach(XmlNode node in doc.SelectNodes("//information")) {
                var smsNumberVal = node.Attributes["number_sms"].Value;
                // A missing id_sms, id_turn or parts attribute defaults to 0. number_sms is
                // required.
                var smsIdVal = node.Attributes["id_sms"] == null ? "0" : node.Attributes["id_sms"].Value;
                var smsTurnVal = node.Attributes["id_turn"] == null ? "0" : node.Attributes["id_turn"].Value;
                var smsPartsVal = node.Attributes["parts"] == null ? "0" : node.Attributes["parts"].Value;
                // The inner text is the per-message status, kept exactly as received.
                var smsStatusVal = node.InnerText;
                var info = new Information() {
                    IdSms = Math.Abs(int.Parse(smsIdVal)),
                    TurnSms = Math.Abs(int.Parse(smsTurnVal)),
                    NumberSms = int.Parse(smsNumberVal),
                    Parts = int.Parse(smsPartsVal),
                    Status = smsStatusVal
                };
                Informations.Add(info);
            }
            return this;
        }
    }

    /// <summary>
    /// Sent message information
    /// </summary>
    public class Information {
        /// <summary>
        /// Number SMS from REQUEST
        /// </summary>
        public int NumberSms { get; set; }

        /// <summary>
        /// SMS ID
        /// </summary>
        public int IdSms { get; set; }

        /// <summary>
        /// SMS turn ID
        /// </summary>
        public int TurnSms { get; set; }

        /// <summary>
        /// Parts count
        /// </summary>
        public int Parts { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public string Status { get; set; }
    }
/// <summary>
    /// Message to send
    /// </summary>
    public class Message {
        /// <summary>
        /// Ctor
        /// </summary>
        public Message() {
            // VCard and Address are created up front because the send serializer reads their
            // fields without null checks.
            VCard = new VCardData();
            Abonents = new List<Abonent>();
        }
        /// <summary>
        /// Set or get the type of SMS (sms, flashsms, wappush, vcard) 
        /// </summary>
        public MessageType Type { get; set; }

        /// <summary>
        /// Set or get originator
        /// </summary>
        public string Sender { get; set; }
        
        /// <summary>
        /// Set or get SMS text. Aviable only tags  <b></b>, <i></i>, <u></u>. 
        /// Every tag has to be closed, and for space inside tags use code &amp;nbsp;
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Set or get URL address*. If there is the tag  <url></url>  inside the text, SolsaNex ignores 
        /// this.Text field, the only text contained in the tag  <url></url> will be used by SolsaNex. 
        /// Detailed information about the special parameters of the system, allowing to control the number 
        /// of SMS sent in a message is given in section 7.1.3 
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Set or get contact details (valid for the SMS type of vcard) 
        /// </summary>
        public VCardData VCard { get; set; }

        /// <summary>
        /// Set or get list of SMS message recipients 
        /// </summary>
        public List<Abonent> Abonents { get; set; }
    }
    /// <summary>
    /// Address
    /// </summary>
    public class Address {
        /// <summary>
        /// Get or set PostOfficeBox
        /// </summary>
        public string PostOfficeBox { get; set; }
        /// <summary>
        /// Get or set Street
        /// </summary>
        public string Street { get; set; }
        /// <summary>
        /// Get or set City
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Get or set Region
        /// </summary>
        public string Region { get; set; }
        /// <summary>
        /// Get or set PostalCode
        /// </summary>
        public string PostalCode { get; set; }
        /// <summary>
        /// Get or set Country
        /// </summary>
        public string Country { get; set; }
    }

    /// <summary>
    /// VCard data
    /// </summary>
    public class VCardData {
        /// <summary>
        /// Ctor
        /// </summary>
        public VCardData() {
            Address = new Address();
        }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set phone mobile
        /// </summary>
        public string PhoneCell { get; set; }

        /// <summary>
        /// Get or set phone work
        /// </summary>
        public string PhoneWork { get; set; }

        /// <summary>
        /// Get or set phone fax
        /// </summary>
        public string PhoneFax { get; set; }

        /// <summary>
        /// Get or set e-mail
        /// </summary>
        public string EMail { get; set; }

        /// <summary>
        /// Get or set address
        /// </summary>
        public Address Address { get; set; }

        /// <summary>
        /// Get or set position
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// Get or set organisation
        /// </summary>
        public string Organisation { get; set; }

        /// <summary>
        /// Get or set additional information
        /// </summary>
        public string Additional { get; set; }
    }

    /// <summary>
    /// Abonent item
    /// </summary>
    public class Abonent {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="phone">Phone</param>
        /// <param name="when">Time when SMS has to be sent</param>
        public Abonent(string phone, DateTime when) {
            Phone = phone;
            // NumberSms is left at 0 here and is assigned when the request is serialized.
            // ValidityPeriod stays at MinValue, so no validity_period attribute is sent.
            TimeSend = when;
        }
        /// <summary>
        /// Set or get recipient phone
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Set or get SMS number used for identification in request and in SMS delivery reports 
        /// </summary>
        public int NumberSms { get; set; }

        /// <summary>
        /// Set or get client ID
        /// </summary>
        public int ClientIdSms { get; set; }

        /// <summary>
        /// Set or get time when SMS has to be sent
        /// </summary>
        public DateTime TimeSend { get; set; }

        /// <summary>
        /// Set or get SMS validity period. At completion of this period of time SMS will be deleted. 
        /// SMS can be sent from the moment of placing in the turn with validity period due to verification 
        /// parameter Request.Abonent.Time_send as the latest time of the beginning of sending. By default 
        /// SMS is valid for 24 hours from the moment of placing in the turn.
        /// </summary>
        public DateTime ValidityPeriod { get; set; }
    }
    /// <summary>
    /// Auth credentials
    /// </summary>
    public class Security {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="login">User</param>
        /// <param name="password">User password</param>
        public Security(string login, string password) {
            Login = login;
            Password = password;
        }

        /// <summary>
        /// Get or set login
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Get or set password
        /// </summary>
        public string Password { get; set; }
    }

    /// <summary>
    /// Type of message to send
    /// </summary>
    public enum MessageType {
        FlashSms,
        Sms,
        WapPush,
        VCard
    }
}
