/*
 * Drives a daily quest tab with three states picked in Open from the daily quest mission data:
 * quest in progress, finished with an unclaimed reward, or finished and claimed with a countdown
 * to the next quest. While in the countdown state, Update refreshes the timer each frame. When the
 * unlock time passes, it sends OPEN_DAILY_QUEST_TAB. Claiming the reward marks the quest
 * dispatched, rolls the configured free present item, and sends the same message when the roll's
 * callback runs.
 */
using CalvoLor;
using System;
using TMPro;
using UnityEngine;

public class DailyQuestTab : TabsBase
{
    [SerializeField]
    private TextMeshProUGUI m_questProgressText;

    [SerializeField]
    private GameObject m_activeQuestUI;

    [SerializeField]
    private GameObject m_waitingForNextQuestUI;

    [SerializeField]
    private GameObject m_QuestFinishedGameObject;

    [SerializeField]
    private TextMeshProUGUI m_countdownText;

    private bool m_waitingForNewQuestToStart;
    private DateTime m_nextQuestUnlockTime;

    private double m_secondsUntilNextQuest;

    public override void Open()
    {
        UserMissionsData.MissionData missionData = GameManager.Instance.MissionsManager.GetDailyQuestMissionData();

        // Stays "NA" when there is no mission data, and is then shown as in-progress text.
        string missionProgressString = "NA";
        bool isMissionFinishedAndNotDispatched = false;
        m_waitingForNewQuestToStart = false;

        if (missionData != null)
        {
            missionProgressString = missionData.ProgressUIString;

            // Finished but not dispatched means the reward is still waiting to be claimed.
            isMissionFinishedAndNotDispatched = (missionData.IsFinished && !missionData.IsDispatched);

            // Only a finished and dispatched quest enters the countdown state that Update watches.
            if (missionData.IsFinished && missionData.IsDispatched)
            {
                m_waitingForNewQuestToStart = true;
                m_nextQuestUnlockTime = GameManager.Instance.MissionsManager.GetNextDailyQuestUnlockTime();
            }
        }
     
        m_waitingForNextQuestUI.SetActive(m_waitingForNewQuestToStart);

        if (isMissionFinishedAndNotDispatched)
        {
            m_questProgressText.gameObject.SetActive(false);
            m_activeQuestUI.SetActive(false);
            m_QuestFinishedGameObject.SetActive(true);
        }
        else
        {
            m_QuestFinishedGameObject.SetActive(false);

            if (!m_waitingForNewQuestToStart)
            {  
                m_questProgressText.text = missionProgressString;
                m_activeQuestUI.SetActive(true);
            }
            else
            {
                m_activeQuestUI.SetActive(false);
                m_questProgressText.gameObject.SetActive(true);
            }
        }

        base.Open();
    }

    private void Update()
    {
        if (m_waitingForNewQuestToStart)
        {
            CheckCountdownToNextQuest();
        }
    }

    private void CheckCountdownToNextQuest()
    {
        // Turns negative once the unlock time has passed.
        m_secondsUntilNextQuest = (m_nextQuestUnlockTime - DateManager.Now).TotalSeconds;

        if (m_secondsUntilNextQuest < 0)
        {
            // Cleared before sending the message so Update stops checking the countdown.
            m_waitingForNewQuestToStart = false;
            UIManager.Instance.UIMessageManager.Send(UIMessages.OPEN_DAILY_QUEST_TAB, new object[0]);
        }
        else
        {
            m_countdownText.text = GetTimerText(m_secondsUntilNextQuest);
            m_waitingForNewQuestToStart = true;
        }
    }

    public void OnPresentRewardClaim()
    {
        m_QuestFinishedGameObject.SetActive(false);

        // The quest is marked dispatched before the roll starts, not inside the callback.
        GameManager.Instance.MissionsManager.MarkDailyQuestMissionAsDispatched();

        GatchaRollItem presentItem = m_uiManager.GameItemsConfig.GetItem<GatchaRollItem>(((CalvoLorGameConfigManager)m_uiManager.GCGameConfigManagerBase).GameConfigData.m_freePresentItem.m_itemID);

        GameManager.Instance.GatchaManager.TryTriggerGatcha(presentItem, () =>
        {
            UIManager.Instance.UIMessageManager.Send(UIMessages.OPEN_DAILY_QUEST_TAB, new object[0]);
        });            
    }

    private string GetTimerText(double a_seconds)
    {
        // Only the hours, minutes and seconds parts are formatted, so 3725 seconds gives 01:02:05.
        TimeSpan time = TimeSpan.FromSeconds(a_seconds);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
    }
}
