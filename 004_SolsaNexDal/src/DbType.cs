namespace SolsaNex.Dal
{
    /// <summary>
    /// Тип базы данных
    /// </summary>
    public enum DbType:int
    {
        /// <summary>
        /// Server is 0, so a Database that does not set Type counts as a server database.
        /// </summary>
        Server = 0,
        Local = 1,
        StopList = 2
    }
    /// <summary>
    /// Пол
    /// </summary>
    public enum Sex:int
    {
        NotSet = 0,
        Man = 1,
        Woman = 2
    }
}
