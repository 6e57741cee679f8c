namespace SolsaNex.Dal
{
    /// <summary>
    /// Доп. поле в БД (в отчет)
    /// </summary>
    public class DatabaseExtraField
    {
        /// <summary>
        /// Глобальный Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// ID базы данных
        /// </summary>
        public int Database { get; set; }
        /// <summary>
        /// Имя поля
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Тип значения
        /// </summary>
        public DbFieldType Type { get; set; }
    }
    /// <summary>
    /// Значение доп. поля для записи БД
    /// </summary>
    public class DatabaseExtraFieldValue
    {
        /// <summary>
        /// Глобальный Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Id в dbfield
        /// </summary>
        public int ExtraField { get; set; }
        /// <summary>
        /// Key из database
        /// </summary>
        public int ItemId { get; set; }
        /// <summary>
        /// Значение в строку
        /// </summary>
        public string Value { get; set; }
    }
}
