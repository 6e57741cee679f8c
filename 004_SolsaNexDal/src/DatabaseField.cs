namespace SolsaNex.Dal
{
    /// <summary>
    /// Значение доплнительного поля
    /// </summary>
    public class DatabaseField
    {
        /// <summary>
        /// Имя поля
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Значение поля в виде строки
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Тип значения
        /// </summary>
        public DbFieldType Type { get; set; }
    }
}
