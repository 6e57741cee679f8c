namespace SolsaNex.Dal
{
    /// <summary>
    /// Модель БД
    /// </summary>
    public class Database
    {
        /// <summary>
        /// Id в базе данных
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Тип БД
        /// </summary>
        public DbType Type { get; set; }
        /// <summary>
        /// Id на сервере (если это серверная БД)
        /// </summary>
        public int ServerId { get; set; }
        /// <summary>
        /// Русское название, не фиксированное, но уникальное
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Рассылка дней рождения из БД?
        /// </summary>
        public bool Birthday { get; set; }
        /// <summary>
        /// Проверять региона?
        /// </summary>
        public bool Region { get; set; }
        /// <summary>
        /// Шаблон: Текст поздравления
        /// </summary>
        public string BirthdayMessage { get; set; }
        /// <summary>
        /// Шаблон: Имя отправителя
        /// </summary>
        public string BirthdayOriginator { get; set; }
        /// <summary>
        /// Шаблон: Время рассылки (TimeSpan.ToString)
        /// </summary>
        public string BirthdayTime { get; set; }
        /// <summary>
        /// Шаблон: День недели, за сколько до дня рождения (Пн-Вс, 1-90)
        /// </summary>
        public string BirthdayDay { get; set; }
        /// <summary>
        /// Дата синхронизации с сервером (если задача серверная)
        /// </summary>
        public System.DateTime SynchronizedDate { get; set; }
    }
}
