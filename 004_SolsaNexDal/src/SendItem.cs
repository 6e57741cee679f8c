using System;

namespace SolsaNex.Dal
{
    /// <summary>
    /// Статусы отправленного сообщения
    /// </summary>
    public enum SendItemStatus : int
    {
        /// <summary>
        /// Stored as int in SendItem.State, so the numbers must stay fixed.
        /// </summary>
        Unknown = 0,
        Sended = 1,
        Error = 2
    }
    /// <summary>
    /// Статусы доставки сообщения
    /// </summary>
    public enum SendItemDelivery:int
    {
        /// <summary>
        /// Stored as int in SendItem.Delivery; the numbers must stay fixed for saved rows.
        /// </summary>
        Unknown = 0,
        Send = 1,
        NotDelivered = 2,
        Expired = 3,
        Delivered = 4,
        PartlyDelivered = 5
    }
    /// <summary>
    /// Элемент отправки из задачи.
    /// </summary>
    public class SendItem
    {
        /// <summary>
        /// State and Delivery are plain ints; 0 in both is Unknown, the state of a new item.
        /// </summary>
        public SendItem()
        {
            // MinValue means the item has not yet been fully processed.
            FinalizedDate = DateTime.MinValue;
        }
        /// <summary>
        /// Id записи отправки
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// В какой задаче отправка?
        /// </summary>
        public int Task { get; set; }
        /// <summary>
        /// На какой телефон?
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// ID сообщения при отправке
        /// </summary>
        public int ServerId { get; set; }
        /// <summary>
        /// Номер попытки отправки
        /// </summary>
        public int ServerTurn { get; set; }
        /// <summary>
        /// Отправление прошло или с ошибками
        /// </summary>
        public int State { get; set; }
        /// <summary>
        /// Статус доставки от сервера
        /// </summary>
        public int Delivery { get; set; }
        /// <summary>
        /// Дата полной обработки
        /// </summary>
        public DateTime FinalizedDate { get; set; }
        /// <summary>
        /// Сообщение обработки сообщения
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string Message { get; set; }
    }
}
