using UnityEngine;

namespace IxvoVia.PopupManager
{
    /// <summary>
    /// Turns game events into pop-ups. PopUpManager calls Init once on each of its handlers.
    /// </summary>
    public abstract class AbstractPopUpHandlerInstance : MonoBehaviour
    {
        public abstract void Init();
    }
}
