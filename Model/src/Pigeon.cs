namespace Model
{
    /// <summary>
    /// A phone's push registration.
    /// </summary>
    public class Pigeon
    {
        public string IMIE { get; set; }
        public string AccessId { get; set; }
        /// <summary>
        /// SecretKey is held as plain text in this object.
        /// </summary>
        public string SecretKey { get; set; }
        public string DeviceToken { get; set; }
        public string LoginId { get; set; }
        public string LoginName { get; set; }
        public string TAG { get; set; }
        public string Logindate { get; set; }
    }
}
