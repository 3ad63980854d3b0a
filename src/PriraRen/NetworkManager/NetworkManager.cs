using System.Collections.Generic;
using UnityEngine;

namespace PriraRen.NetworkManager
{
    /// <summary>
    /// Reports network reachability and runs queued tasks once they are due and the network is up.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        private static NetworkManager s_instance;

        public static NetworkManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<NetworkManager>();
                    if (s_instance == null)
                    {
                        s_instance = new GameObject("NetworkManager").AddComponent<NetworkManager>();
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Each queued task with the time at which it becomes due.
        /// </summary>
        private List<KeyValuePair<NetworkManagerTask, float>> m_tasks = new List<KeyValuePair<NetworkManagerTask, float>>();

        public bool InternetAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public void AddNetworkManagerTask(NetworkManagerTask a_task)
        {
            Debug.Log("NetworkManager: queued " + a_task.m_taskName + ", due in " + a_task.m_timeDelayBeforeTrigger + "s");
            m_tasks.Add(new KeyValuePair<NetworkManagerTask, float>(a_task, Time.time + a_task.m_timeDelayBeforeTrigger));
        }

        private void Update()
        {
            if (m_tasks.Count == 0 || !InternetAvailable())
            {
                return;
            }

            // Due tasks are taken off first, so a task that queues itself again stays queued.
            List<KeyValuePair<NetworkManagerTask, float>> dueTasks = m_tasks.FindAll(entry => entry.Value <= Time.time);
            foreach (KeyValuePair<NetworkManagerTask, float> entry in dueTasks)
            {
                m_tasks.Remove(entry);
            }
            foreach (KeyValuePair<NetworkManagerTask, float> entry in dueTasks)
            {
                Debug.Log("NetworkManager: running " + entry.Key.m_taskName);
                entry.Key.m_requiredAction();
            }
        }
    }
}
