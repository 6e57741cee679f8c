/*
 * Holds the plain data a mailing form works with: an abstract Sms with plain, flash, WAP and
 * business card subclasses; a filter Condition over a contact field; a database with a list of
 * checked ids; and two receiver kinds, a chosen part of a database or a list of phone numbers.
 * Condition converts each operation to and from its display label. The two switches must stay in
 * step, since an operation or label missing from them throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolsaNex.App.Services.Main
{
    public abstract class Sms
    {
        public string Caption { get; set; }
        public string Sender { get; set; }
    }

    public class PlainSms : Sms
    {
        public string Content { get; set; }
    }

    public class FlashSms : Sms
    {
        public string Content { get; set; }
    }

    public class WapSms : Sms
    {
        public string Content { get; set; }
        public string Link { get; set; }
    }

    public class VCard : Sms
    {
        public string Name { get; set; }
        public string MobilePhone { get; set; }
        public string WorkPhone { get; set; }
        public string Fax { get; set; }
        public string Index { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string EMail { get; set; }
        public string Site { get; set; }
        public string Organization { get; set; }
        public string Position { get; set; }
        public string Description { get; set; }
    }

    public class Condition
    {
        public string Field { get; set; }
        public Operation Operation { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// E.g. Operation.MoreOrEqual gives "Больше или равно", and FromString of that text gives
        /// MoreOrEqual back; the match is exact, so different spacing or case throws.
        /// </summary>
        public static string ToString(Operation op)
        {
            switch (op)
            {
                case Operation.Equals: return "Равно";
                case Operation.NotEquals: return "Не равно";
                case Operation.StartsWith: return "Начинается с";
                case Operation.Contains: return "Содержит";
                case Operation.NotEmpty: return "Не пустое";
                case Operation.Empty: return "Пустое";
                case Operation.More: return "Больше";
                case Operation.Less: return "Меньше";
                case Operation.MoreOrEqual: return "Больше или равно";
                case Operation.LessOrEqual: return "Меньше или равно";
                default: throw new Exception("Unknow operation type");
            }
        }

        public static Operation FromString(string name)
        {
            switch (name)
            {
                case "Равно": return Operation.Equals; 
                case "Не равно": return Operation.NotEquals;
                case "Начинается с": return Operation.StartsWith;
                case "Содержит": return Operation.Contains; 
                case "Не пустое": return Operation.NotEmpty;
                case "Пустое": return Operation.Empty; 
                case "Больше": return Operation.More; 
                case "Меньше": return Operation.Less;
                case "Больше или равно": return Operation.MoreOrEqual; 
                case "Меньше или равно": return Operation.LessOrEqual;
                default: throw new Exception("Unknow operation type");
            }
        }
    }

    public class SelectiveSmsDatabase : Services.Databases.SmsDatabase
    {
        public SelectiveSmsDatabase()
        {
            Checked = new List<int>();
        }

        public bool Selected { get; set; }
        /// <summary>
        /// A plain list, not a set: Add and Select keep ids already present, so SelectedCount and
        /// GetSelectedIds count repeats, and Remove drops only the first occurrence.
        /// </summary>
        private List<int> Checked { get; set; }

        public bool Has(int id)
        {
            return Checked.IndexOf(id) != -1;
        }

        public void Add(int id)
        {
            Checked.Add(id);
        }

        public void Remove(int id)
        {
            Checked.Remove(id);
        }

        public int SelectedCount
        {
            get { return Checked.Count; }
        }

        public void Select(int[] ids)
        {
            Checked.AddRange(ids);
        }

        public void Deselect()
        {
            Checked.Clear();
        }

        public int[] GetSelectedIds()
        {
            return Checked.ToArray();
        }
    }

    public abstract class Receiver
    {
    }

    public class DatabaseReceiver : Receiver
    {
        public DatabaseReceiver()
        {
            // Starts empty, not null, so Items.Length and Items.Contains can be used without a
            // check.
            Items = new int[0];
        }

        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Count is the database's total, while Items holds the ids chosen from it; FormatReceiver
        /// shows both.
        /// </summary>
        public int Count { get; set; }
        public int[] Items { get; set; }
    }

    public class PhoneReceiver : Receiver
    {
        public PhoneReceiver()
        {
            Phones = new List<string>();
        }

        public List<string> Phones { get; set; }
    }
}
