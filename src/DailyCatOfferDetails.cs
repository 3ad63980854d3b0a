/*
 * Serializable record of one daily cat offer; weekday -1 means unset.
 */
using System;

[System.Serializable]
public class DailyCatOfferDetails {
    public bool m_disabled;
    public int m_offerDayOfWeek = -1;
    public string m_catID = string.Empty;
    public int m_catType = (int)(CatSkinType.MaxRandomCatTypes);
}
