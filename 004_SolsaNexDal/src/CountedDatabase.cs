namespace SolsaNex.Dal
{
    /// <summary>
    /// БД с кол-вом записей в них
    /// </summary>
    public class CountedDatabase : Database
    {
        /// <summary>
        /// Count of records in this database, on top of the base database fields.
        /// </summary>
        public int Total { get; set; }
    }
}
