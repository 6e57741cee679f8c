namespace SolsaNex.Dal
{
    /// <summary>
    /// Состояние записи в источнике
    /// </summary>
    public enum ItemState : byte
    {
        Active = 0,
        Deleted = 1,
        /// <summary>
        /// All is a filter value for queries, not a state a record holds; 10 leaves room for more
        /// real states.
        /// </summary>
        All = 10
    }
}
