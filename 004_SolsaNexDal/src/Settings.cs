namespace SolsaNex.Dal
{
    /// <summary>
    /// Класс для передачи настроек программы между уровнями приложения.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Plain name/value pair, so any setting is carried as text and parsed by whoever reads it.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
