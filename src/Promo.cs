/*
 * Serializable data for one promoted app: its label, image and store identifiers.
 */
using UnityEngine;

[System.Serializable]
public class Promo
{
    public string m_displayText;

    public Sprite m_image;

    public int m_iOSAppID;

    public string m_androidBundleID;
}
