using UnityEngine;

namespace PriraRen.ArgoConfig
{
    /// <summary>
    /// Keeps the analytics data that travels with the cloud save.
    /// </summary>
    public class AnalyticsHelper : MonoBehaviour
    {
        private DataFactory<AnalyticsHelperData> m_dataFactory;

        /// <summary>
        /// The factory exists only after Awake; GetData, SetData and Save called earlier
        /// dereference null.
        /// </summary>
        private void Awake()
        {
            m_dataFactory = new DataFactory<AnalyticsHelperData>("AnalyticsHelperDataFactory");
        }

        public AnalyticsHelperData GetData()
        {
            return m_dataFactory.Data;
        }

        public void SetData(AnalyticsHelperData a_data)
        {
            m_dataFactory.Data = a_data;
        }

        /// <summary>
        /// The flag is passed straight to the factory's Save.
        /// </summary>
        public void Save(bool a_notifyListeners)
        {
            m_dataFactory.Save(a_notifyListeners);
        }
    }
}
