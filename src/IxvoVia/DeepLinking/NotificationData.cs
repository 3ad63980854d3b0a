namespace IxvoVia.DeepLinking
{
    /// <summary>
    /// Simple class representing a key value pair from dynamic links and push notifications
    /// </summary>
    public class NotificationData
    {
        /// <summary>
        /// Key of key value pair
        /// </summary>
        public string Key
        {
            get { return m_key; }
        }

        /// <summary>
        /// Value of key value pair
        /// </summary>
        public string Value
        {
            get { return m_value; }
        }

        /// <summary>
        /// Type of data being sent (ie. Dynamic Link or Push Notification)
        /// </summary>
        public NotificationType Type
        {
            get { return m_type; }
        }

        private string m_key;
        private string m_value;
        private NotificationType m_type;

        /// <summary>
        /// Fields are set once here and never change. A null key or value is accepted as given.
        /// </summary>
        public NotificationData(string a_key, string a_value, NotificationType a_type)
        {
            m_key = a_key;
            m_value = a_value;
            m_type = a_type;
        }
    }
}
