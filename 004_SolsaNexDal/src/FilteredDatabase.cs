namespace SolsaNex.Dal
{
    /// <summary>
    /// БД и с фильтрацией и кол-вом
    /// </summary>
    public class FilteredDatabase : CountedDatabase
    {
        /// <summary>
        /// Найдено записей
        /// </summary>
        public int Found { get; set; }
    }
}
