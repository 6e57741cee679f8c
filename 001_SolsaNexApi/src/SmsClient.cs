using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace SolsaNex.Api {
    /// <summary>
    /// Client of the SMS gateway. Every call posts a request's XML to the gateway address plus the
    /// call's path (e.g. "balance"), and loads the answer into the matching response.
    /// </summary>
    public class SmsClient : IDisposable {
        private readonly string login;
        private readonly string password;
        private readonly string url;
        private readonly WebClient web = new WebClient();

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="login">User</param>
        /// <param name="password">User password</param>
        public SmsClient(string login, string password) {
            this.login = login;
            this.password = password;
            // A missing address is reported by the first call, not here, so FakeSmsClient works
            // without one.
            url = Environment.GetEnvironmentVariable("SOLSANEX_GATEWAY_URL");
            if(string.IsNullOrEmpty(url))
                url = ConfigurationManager.AppSettings["GatewayUrl"];
        }

        /// <summary>
        /// Get account balance
        /// </summary>
        /// <returns>Money and SMS count per area</returns>
        public BalanceResponse GetBalance() {
            return new BalanceResponse().Load(Post("balance", new BalanceRequest()));
        }

        /// <summary>
        /// Get originators of the account
        /// </summary>
        /// <returns>Originators and 'any originator' flag</returns>
        public OriginatorResponse GetOriginator() {
            return new OriginatorResponse().Load(Post("originator", new OriginatorRequest()));
        }

        /// <summary>
        /// Get phone databases kept on the server
        /// </summary>
        /// <returns>Server databases</returns>
        public List<Database> GetDatabases() {
            return new DatabasesResponse().Load(Post("databases", new DatabasesRequest())).Databases;
        }

        /// <summary>
        /// Get region, operator and time zone of phones
        /// </summary>
        /// <param name="request">Phones</param>
        /// <returns>Phone descriptions</returns>
        public PhoneInfoResponse GetPhoneInfo(PhoneInfoRequest request) {
            return new PhoneInfoResponse().Load(Post("phone_info", request));
        }

        /// <summary>
        /// Send messages now or at their abonents' time
        /// </summary>
        /// <param name="request">Messages</param>
        /// <returns>ID, turn ID and parts per abonent</returns>
        public virtual SendSmsResponse SendSms(SendSmsRequest request) {
            return new SendSmsResponse().Load(Post("send_sms", request));
        }

        /// <summary>
        /// Delete scheduled messages by their turn IDs
        /// </summary>
        /// <param name="request">Turn IDs</param>
        /// <returns>Result per message</returns>
        public DeleteScheduledResponse DeleteScheduled(DeleteScheduledRequest request) {
            return new DeleteScheduledResponse().Load(Post("delete_scheduled", request));
        }

        /// <summary>
        /// Get delivery states of sent messages
        /// </summary>
        /// <param name="request">Server SMS IDs</param>
        /// <returns>State per known message</returns>
        public SmsStatusResponse GetSmsStatus(SmsStatusRequest request) {
            return new SmsStatusResponse().Load(Post("sms_status", request));
        }

        /// <summary>
        /// Delete phone database on the server
        /// </summary>
        /// <param name="request">Database ID</param>
        /// <returns>ID of deleted database</returns>
        public DeleteDatabaseResponse DeleteDatabase(DeleteDatabaseRequest request) {
            return new DeleteDatabaseResponse().Load(Post("delete_database", request));
        }

        /// <summary>
        /// Releases the connection
        /// </summary>
        public void Dispose() {
            web.Dispose();
        }

        /// <summary>
        /// Posts request to the gateway and returns its answer
        /// </summary>
        /// <param name="path">Call path after the gateway address</param>
        /// <param name="request">Request to authorize and post</param>
        /// <returns>Answer XML</returns>
        /// <exception cref="Exception">No address, no answer, HTTP failure or error answer
        /// (<c>&lt;response&gt;&lt;error&gt;text&lt;/error&gt;&lt;/response&gt;</c>), with the
        /// gateway's text as the message</exception>
        private XmlDocument Post(string path, Request request) {
            if(string.IsNullOrEmpty(url))
                throw new Exception("Не задан адрес шлюза (GatewayUrl в настройках программы)");
            request.Auth(login, password);
            var doc = new XmlDocument();
            try {
                web.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                doc.Load(new MemoryStream(web.UploadData(url.TrimEnd('/') + "/" + path, "POST", Encoding.UTF8.GetBytes(request.Serialize()))));
            } catch(WebException ex) {
                // An HTTP failure may still carry the gateway's error answer; otherwise, e.g. with
                // no connection, the WebException's own text is reported.
                XmlNode httpError = null;
                if(ex.Response != null) {
                    try {
                        doc.Load(ex.Response.GetResponseStream());
                        httpError = doc.SelectSingleNode("/response/error");
                    } catch(XmlException) {
                    }
                }
                throw new Exception(httpError != null ? httpError.InnerText : ex.Message, ex);
            } catch(XmlException ex) {
                throw new Exception("Шлюз дал неверный ответ: " + ex.Message, ex);
            }
            var error = doc.SelectSingleNode("/response/error");
            if(error != null)
                throw new Exception(error.InnerText);
            return doc;
        }
    }
}
