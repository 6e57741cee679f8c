/*
 * Holds the SMS gateway credentials and builds a new SmsClient from them on each Connect call; the
 * constructor starts both credentials as empty strings rather than null.
 */
using SolsaNex.Core;
using SolsaNex.Api;

namespace SolsaNex.App.Services.Server
{
    class ApiService : IApiService
    {
        #region IService Members

        public ApiService()
        {
            this.Login = "";
            this.Password = "";
        }

        public string Name
        {
            get { return "Api"; }
        }

        #endregion

        #region IApiService Members

        public string Login { get; set; }
        public string Password { get; set; }

        public SmsClient Connect()
        {
            return new SmsClient(this.Login, this.Password);
        }

        #endregion
    }
}
