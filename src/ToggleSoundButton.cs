/*
 * Flips either music or sound effects on the SoundManager, depending on buttonType, and shows the
 * child named "On" or "Off" to match. The shown state is always read back from the SoundManager,
 * never stored here.
 */
using UnityEngine;
using Core.Sound;

/// <summary>
/// Toggle Music Button
/// </summary>
public class ToggleSoundButton : MonoBehaviour
{
    public enum SoundType { Music, SFX }

    GameObject IsOnContent, IsOffContent;
    public SoundType buttonType;

    void Awake()
    {
        Setup();
    }

    void Setup()
    {
        // Both children are looked up by name once at Awake, and UpdateContent calls SetActive on
        // each of them.
        IsOnContent = Core.Utils.FindObject(gameObject, "On");
        IsOffContent = Core.Utils.FindObject(gameObject, "Off");
        UpdateContent();
    }

    /// <summary>
    /// OnPress fires on both press and release; only the press toggles and plays the click sound.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            ToggleSound();
            SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal);

        }
    }

    void ToggleSound()
    {
        if (buttonType == SoundType.Music)
        {
            SoundManager.Instance.SetMusicAvailability(!SoundManager.Instance.IsMusicAvailable);
        }
        else
        {
            SoundManager.Instance.SetSfxAvailability(!SoundManager.Instance.IsSfxAvailable);
        }

        UpdateContent();
    }

    void UpdateContent()
    {

        // Reading the flag back from SoundManager keeps the display in line with the manager's
        // actual state after each toggle.
        bool isOn = (buttonType == SoundType.Music) ? SoundManager.Instance.IsMusicAvailable : SoundManager.Instance.IsSfxAvailable;
        IsOnContent.SetActive(isOn);
        IsOffContent.SetActive(!isOn);
    }
}
