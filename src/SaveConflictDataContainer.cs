/*
 * Fills one side of the save-conflict view, local or cloud, from a GameData snapshot and arms its
 * confirm button. Init writes the timestamp and wires the caller's resolve callback plus
 * OnButtonClick to the button. It then gives each detail row the figure for its SaveDataType, read
 * from the profile or item data. A press runs the callback and disables the button, so Init must
 * run again before the button can be pressed once more.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using IxvoVia.PopupManager;
using TMPro;

public class SaveConflictDataContainer : MonoBehaviour
{
    [SerializeField]
    private Button m_confirmButton;
    [SerializeField]
    private TextMeshProUGUI m_timestamp;
    [SerializeField]
    private List<SaveConflictDetailItem> m_saveDetailItems = new List<SaveConflictDetailItem>();
    private UserItemsData m_userItemsData = null;
    private UserProfileData m_userProfileData = null;


    public void Init(GameData a_gameData, string a_timestamp, UnityAction a_callback, List<LocalizedTermSaveType> a_localisationLookUp)
    {
        m_confirmButton.interactable = true;
        m_timestamp.text = a_timestamp;
        // The caller's callback is added before OnButtonClick, and OnButtonClick removes both, so
        // a single press fires them and then strips them.
        m_confirmButton.onClick.AddListener(a_callback);
        m_confirmButton.onClick.AddListener(OnButtonClick);
        // A null snapshot is replaced by empty data, so every row still gets a value, such as the
        // default high score, instead of throwing on member access.
        if (a_gameData == null)
        {
            Debug.LogWarning("SaveConflictDataContainer.Init called with null gameData! Using blank initialised data.");
            a_gameData = new GameData();
            a_gameData.m_itemsData = new UserItemsData();
            a_gameData.m_userProfileData = new UserProfileData();
        }
        m_userItemsData = a_gameData.m_itemsData;
        // The item data is initialised with the static item definitions before any quantity is
        // read from it below.
        m_userItemsData.Init(GameManager.Instance.GameItemConfig.StaticItemData);
        m_userProfileData = a_gameData.m_userProfileData;

        foreach (SaveConflictDetailItem detailItem in m_saveDetailItems)
        {
            switch (detailItem.SaveDataType)
            {
                case SaveDataType.HIGHSCORE:
                    detailItem.Init(m_userProfileData.m_highScore.ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.BUTTERFLIES:
                    detailItem.Init(m_userItemsData.GetItemQuantity(typeof(ButterflyItem)).ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.LEGENDARY_COINS:
                    detailItem.Init(m_userItemsData.GetItemQuantity(typeof(LegendaryCatTreatItem)).ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.RARE_COINS:
                    detailItem.Init(m_userItemsData.GetItemQuantity(typeof(RareCatTreatItem)).ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.COMMON_COINS:
                    detailItem.Init(m_userItemsData.GetItemQuantity(typeof(CommonCatTreatItem)).ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.SKINS:
                    // Skins and trails use an owned-item count, while the other item rows use
                    // GetItemQuantity.
                    detailItem.Init(m_userItemsData.GetNumItemOwned(typeof(CharacterSkinItem)).ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.TRAILS:
                    detailItem.Init(m_userItemsData.GetNumItemOwned(typeof(CharacterTrailItem)).ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.LIVES:
                    detailItem.Init(m_userItemsData.GetItemQuantity(typeof(LivesItem)).ToString(), a_localisationLookUp);
                    break;
                case SaveDataType.GEMS:
                    break;
            }
        }
    }

    private void OnButtonClick()
    {
        UIAudioManager.s_Instance.PlayGenericPositiveButtonSound();
        // Disabling the button and clearing its listeners stops a second press from resolving the
        // conflict again.
        m_confirmButton.interactable = false;
        m_confirmButton.onClick.RemoveAllListeners();
    }
}
