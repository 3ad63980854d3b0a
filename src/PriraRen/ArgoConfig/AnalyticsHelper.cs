using UnityEngine;

namespace PriraRen.ArgoConfig
{
    /// <summary>
    /// Keeps the analytics data that travels with the cloud save.
    /// </summary>
    public class AnalyticsHelper : MonoBehaviour
    {
        private const string DATA_FACTORY_NAME = "AnalyticsHelperDataFactory";
        private DataFactory<AnalyticsHelperData> m_dataFactory;
        private AnalyticsHelperData m_data;

        private void Awake()
        {
            m_dataFactory = new DataFactory<AnalyticsHelperData>(DATA_FACTORY_NAME);
            m_data = m_dataFactory.Data;
        }

        public AnalyticsHelperData GetData()
        {
            return m_data;
        }

        public void SetData(AnalyticsHelperData a_data)
        {
            m_data = a_data;
        }

        public void Save(bool a_notifyListeners)
        {
            m_dataFactory.Save(DATA_FACTORY_NAME, m_data, a_notifyListeners);
        }
    }
}
