using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxvoVia.PopupManager
{
    /// <summary>
    /// Shows one pop-up at a time, in the dressing made for its type. Pop-ups opened meanwhile wait,
    /// the highest priority first and, within a priority, in the order they were opened.
    /// </summary>
    public class PopUpManager : MonoBehaviour
    {
        private class OpenedPopUp
        {
            public PopUpConfig m_config;
            public Action m_onClosed;
        }

        public static PopUpManager Instance { get; private set; }

        [SerializeField]
        private List<PopUpDressing> m_dressings = new List<PopUpDressing>();
        [SerializeField]
        private List<AbstractPopUpHandlerInstance> m_popUpHandlers = new List<AbstractPopUpHandlerInstance>();

        private List<OpenedPopUp> m_waitingPopUps = new List<OpenedPopUp>();
        private OpenedPopUp m_shownPopUp;
        private PopUpDressing m_shownDressing;

        private void Awake()
        {
            Instance = this;
            foreach (AbstractPopUpHandlerInstance handler in m_popUpHandlers)
            {
                handler.Init();
            }
        }

        /// <summary>
        /// Queues the pop-up first, then shows it at once only when nothing is on screen.
        /// </summary>
        public void OpenPopUp(PopUpConfig a_config, Action a_onClosed = null)
        {
            m_waitingPopUps.Add(new OpenedPopUp { m_config = a_config, m_onClosed = a_onClosed });
            ShowNextPopUp();
        }

        public void ClosePopUp(PopUpConfig a_config)
        {
            // When the pop-up is not on screen, every waiting entry with this config is dropped
            // without calling its onClosed.
            if (m_shownPopUp == null || m_shownPopUp.m_config != a_config)
            {
                m_waitingPopUps.RemoveAll(popUp => popUp.m_config == a_config);
                return;
            }

            OpenedPopUp closedPopUp = m_shownPopUp;
            // Cleared before onClosed runs, so a pop-up opened from that callback is shown
            // straight away, and the ShowNextPopUp below finds one already shown.
            m_shownPopUp = null;
            m_shownDressing.gameObject.SetActive(false);
            m_shownDressing.OnClosed();
            Debug.Log("PopUpManager: closed " + a_config.m_dressingType + " \"" + a_config.TitleText + "\"");
            if (closedPopUp.m_onClosed != null)
            {
                closedPopUp.m_onClosed();
            }
            ShowNextPopUp();
        }

        private void ShowNextPopUp()
        {
            while (m_shownPopUp == null && m_waitingPopUps.Count > 0)
            {
                OpenedPopUp next = m_waitingPopUps[0];
                // Strict > keeps the earliest of equal priorities: waiting [A LOW, B HIGH, C HIGH]
                // shows B.
                foreach (OpenedPopUp popUp in m_waitingPopUps)
                {
                    if (popUp.m_config.m_priority > next.m_config.m_priority)
                    {
                        next = popUp;
                    }
                }
                m_waitingPopUps.Remove(next);

                PopUpConfig config = next.m_config;
                PopUpDressing dressing = m_dressings.Find(item => item.DressingType == config.m_dressingType);
                // A config with no matching dressing is discarded and its onClosed never runs; the
                // loop tries the next one.
                if (dressing == null)
                {
                    Debug.LogError("PopUpManager: no dressing for " + config.m_dressingType + ", pop-up \"" + config.TitleText + "\" dropped");
                    continue;
                }

                m_shownPopUp = next;
                m_shownDressing = dressing;
                Debug.Log("PopUpManager: showing " + config.m_dressingType + " (" + config.m_priority + ") \"" + config.TitleText + "\" - " + config.BodyText);
                dressing.Open(config);
            }
        }
    }
}
