using I2.Loc;
using UnityEngine;

/// <summary>
/// An offer of a catalogue pack, set in the game config: the pack item, its picture and discount,
/// and the title and subtitle its layout shows.
/// </summary>
[System.Serializable]
public abstract class PromoOffer
{
    public GCGameItemReference item;
    public PromoOfferData data;

    [SerializeField]
    private LocalizedString m_title;
    [SerializeField]
    private LocalizedString m_subTitle;

    public string Title { get { return m_title; } }
    public string SubTitle { get { return m_subTitle; } }
}
