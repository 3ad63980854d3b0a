/*
 * Popup config carrying the promo offer a promotion popup displays.
 */
using ScriptableObjects;
using UnityEngine;

namespace IxvoVia.PopupManager
{
    public class PromotionPopupConfig : PopUpConfig
    {
        public PromoOffer m_promoOffer;
    }

}
