using System;

namespace SolsaNex.Dal
{
    /// <summary>
    /// Задача жловая
    /// </summary>
    public class SendTask
    {
        /// <summary>
        /// Id задачи в локальной БД
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Тип задачи (локальная, серверная)
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// Минимальная дата запуска задачи
        /// </summary>
        public DateTime When { get; set; }
        /// <summary>
        /// Имя задачи
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Текст сообщения для отправки
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Имя отправителя
        /// </summary>
        public string Originator { get; set; }
        /// <summary>
        /// Если 0, то задача не создана на сервере
        /// </summary>
        public int ServerId { get; set; }
    }
}
