/*
 * Chooses and stores one cat offer per weekday. GetDailyOfferDetails checks the stored offer's
 * weekday through IsNewDay. On a new day, a random available tier either disables the stored offer
 * or yields a fresh one, and the result is saved. GetPromoOffer maps a tier to its configured
 * offer.
 */
using System;
using UnityEngine;

public static class DailyPromoOfferFactory {
    private static UnityEngine.Random m_random;
    private static int                m_randomSeedTicker;

    public static DailyCatOfferDetails GetDailyOfferDetails() {
        // This is the stored object itself, so on a repeat day or when disabling, the stored offer
        // is what gets returned.
        DailyCatOfferDetails newCatOffer = GameManager.Instance.UserDataManager.UserData.m_currentDailyCatOffer;

        RandomCatPicker randomCatpicker = new RandomCatPicker();
        if (IsNewDay()) {
            // HasAllSkins reads a result of MaxRandomCatTypes as no tier being left.
            CatSkinType randomSkinType = randomCatpicker.GetRandomAvailableCatSkinType();
            
            // When no tier is left, the disabled flag and today's day are set on the stored offer,
            // which is then saved.
            if (HasAllSkins(randomSkinType)) {
                Debug.Log("Daily Deal : No Skins avaiable, disabling..");
                GameManager.Instance.UserDataManager.UserData.m_currentDailyCatOffer.m_disabled = true;
                GameManager.Instance.UserDataManager.UserData.m_currentDailyCatOffer.m_offerDayOfWeek = (int)DateTime.Today.DayOfWeek;
            } else {
                newCatOffer = GetNewDailyOffer(randomSkinType, randomCatpicker);                
            } 

            // Saving in both branches records today's weekday, so IsNewDay returns false for the
            // rest of the day.
            UpdateUserData(newCatOffer);
        }

        return newCatOffer;
    } 

    /// <summary>
    /// m_disabled keeps its default of false, so a fresh offer is enabled.
    /// </summary>
    private static DailyCatOfferDetails GetNewDailyOffer(CatSkinType skinType, RandomCatPicker randomCatPicker) {
        return new DailyCatOfferDetails{
            m_catType = (int)skinType,
            m_offerDayOfWeek = (int)DateTime.Today.DayOfWeek,            
            m_catID = randomCatPicker.GetRandomCatOfSkinType(skinType).ID
        };
    }

    /// <summary>
    /// Epic maps to the rare config offer, and any other value, MaxRandomCatTypes included, gives
    /// null.
    /// </summary>
    public static DailyCatPromoOffer GetPromoOffer(CatSkinType skinType) {        
        switch (skinType) {
            case CatSkinType.Common:
                return GameManager.Instance.GameConfig.m_commonCatDailyOffer;
            case CatSkinType.Epic:
                return GameManager.Instance.GameConfig.m_rareCatDailyOffer;
            case CatSkinType.Legendary:
                return GameManager.Instance.GameConfig.m_legendaryCatDailyOffer;
        }

        return null;
    }  

    static void UpdateUserData(DailyCatOfferDetails newCatOffer) {
        GameManager.Instance.UserDataManager.UserData.m_currentDailyCatOffer = newCatOffer;
        GameManager.Instance.UserDataManager.Save(true);

    }

    static bool HasAllSkins(CatSkinType skinType) {
        return skinType == CatSkinType.MaxRandomCatTypes;
    }

    static bool IsNewDay() {

        // -1 is the default in DailyCatOfferDetails, so a never-set offer counts as new.
        if (GameManager.Instance.UserDataManager.UserData.m_currentDailyCatOffer.m_offerDayOfWeek == -1)
            return true;

        // Only weekday numbers are compared: stored 3 with today Wednesday (3) gives false, and
        // with Thursday (4) gives true.
        return (int)DateTime.Today.DayOfWeek
               != GameManager.Instance.UserDataManager.UserData.m_currentDailyCatOffer.m_offerDayOfWeek;
    }
}
