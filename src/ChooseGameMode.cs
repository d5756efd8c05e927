/*
 * Touch handler that stores its game mode and flags the country screen to lead on to the
 * playground. It then opens that screen and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseGameMode : InputBase
{
    public GameMode mode;
    public AudioClip sound;

    public override bool OnTouchDown(Vector2 point)
    {
        GameModes.Instance.SetGameMode(mode);
        ChooseCountryController.Instance.SetPlayground(true);
        GameManager.Instance.LayoutTransition(GameManager.Scenes.ChooseCountry);
        AudioController.PlaySound(sound);

        return true;
    }
}
