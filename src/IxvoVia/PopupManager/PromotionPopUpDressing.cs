/*
 * Drives a promotion popup from a PromotionPopupConfig. PopulateContent resolves the pack item
 * from the offer, subscribes to IAP product data updates, wires the buy button and fills the
 * image, percent and price. When product data arrives later, the price text is refreshed. Pressing
 * buy starts a purchase whose success callback plays a sound, asks the currency UI to refresh and
 * closes the popup. OnClosed undoes the button listener and the event subscription.
 */
using IxvoVia;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace IxvoVia.PopupManager
{
    public class PromotionPopUpDressing : PopUpDressing
    {
        [Header("Promotion Components")]
        [SerializeField]
        private Image m_promoPackImage;

        [SerializeField]
        private Button m_buyButton;

        [SerializeField]
        private Text m_buyButtonText;

        [SerializeField]
        private TextMeshProUGUI m_percentText;

        public EasterSeasonalPromoOfferLayout m_easterSeasonalDayOfferLayout;

        private PromoOffer m_promoOffer;
        private PromotionalPackOneShotItem m_promoItem;
        private GameItemsConfig m_gameItemConfig;
        private PopUpConfig m_popupConfig;

        public override void PopulateContent(PopUpConfig a_config)
        {
            // The purchase callback closes the popup by passing this same config to PopUpManager.
            m_popupConfig = a_config;
            PromotionPopupConfig _config = a_config as PromotionPopupConfig;
            if (_config == null)
            {
                Debug.LogError("Invalid PopupConfig - Not a PromotionPopupConfig");
                // Returning here leaves m_gameItemConfig null, which OnClosed checks before
                // unsubscribing.
                return;
            }

            m_gameItemConfig = GameManager.Instance.GameItemConfig;
            // Each call adds this handler and a click listener below, and OnClosed removes both.
            // Populating again without closing would make each fire twice.
            m_gameItemConfig.OnIAPProductDataReceived += RefreshProductPriceStrings;

            m_promoOffer = _config.m_promoOffer;
            m_promoItem = m_gameItemConfig.GetItem<PromotionalPackOneShotItem>(m_promoOffer.item.m_itemID);
            m_buyButton.onClick.AddListener(OnBuyButtonPressed);

            PopulateUI(m_promoOffer);
        }

        /// <summary>
        /// Populates the UI with the promo offer data, including the seasonal layout, the pack image, the percent sale and the price
        /// </summary>
        /// <param name="a_promoOffer">The promo offer to display</param>
        private void PopulateUI(PromoOffer a_promoOffer)
        {

            // The layout is hidden first so only an Easter offer with an assigned layout shows it,
            // and other offers leave it off.
            m_easterSeasonalDayOfferLayout.gameObject.SetActive(false);

            SeasonalPromoOffer _seasonalOffer = a_promoOffer as SeasonalPromoOffer;
            if (_seasonalOffer != null) {
                if (_seasonalOffer is EasterSeasonalPromoOffer && m_easterSeasonalDayOfferLayout != null) {
                    m_easterSeasonalDayOfferLayout.gameObject.SetActive(true);
                    m_easterSeasonalDayOfferLayout.Init(_seasonalOffer);
                }
            }

            m_promoPackImage.sprite = a_promoOffer.data.m_promoSprite;
            m_percentText.text = a_promoOffer.data.AmountWithPercentSymbol;
            m_buyButtonText.text = m_gameItemConfig.GetIAPProductPriceString(m_promoItem);
        }

        private void RefreshProductPriceStrings()
        {
            // Skips the update when no pack item was resolved for the offer.
            if (m_promoItem != null && m_gameItemConfig != null)
            {
                m_buyButtonText.text = m_gameItemConfig.GetIAPProductPriceString(m_promoItem);
            }
        }

        public override void OnClosed()
        {
            base.OnClosed();
            m_buyButton.onClick.RemoveListener(OnBuyButtonPressed);
            if (m_gameItemConfig != null)
            {
                m_gameItemConfig.OnIAPProductDataReceived -= RefreshProductPriceStrings;
            }
        }

        /// <summary>
        /// Handles the purchase flow of the promo pack.
        /// On a successful purchase, refreshes the currency UI and closes the popup
        /// </summary>
        private void OnBuyButtonPressed()
        {
            m_gameItemConfig.PurchaseItem(m_promoItem, (bool a_status) => {
                // A false status returns here, leaving the popup open and the currency UI
                // untouched.
                if (!a_status) {
                    return;
                }
                UIAudioManager.s_Instance.PlayGenericSuccessfulPurchaseSound();
                GameManager.Instance.UIManager.UIMessageManager.Send(UIMessages.REFRESH_CURRENCY_UI);;
                PopUpManager.Instance.ClosePopUp(m_popupConfig);
            });

        }
    }
}
