/*
 * Maps field value types to and from their Russian display labels, gives each type's default
 * stored text, and rewrites a value's text when a field's type changes. Values stay strings
 * throughout: ChangeType picks a private converter by the new type, and each converter parses
 * leniently and falls back to a neutral value instead of throwing. Only an unrecognised label or
 * enum value throws.
 */
using System;
using System.Globalization;

namespace SolsaNex.Dal
{
    /// <summary>
    /// Тип поля БД
    /// </summary>
    public enum DbFieldType:int
    {
        String = 0,
        Integer = 1,
        Decimal = 2,
        DateTime = 3,
        Bool = 4,
        Sex = 5
    }
    /// <summary>
    /// Не ошибаемся, храним тип в строке
    /// </summary>
    public static class DbTypeHelper
    {
        /// <summary>
        /// Labels must match exactly and case-sensitively; they are the same six strings
        /// TypeToString returns, so converting a type to a label and back gives the same type.
        /// </summary>
        public static DbFieldType StringToType(string dbFieldType)
        {
            switch (dbFieldType)
                {
                        case "Строка": return DbFieldType.String;
                        case "Целое число": return DbFieldType.Integer;
                        case "Дробное число": return DbFieldType.Decimal;
                        case "Дата": return DbFieldType.DateTime;
                        case "Логическое значение": return DbFieldType.Bool;
                        case "Пол": return DbFieldType.Sex;
                        default: throw new Exception("Invalid database field type");
                    };
        }
        public static string TypeToString(DbFieldType dbFieldType)
        {
            switch (dbFieldType)
            {
                case DbFieldType.String: return "Строка";
                case DbFieldType.Integer: return "Целое число";
                case DbFieldType.Decimal: return "Дробное число";
                case DbFieldType.DateTime: return "Дата";
                case DbFieldType.Bool: return "Логическое значение";
                case DbFieldType.Sex: return "Пол";
                default: throw new Exception("Invalid database field type");
            };
        }

        /// <summary>
        /// DateTime defaults to empty text rather than a formatted date. Bool defaults to "0",
        /// while ToBool produces "True" or "False".
        /// </summary>
        public static string GetDefaultValue(DbFieldType type)
        {
            switch (type)
            {
                case DbFieldType.String: return "";
                case DbFieldType.Integer: return "0";
                case DbFieldType.Decimal: return "0";
                case DbFieldType.DateTime: return "";
                case DbFieldType.Bool: return "0";
                case DbFieldType.Sex: return "0";
                default: throw new Exception("Invalid database field type");
            };
        }

        /// <summary>
        /// The result depends only on newType and value. String returns value unchanged.
        /// </summary>
        public static string ChangeType(DbFieldType oldType, DbFieldType newType, string value)
        {
            switch (newType)
            {
                case DbFieldType.String: return value;
                case DbFieldType.Integer: return ToInteger(value);
                case DbFieldType.Decimal: return ToDecimal(value);
                case DbFieldType.DateTime: return ToDateTime(value);
                case DbFieldType.Bool: return ToBool(value);
                case DbFieldType.Sex: return ToSex(value);
                default: throw new Exception("Invalid database field type");
            };
        }
        private static string ToSex(string value)
        {
            // Input is lowercased and trimmed before matching, so " Male " gives "1". Any text not
            // listed, including an empty string, gives "0", which is Sex.NotSet.
            switch (value.ToLower().Trim())
            {
                case "м":
                case "муж":
                case "мужчина":
                case "он":
                case "самец":
                case "1":
                case "m":
                case "man":
                case "male":
                    return "1";

                case "ж":
                case "жен":
                case "женщ":
                case "женщина":
                case "она":
                case "самка":
                case "2":
                case "w":
                case "woman":
                case "female":
                    return "2";

                default:
                    return "0";
                }
        }

        private static string ToBool(string value)
        {
            // Only the listed false words give "False". Any other text, including an empty string,
            // gives "True".
            switch (value.Trim().ToLower())
                {
                    case "false":
                    case "0":
                    case "no":
                    case "нет":
                    case "ложь": return false.ToString();
                    default: return true.ToString();
                };
        }

        private static string ToDateTime(string value)
        {
            var culture = CultureInfo.InvariantCulture;
            var dt = DateTime.MinValue;
            // A failed parse leaves dt at DateTime.MinValue, so bad input comes out as "01/01/0001
            // 00:00:00". Parsing "2020-03-05" gives "03/05/2020 00:00:00" in the invariant format.
            DateTime.TryParse(value, culture, DateTimeStyles.None, out dt);
            return dt.ToString(culture);
        }

        private static string ToDecimal(string value)
        {
            var culture = CultureInfo.InvariantCulture;
            var dec = (decimal)0;
            // A comma is the decimal mark unless the text has a point: "1,5" gives 1.5, while
            // NumberStyles.Any with the invariant culture takes "1,234.5" as 1234.5. Failure
            // gives "0".
            decimal.TryParse(value == null || value.Contains(".") ? value : value.Replace(',', '.'), NumberStyles.Any, culture, out dec);
            return dec.ToString(culture);
        }

        private static string ToInteger(string value)
        {
            var r = 0;
            // Parses with the current culture's integer rules, so "1.5" or a number outside the
            // int range fails and gives "0".
            int.TryParse(value, out r);
            return r.ToString();
        }
    }
}
