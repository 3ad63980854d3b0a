using UnityEngine;
using UnityEngine.UI;

namespace IxvoVia.PopupManager
{
    /// <summary>
    /// Shows a deal on a promo pack and runs its purchase, as the promotion pop-up does. The cat
    /// skin is the one of today's daily deal; subclasses fill their layouts in PopulateUI.
    /// </summary>
    public abstract class DealPopupDressing : PopUpDressing
    {
        [Header("Deal Components")]
        [SerializeField]
        protected Image m_promoPackImage;

        [SerializeField]
        protected Button m_buyButton;

        [SerializeField]
        protected Text m_buyButtonText;

        protected PromotionalPackOneShotItem m_promoItem;
        protected CharacterSkinItem m_catSkinItem;
        protected GameItemsConfig m_gameItemConfig;
        private PopUpConfig m_popupConfig;

        /// <summary>
        /// The config is kept before the type check, so the buy callback can close it. A config of
        /// another type stops here with nothing subscribed.
        /// </summary>
        public override void PopulateContent(PopUpConfig a_config)
        {
            m_popupConfig = a_config;
            PromotionPopupConfig _config = a_config as PromotionPopupConfig;
            if (_config == null)
            {
                Debug.LogError("Invalid PopupConfig - Not a PromotionPopupConfig");
                return;
            }

            m_gameItemConfig = GameManager.Instance.GameItemConfig;
            // Prices may arrive after opening; this listener refreshes the buy text then, and
            // OnClosed removes it again.
            m_gameItemConfig.OnIAPProductDataReceived += RefreshProductPriceStrings;

            m_promoItem = m_gameItemConfig.GetItem<PromotionalPackOneShotItem>(_config.m_promoOffer.item.m_itemID);
            // The skin follows today's daily offer, not the promo offer passed in.
            m_catSkinItem = m_gameItemConfig.GetItem<CharacterSkinItem>(DailyPromoOfferFactory.GetDailyOfferDetails().m_catID);
            m_buyButton.onClick.AddListener(OnBuyButtonPressed);

            PopulateUI(_config.m_promoOffer);
        }

        protected abstract void PopulateUI(PromoOffer a_promoOffer);

        protected abstract void HideAllLayouts();

        private void RefreshProductPriceStrings()
        {
            if (m_promoItem != null)
            {
                m_buyButtonText.text = m_gameItemConfig.GetIAPProductPriceString(m_promoItem);
            }
        }

        public override void OnClosed()
        {
            base.OnClosed();
            HideAllLayouts();
            m_buyButton.onClick.RemoveListener(OnBuyButtonPressed);
            // Null when PopulateContent returned early on a wrong config type.
            if (m_gameItemConfig != null)
            {
                m_gameItemConfig.OnIAPProductDataReceived -= RefreshProductPriceStrings;
            }
        }

        private void OnBuyButtonPressed()
        {
            // On a failed purchase the pop-up stays open; on success it plays the sound, refreshes
            // currency and closes itself.
            m_gameItemConfig.PurchaseItem(m_promoItem, (bool a_status) => {
                if (!a_status) {
                    return;
                }
                UIAudioManager.s_Instance.PlayGenericSuccessfulPurchaseSound();
                GameManager.Instance.UIManager.UIMessageManager.Send(UIMessages.REFRESH_CURRENCY_UI);
                PopUpManager.Instance.ClosePopUp(m_popupConfig);
            });
        }
    }
}
