/*
 * Fills the reward popup with one UI entry per bundled item of the config's marketing reward,
 * instantiating the item prefab under the content object. Spawned objects are tracked so that
 * OnClosed can destroy them and clear the list, leaving the dressing empty for its next
 * population.
 */
using System.Collections.Generic;
using IxvoVia.PopupManager;
using UnityEngine;

namespace IxvoVia.PlayerRewards
{
public class PlayerRewardPopupDressing : PopUpDressing
{
    [Header("Promotion Components")]
    [SerializeField]
    private GameObject m_content;
    [SerializeField]
    private PlayerRewardUIItem m_rewardItemUIPrefab;

    private List<GameObject> m_spawnedUIItems = new List<GameObject>();

    public override void PopulateContent(PopUpConfig a_config)
    {
        PlayerRewardPopupConfig config = a_config as PlayerRewardPopupConfig;
        // Configs of any other type are logged and skipped before the base population runs.
        if (config == null)
        {
            Debug.LogError("Invalid PopupConfig - Not a PlayerRewardPopupConfig");
            return;
        }

        base.PopulateContent(a_config);

        // MarketingRewardItem must be set on the config, since its bundled items are iterated
        // directly.
        foreach (GCGameItemBase.BundledItemData itemData in config.MarketingRewardItem.BundleItemsData)
        {
            PlayerRewardUIItem uiItem = Instantiate(m_rewardItemUIPrefab, m_content.transform);
            uiItem.SetContent(itemData);
            m_spawnedUIItems.Add(uiItem.gameObject);
        }
    }

    public override void OnClosed()
    {
        foreach (GameObject gameObject in m_spawnedUIItems)
        {
            Destroy(gameObject);
        }

        m_spawnedUIItems.Clear();
    }
}
}
