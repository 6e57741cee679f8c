namespace SolsaNex.Dal
{
    /// <summary>
    /// Запись БД со всеми полями
    /// </summary>
    public class FullDatabaseItem : DatabaseItem
    {
        public FullDatabaseItem()
        {
            // Starts with an empty array so HasField and GetField can loop without a null check.
            Fields = new DatabaseField[0];
        }
        /// <summary>
        /// Значения доплнительных полей
        /// </summary>
        public DatabaseField[] Fields { get; set; }
        /// <summary>
        /// Есть доп. поле с таким именем?
        /// </summary>
        /// <param name="name">Имя поля</param>
        /// <returns></returns>
        public bool HasField(string name)
        {
            // Linear search with exact, case-sensitive name match; the first match wins if names
            // repeat.
            foreach (var f in Fields)
            {
                if (f.Name == name) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Получаем поле по имени
        /// </summary>
        /// <param name="name">Имя поля</param>
        /// <returns></returns>
        public DatabaseField GetField(string name)
        {
            foreach (var f in Fields)
            {
                if (f.Name == name) { return f; }
            }
            // A missing field gives null, not an exception; call HasField first or check the
            // result.
            return null;
        }
    }
}
