using System;
using System.Collections;
using System.Collections.Generic;
using PriraRen.Skeleton;
using UnityEngine;

namespace DalmeTor.StartUp
{
    /// <summary>
    /// Runs the boot instances one after another, each waited for until it finishes or its timeout
    /// passes, then reports startup finished.
    /// </summary>
    public class GCStartUpManager : MonoBehaviour
    {
        [SerializeField]
        private List<AbstractBootInstance> m_bootInstances = new List<AbstractBootInstance>();
        [SerializeField]
        private float m_bootInstanceTimeout = 10f;

        public Action m_OnStartupFinished;

        public bool StartupFinished { get; private set; }

        private void Start()
        {
            StartCoroutine(RunBootInstances());
        }

        private IEnumerator RunBootInstances()
        {
            // Boot begins a frame later, so listeners added in Start are in place first.
            yield return null;

            foreach (AbstractBootInstance bootInstance in m_bootInstances)
            {
                string stepName = bootInstance.GetType().Name;
                float startTime = Time.time;
                Debug.Log("GCStartUpManager: init " + stepName);
                bootInstance.Init();

                while (!bootInstance.IsBootFinished)
                {
                    if (Time.time - startTime >= m_bootInstanceTimeout)
                    {
                        Debug.LogWarning("GCStartUpManager: " + stepName + " timed out after " + m_bootInstanceTimeout + "s, forcing finish");
                        bootInstance.ForceFinishBoot();
                        break;
                    }
                    yield return null;
                }

                Debug.Log("GCStartUpManager: " + stepName + " finished after " + (Time.time - startTime) + "s");
            }

            StartupFinished = true;
            Debug.Log("GCStartUpManager: startup finished");
            if (m_OnStartupFinished != null)
            {
                m_OnStartupFinished();
            }
        }
    }
}
