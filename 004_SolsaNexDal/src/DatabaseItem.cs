using System;

namespace SolsaNex.Dal
{
    /// <summary>
    /// Запись в источнике данных
    /// </summary>
    public class DatabaseItem
    {
        /// <summary>
        /// Конструктор записи по умолчанию
        /// </summary>
        public DatabaseItem()
        {
            // MinValue marks a record whose modification date has not been set yet.
            ModifiedDate = DateTime.MinValue;
            // New records start as Active, never as Deleted or All.
            State = ItemState.Active;
            // Region and Operator start empty rather than null, so callers can use them as strings
            // without null checks.
            Region = "";
            Operator = "";
        }
        /// <summary>
        /// Id записи в БД
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// В какой БД находится запись?
        /// </summary>
        public int Database { get; set; }
        /// <summary>
        /// Имя персоны
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Фамилия персоны
        /// </summary>
        public string Surname { get; set; }
        /// <summary>
        /// Отчество
        /// </summary>
        public string Thirdname { get; set; }
        /// <summary>
        /// Телефон персоны
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// День рождения персоны
        /// </summary>
        public DateTime Birthday { get; set; }
        /// <summary>
        /// 1 - мужчина
        /// 2 - женщина
        /// </summary>
        public Sex Sex { get; set; }
        /// <summary>
        /// Регион телефона
        /// </summary>
        public string Region { get; set; }
        /// <summary>
        /// Оператор мобильной связи телефона
        /// </summary>
        public string Operator { get; set; }
        /// <summary>
        /// Дата добавления записи в БД
        /// </summary>
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Состояние записи (0 - Normal, 1 - Deleted)
        /// </summary>
        public ItemState State { get; set; }
        /// <summary>
        /// Проверка на равенство телефонов
        /// </summary>
        /// <param name="str">Телефон</param>
        /// <returns></returns>
        public bool IsSamePhone(string str)
        {
            //удаляем знак +
            //у нас могут быть номера как с так и без +, а просто стравнивать нельзя
            var left = this.Phone.Trim('+');
            // Only leading and trailing '+' are removed, so "+7900" matches "7900", but spaces or
            // dashes inside still make numbers differ. A null Phone or argument throws here.
            var right = str.Trim('+');
            return left == right;
        }
        /// <summary>
        /// Не задан телефон?
        /// </summary>
        /// <returns></returns>
        public bool IsEmptyPhone()
        {
            // Whitespace-only numbers count as empty, the same as null.
            return string.IsNullOrWhiteSpace(Phone);
        }
    }
}
