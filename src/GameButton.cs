/*
 * Turns a touch on a screen button into the call that its action names, then plays the button's
 * sound and returns true so the touch counts as handled. Every value of Action has its own case.
 * Play and Settings only act when MenuController is not animating, but the sound plays either way.
 * The other cases call straight into GameManager, PlaygroundController, ChooseCountryController,
 * RateMeDialog, AudioController or BillingStore, each reached through its static Instance or
 * static methods.
 */
using UnityEngine;

/// <summary>
/// A screen button that InputManager finds under the touch; action names what it does.
/// </summary>
public class GameButton : InputBase
{
    /// <summary>
    /// Scene.Button gives each button exactly one of these values, and OnTouchDown switches on it.
    /// </summary>
    public enum Action { Play, Settings, Credits, Countries, Tutorial, Exit, Sound, Music, Next, Pause, Resume, Restart, Menu, Back, Rate, RateNow, RateLater, RemoveAds }

    public Action action;
    public AudioClip sound;

    public override bool OnTouchDown(Vector2 point)
    {
        switch(action)
        {
            // Play and Settings are the reverse of GameManager.LayoutBack: the buttons slide out
            // and the panel opens once they have gone.
            case Action.Play:
                // This guard drops a tap that comes while the menu buttons are still sliding, so a
                // second tap cannot start a second slide over the first.
                if(!MenuController.Instance.IsAnimating())
                {
                    MenuController.Instance.EnableButtons(false);
                    MenuController.Instance.EnableGameModes(true, 0.75f);
                }
                break;
            case Action.Settings:
                if(!MenuController.Instance.IsAnimating())
                {
                    MenuController.Instance.EnableButtons(false);
                    MenuController.Instance.EnableSettings(true, 0.75f);
                }
                break;
            case Action.Credits:
                GameManager.Instance.LayoutTransition(GameManager.Scenes.Credits);
                break;
            case Action.Countries:
                GameManager.Instance.LayoutTransition(GameManager.Scenes.ScoreCountry);
                break;
            case Action.Tutorial:
                // The tutorial flag is set before the transition starts, so the playground already
                // holds it when the transition brings it up.
                PlaygroundController.Instance.SetTutorial(true);
                GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
                break;
            case Action.Exit:
                GameManager.Instance.ExitGame();
                break;
            case Action.Sound:
                // The toggle reads the current state and writes its negation, so two taps bring
                // the setting back to where it was.
                AudioController.EnableSounds(!AudioController.IsSoundsEnabled());
                break;
            case Action.Music:
                AudioController.EnableMusic(!AudioController.IsMusicEnabled());
                break;
            case Action.Next:
                ChooseCountryController.Instance.Next();
                break;
            case Action.Pause:
                PlaygroundController.Instance.Pause(true);
                break;
            case Action.Resume:
                PlaygroundController.Instance.Pause(false);
                break;
            // On the same layout GameManager runs Release and then Init again.
            case Action.Restart:
                GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
                break;
            case Action.Menu:
                // AskRate is called before the transition to the menu begins, each time a player
                // leaves the playground through the Menu button.
                RateMeDialog.Instance.AskRate();
                GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
                break;
            case Action.Back:
                GameManager.Instance.LayoutBack();
                break;
            case Action.Rate:
                RateMeDialog.Instance.GoToRate();
                break;
            case Action.RateNow:
                RateMeDialog.Instance.RateNow();
                break;
            case Action.RateLater:
                RateMeDialog.Instance.RateLater();
                break;
            // The store answers unpaid unless a test makes it answer paid.
            case Action.RemoveAds:
                // Ads are turned off only when Purchase returns true; on false the button does
                // nothing but play its sound.
                if(BillingStore.Purchase("remove_ads"))
                {
                    ManagerGoogle.Instance.DisableAdmob();
                }
                break;
        }
        AudioController.PlaySound(sound);

        return true;
    }
}
