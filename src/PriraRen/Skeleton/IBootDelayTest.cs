/*
 * Boot instance that reports itself finished only after a configurable delay in seconds.
 */
using System.Collections;
using UnityEngine;

//
// Boot Instances
//
namespace PriraRen.Skeleton
{
    public class IBootDelayTest : AbstractBootInstance
    {
        [SerializeField]
        private float m_delay = 1f;

        public override void Init()
        {
            StartCoroutine(DelayForSeconds(m_delay));
        }

        IEnumerator DelayForSeconds(float a_delay)
        {
            // This waits in scaled time, so with Time.timeScale at zero boot never finishes.
            yield return new WaitForSeconds(a_delay);
            IsBootFinished = true;
        }
    }
}
