/*
 * Fills a daily cat deal popup by showing one of three rarity layouts and filling it from the
 * offer and the inherited cat skin item. PopulateUI hides every layout and checks the offer's
 * concrete daily type. It then calls the matching Set method, which activates that layout and
 * writes the cat's name, biography and photo, the title and subtitle, and butterfly and gem
 * rewards. The pack image and price text are set for any offer.
 */
using ScriptableObjects;
using UnityEngine;
using IxvoVia.CatManager;
using TMPro;

namespace IxvoVia.PopupManager {
    public class DailyCatDealPopUpDressing : DealPopupDressing
    {

        public DailyCommonCatOfferLayout m_commonCatLayout;
        public DailyRareCatOfferLayout m_rareCatLayout;
        public DailyLegendaryCatOfferLayout m_legendayCatLayout;

        /// <summary>
        /// Overrides the base hook. m_promoPackImage, m_buyButtonText, m_gameItemConfig,
        /// m_promoItem and m_catSkinItem are not declared here, so they come from
        /// DealPopupDressing.
        /// </summary>
        protected override void PopulateUI(PromoOffer a_promoOffer)
        {
            // Hiding first leaves only the layout chosen below active, and an offer that is not a
            // daily cat offer shows none.
            HideAllLayouts();
            DailyCatPromoOffer _dailyCatPromoOffer = a_promoOffer as DailyCatPromoOffer;

            if (_dailyCatPromoOffer != null) {

                // A layout is filled only when the offer has that subtype and the layout field is
                // assigned.
                if (_dailyCatPromoOffer is DailyCommonCatPromoOffer && m_commonCatLayout != null) {
                    SetCommonLayout(_dailyCatPromoOffer);
                }
                if (_dailyCatPromoOffer is DailyLegendaryCatPromoOffer && m_legendayCatLayout != null) {
                    SetLegendaryLayout(_dailyCatPromoOffer);
                }
                if (_dailyCatPromoOffer is DailyRareCatPromoOffer && m_rareCatLayout != null) {
                    SetRareLayout(_dailyCatPromoOffer);
                }
            }
            // This runs outside the daily cast check, so the pack image and price are set even
            // when the cast gave null.
            m_promoPackImage.sprite = a_promoOffer.data.m_promoSprite;
            m_buyButtonText.text = m_gameItemConfig.GetIAPProductPriceString(m_promoItem);
        }

        private void SetRareLayout(DailyCatPromoOffer dailyCatPromoOffer) {
            m_rareCatLayout.gameObject.SetActive(true);
            m_rareCatLayout.m_catBio.text = m_catSkinItem.Biography;
            m_rareCatLayout.m_catName.text = m_catSkinItem.Name;
            // The item data is looked up by the offer's item ID and the layout turns it into the
            // amount shown. The gem line repeats the same lookup.
            m_rareCatLayout.m_butterfliesReward.text = m_rareCatLayout.GetButterfliesAmount(GameManager.Instance.GameItemConfig.GetItemData(dailyCatPromoOffer.item.m_itemID)).ToString();
            m_rareCatLayout.m_gemsReward.text = m_rareCatLayout.GetGemsAmount(GameManager.Instance.GameItemConfig.GetItemData(dailyCatPromoOffer.item.m_itemID)).ToString();
            m_rareCatLayout.subTitle.text = dailyCatPromoOffer.SubTitle;
            m_rareCatLayout.title.text = dailyCatPromoOffer.Title;
            m_rareCatLayout.m_catPhoto.sprite = m_catSkinItem.PolaroidUISprite;
        }

        private void SetLegendaryLayout(DailyCatPromoOffer dailyCatPromoOffer) {
            m_legendayCatLayout.gameObject.SetActive(true);
            m_legendayCatLayout.m_catBio.text = m_catSkinItem.Biography;
            m_legendayCatLayout.m_catName.text = m_catSkinItem.Name;
            m_legendayCatLayout.m_butterfliesReward.text = m_legendayCatLayout.GetButterfliesAmount(GameManager.Instance.GameItemConfig.GetItemData(dailyCatPromoOffer.item.m_itemID)).ToString();
            m_legendayCatLayout.m_gemsReward.text = m_legendayCatLayout.GetGemsAmount(GameManager.Instance.GameItemConfig.GetItemData(dailyCatPromoOffer.item.m_itemID)).ToString();
            m_legendayCatLayout.subTitle.text = dailyCatPromoOffer.SubTitle;
            m_legendayCatLayout.title.text = dailyCatPromoOffer.Title;
            m_legendayCatLayout.m_catPhoto.sprite = m_catSkinItem.PolaroidUISprite;
        }

        private void SetCommonLayout(DailyCatPromoOffer dailyCatPromoOffer) {
            m_commonCatLayout.gameObject.SetActive(true);
            m_commonCatLayout.m_catBio.text = m_catSkinItem.Biography;
            m_commonCatLayout.m_catName.text = m_catSkinItem.Name;
            m_commonCatLayout.m_butterfliesReward.text = m_commonCatLayout.GetButterfliesAmount(GameManager.Instance.GameItemConfig.GetItemData(dailyCatPromoOffer.item.m_itemID)).ToString();
            m_commonCatLayout.m_gemsReward.text = m_commonCatLayout.GetGemsAmount(GameManager.Instance.GameItemConfig.GetItemData(dailyCatPromoOffer.item.m_itemID)).ToString();
            m_commonCatLayout.subTitle.text = dailyCatPromoOffer.SubTitle;
            m_commonCatLayout.title.text = dailyCatPromoOffer.Title;
            // The rare and legendary layouts use PolaroidUISprite, but the common layout shows the
            // skin's plain UISprite.
            m_commonCatLayout.m_catPhoto.sprite = m_catSkinItem.UISprite;
        }

        protected override void HideAllLayouts() {
            m_commonCatLayout.gameObject.SetActive(false);
            m_rareCatLayout.gameObject.SetActive(false);
            m_legendayCatLayout.gameObject.SetActive(false);
        }
    }
}
