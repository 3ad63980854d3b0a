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

        public virtual void ForceFinishBoot()
        {
            IsBootFinished = true;
        }
    }
}
