using System;

[Serializable]
public class CatDailyOfferItem : PromotionalPackOneShotItem
{
}
