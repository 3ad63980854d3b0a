using UnityEngine;

/// <summary>
/// Plays the UI sounds; with no audio output here, each sound is logged.
/// </summary>
public class UIAudioManager : MonoBehaviour
{
    public static UIAudioManager s_Instance;

    private void Awake()
    {
        s_Instance = this;
    }

    public void PlayGenericPositiveButtonSound()
    {
        PlaySound("GenericPositiveButton");
    }

    public void PlayGenericSuccessfulPurchaseSound()
    {
        PlaySound("GenericSuccessfulPurchase");
    }

    private void PlaySound(string a_soundName)
    {
        Debug.Log("UIAudioManager: playing " + a_soundName);
    }
}
