namespace SolsaNex.App.Services.Databases {
    /// <summary>
    /// Represent a sms db
    /// </summary>
    public abstract class SmsDatabase {
        /// <summary>
        /// Gets/Sets the id of the db
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets/Sets the name of the db
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/Sets the info about birthdays enabled
        /// </summary>
        public bool Birthday { get; set; }

        /// <summary>
        /// Gets/Sets the info about region enabled
        /// </summary>
        public bool Region { get; set; }

        /// <summary>
        /// Gets/Sets number of sms in the db
        /// </summary>
        public int Count { get; set; }
    }

    /// <summary>
    /// The subclasses add no members. The runtime type alone decides which list a database joins
    /// and whether edit and delete are offered.
    /// </summary>
    public class SmsLocalDatabase : SmsDatabase {}

    public class SmsServerDatabase : SmsDatabase {}

    public class SmsStopDatabase : SmsDatabase {}
}
