/*
 * Answers SendSms without contacting any service: it returns one Information entry per recipient
 * of every message, each with a random id, one part and a fixed status text.
 */
using System;

namespace SolsaNex.Api
{
    public class FakeSmsClient : SmsClient
    {
        /// <summary>
        /// The credentials are only passed to the base constructor; this SendSms override never
        /// reads them.
        /// </summary>
        public FakeSmsClient(string login, string password):base(login, password)
        {

        }

        public override SendSmsResponse SendSms(SendSmsRequest request)
        {
            // A new Random is made per call, so ids are non-negative ints that can repeat within
            // or across responses.
            var rnd = new Random();
            var response = new SendSmsResponse();

            foreach (var msg in request.Messages)
            {
                foreach (var abonent in msg.Abonents)
                {
                    response.Informations.Add(new Information
                        {
                            IdSms = rnd.Next(),
                            NumberSms = abonent.NumberSms,
                            Parts = 1,
                            Status = "Все ОК"
                        });
                }
            }
            return response;
        }
    }
}
