// Stand-in for SMSPDULib, written from how SmsUtils uses it: an SMS to submit, with its encoding.
namespace SMSPDULib {
    public enum SMSDirection {
        RECEIVED,
        SUBMIT
    }

    public class SMS {
        public enum SMSEncoding {
            GSM7BIT,
            UNICODE
        }

        public SMSDirection Direction { get; set; }
        public bool Flash { get; set; }
        public string PhoneNumber { get; set; }
        public SMSEncoding MessageEncoding { get; set; }
        public string Message { get; set; }
    }
}
