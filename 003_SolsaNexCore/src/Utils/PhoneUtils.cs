using System.Linq;

namespace SolsaNex.Core.Utils {
    /// <summary>
    /// Only ASCII 0 to 9 count. For "(12) 34-56", Length gives 6 and Digits gives "123456". Passing
    /// null throws.
    /// </summary>
    public static class PhoneUtils {
        /// <summary>
        /// Return length of digits in phone
        /// </summary>
        public static int Length(string phone) {
            int result = 0;
            foreach (char ch in phone) {
                if (ch >= '0' && ch <= '9') result++;
            }
            return result;
        }

        /// <summary>
        /// Return digits only from string
        /// </summary>
        public static string Digits(string str) {
            string result = "";
            foreach (char ch in str) {
                if (ch >= '0' && ch <= '9') result += ch;
            }
            return result;
        }
    }
}
