/*
 * Estimates how many SMS parts a message needs from its length and character range, and strips
 * formatting from phone strings, rewriting two digit patterns to start with 7.
 */
namespace SolsaNex.App.Utils
{
using System;
using SMSPDULib;
using System.Linq;

public static class SmsUtils
{
public static int GetSmsPartsCount(string message)
{
var isUnicode = message.Count(s => s > 128) > 0;

var pdu = new SMS
{
    Direction = SMSDirection.SUBMIT,
    Flash = false,
    PhoneNumber = "380967777777",
    MessageEncoding = isUnicode ? SMS.SMSEncoding.UNICODE : SMS.SMSEncoding.GSM7BIT,
    Message = message
};

// Any char at or above 128 selects the 70-char single and 67-char multipart limits.
var hasUnicodeSymbols = message.Any(ch => ch >= 128);
var smsLength = message.Length;
if (hasUnicodeSymbols)
{
if (smsLength <= 70)
return 1;

// For example, 71 chars gives ceil(71 / 67) = 2 parts.
return (int)Math.Ceiling(smsLength / 67.0);
}

if (smsLength <= 160)
return 1;

// Multipart GSM parts hold 153 chars, so 161 chars gives ceil(161 / 153) = 2.
return (int)Math.Ceiling(smsLength / (160.0 - 7.0));
}

		public static string NormalizePhone(string phone)
		{
			if (string.IsNullOrWhiteSpace(phone))
				return "000000000000";

			phone = phone
				.Replace("+", "")
				.Replace("-", "")
				.Replace("(", "")
				.Replace(")", "")
				.Replace(" ", "");

			// For example, 89161234567 becomes 79161234567; strings of other lengths pass through
			// unchanged.
			if (phone.Length == 11 && phone.StartsWith("8"))
				phone = "7" + phone.Substring(1);

			if (phone.Length == 10 && phone.StartsWith("9"))
				phone = "7" + phone;

			return phone;
		}
}
}
