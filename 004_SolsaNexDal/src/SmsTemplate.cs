/*
 * Plain data holder for an SMS template, with auto-properties only and no logic or validation.
 */
namespace SolsaNex.Dal
{
    /// <summary>
    /// Шаблон SMS
    /// </summary>
    public class SmsTemplate
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public string Params { get; set; }
    }
}
