/*
 * Holds only nested enums naming categories for level segments, world objects, item triggers,
 * skins, characters and rewards, reached through the GameConstants name; the class itself has no
 * fields or methods.
 */
using UnityEngine;

public class GameConstants
{
    public enum SEGMENT_DIFFICULTY
    {
        EASY,
        MEDIUM,
        HARD,
        BUTTEFLIES
    }

    public enum SEGMENT_ENVIRONMENT
    {
        /// <summary>
        /// ANY is set to -1 so the real environments start at zero: GARDEN is 0, HOUSES 1 and
        /// COUNTRYSIDE 2.
        /// </summary>
        ANY = -1,
        GARDEN,
        HOUSES,
        COUNTRYSIDE
    }

    public enum ENCOUNTER_TYPE
    {
        HEDGEHOG,
        OSCAR,
        ROYSTEN,
        MICE,
        PHEASANT,
        SHEEP
    }

    public enum PrizeTypes
    {
        DAILY_QUEST
    }

    public enum SEGMENT_TYPE
    {
        DRESSING,
        GAMEPLAY
    }

    public enum GAMEPLAY_SEGMENT_TYPE
    {
        /// <summary>
        /// As in the environment enum, ANY sits at -1, which puts INTRO at 0 and CAT_GARDEN at 10.
        /// </summary>
        ANY = -1,
        INTRO,
        EASY,
        MEDIUM,
        HARD,
        CAT_NIP,
        ENCOUNTER,
        BUTTERFLY,
        TUTORIAL,
        SUPER_EASY,
        TELEPORT,
        CAT_GARDEN
    }

    public enum WORLD_OBJECT_TYPE
    {
        /// <summary>
        /// Unlike the other ANY members, this one is 0, which is also the enum's default value, so
        /// DRESSING is 1 and TRIGGER is 13.
        /// </summary>
        ANY = 0,
        DRESSING,
        OBSTACLE,
        PLATFORM,
        TRAP,
        CRAWL_OBSTACLE,
        COLLECTIBLE,
        ENCOUNTER_TRIGGER,
        DESTRUCTIBLE_ITEM,
        FLOOR,
        CONTAINER,
        ENCOUNTER_OBJECT,
        LOGIC,
        TRIGGER
    }

    public enum GameItemTriggerType
    {
        BUTTERFLY_LOW_VALUE,
        BUTTERFLY_MEDIUM_VALUE,
        BUTTERFLY_HIGH_VALUE,
        CAT_TREAT_LOW_VALUE,
        CAT_TREAT_MEDIUM_VALUE,
        CAT_TREAT_HIGH_VALUE,
        CAT_NIP_LOW_VALUE,
        CAT_NIP_MEDIUM_VALUE,
        CAT_NIP_HIGH_VALUE,
        CRAWL_EXTEND_ZONE_START,
        CRAWL_EXTEND_ZONE_END,
        ENCOUNTER_TRIGGER,
        WEEKLY_CURRENCY,
        DAILY_QUEST_OBJECT,
        PLAYER_PROXIMITY_TRIGGER,
        SOFT_FAIL,
        WORLD_OBJECT_PROXIMITY_TRIGGER,
        BROADCAST_MESSAGE,
        HEAD_START_STATE_TRIGGER,
        BROADCAST_TRIGGER_REFERENCE
    }

    public enum CatSkinCategories
    {
        VIP,
        LEGENDARY,
        RARE,
        COMMON
    }

    public enum GATCHA_TYPE
    {
        free,
        paid_1,
        paid_2,
        paid_3,
        paid_4,
        /// <summary>
        /// Here the catch-all value comes last with implicit numbering, so any is 5, after free at
        /// 0 and paid_4 at 4.
        /// </summary>
        any
    }

    public enum SPINE_CHARACTER_MODEL
    {
        SIMONS_CAT,
        KITTEN,
        CHLOE
    }

    public enum GatchaReward
    {
        CAT_TREATS, SKIN, BUTTERFLY, CATASTROPHE
    }

    public enum CONTAINER_CONTENTS_OPTIONS
    {
        NOTHING,
        CAT_NIP,
        WEEKLY_CURRENCY,
        DAILY_QUEST_OBJECT
    }
}
