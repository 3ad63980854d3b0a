using UnityEngine;

namespace PriraRen.Skeleton
{
    /// <summary>
    /// One step of the boot sequence run by GCStartUpManager.
    /// </summary>
    public abstract class AbstractBootInstance : MonoBehaviour
    {
        public bool IsBootFinished { get; protected set; }

        public abstract void Init();

        /// <summary>
        /// Called by the startup manager when the step has not finished within its timeout.
        /// </summary>
        public virtual void ForceFinishBoot()
        {
            IsBootFinished = true;
        }
    }
}
