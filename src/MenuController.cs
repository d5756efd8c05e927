/*
 * Drives the main menu screen through tweened show and hide animations. Init records each main
 * button's start position, collapses the game mode buttons and fills in their scores, slides the
 * main buttons in and starts the music. EnableButtons, EnableGameModes and EnableSettings each run
 * staggered tweens that set `animating` while running and update their panel's flag when they
 * finish. The Is* getters expose those flags. Release puts the buttons back at their recorded
 * positions, and Process keeps the sign-in and sign-out buttons matched to the sign-in state while
 * settings are open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuController : BaseController {
    public static MenuController Instance;

    //Game modes buttons
    public GameObject game_modes_group;

    //Buttons
    public GameObject[] buttons;
    public GameObject[] game_modes_buttons;
    public GameObject button_scores_label;
    public GameObject button_credits_label;
    public GameObject google_sign_group;

    //Settings
    public RectTransform settings_window;
    public int[] buttons_delay;
    public CanvasGroup settings_canvas;

    //Music
    public AudioSource source;
    public AudioClip music;
    private Text[] game_modes_scores;
    private GameMode[] game_modes;
    private bool buttons_enabled;
    private bool game_modes_enabled;
    private bool settings_enabled;
    private bool animating;
    private Vector3[] buttons_position;

    //Google Sign in elements
    public GameObject sign_in_button;
    public GameObject sign_out_button;

    void Awake() {
        Instance = this;
    }

    public override void Init() {
        bool piracy_detected = true;

        button_credits_label.SetActive(piracy_detected);
        button_scores_label.SetActive(!piracy_detected);
        google_sign_group.SetActive(!piracy_detected);

        // With the flag set, the settings window gets a fixed size and offset in place of the one
        // set in the scene.
        if (piracy_detected) {
            settings_window.sizeDelta = new Vector2(600, 307);
            settings_window.anchoredPosition = new Vector2(0, 24);
        }
        game_modes_scores = new Text[game_modes_buttons.Length];
        game_modes = new GameMode[game_modes_buttons.Length];
        buttons_enabled = false;
        game_modes_enabled = false;
        settings_enabled = false;
        animating = false;

        //Game modes buttons
        game_modes_group.SetActive(true);

        //Settings
        settings_canvas.gameObject.SetActive(false);

        //Buttons
        buttons_position = new Vector3[buttons.Length];
        // These saved positions are the resting spots that every slide animation starts from or
        // ends at, so EnableButtons needs Init to run first.
        for (int i = 0; i < buttons.Length; i++) {
            buttons_position[i] = buttons[i].transform.position;
        }

        //Game Modes
        for (int i = 0; i < game_modes_buttons.Length; i++) {
            GameObject button = game_modes_buttons[i];
            Vector3 scale = button.transform.localScale;
            scale.x = 0;
            button.transform.localScale = scale;
            // Each game mode button must have a Text child and a ChooseGameMode child, or these
            // lookups fail.
            game_modes_scores[i] = button.GetComponentInChildren<Text>();
            game_modes[i] = button.GetComponentInChildren<ChooseGameMode>().mode;
            game_modes_scores[i].text = ScoreManager.Instance.GetScore(game_modes[i]).ToString();
        }
        EnableButtons(true, 0.5f);

        //Music
        AudioController.PlayMusic(source, music, true);
    }

    public override void Release() {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].transform.position = buttons_position[i];
        }
        buttons_position = null;
    }

    /// <summary>
    /// Even-indexed buttons move 8 units left of rest and odd ones 8 units right. For n=0 with a
    /// rest x of 3, enabling starts the button at -5 and tweens it to 3, while disabling tweens it
    /// from 3 to -5.
    /// </summary>
    public void EnableButtons(bool enable, float delay = 0) {
        animating = true;
        for (int n = 0; n < buttons.Length; n++) {
            // The lambda captures this per-iteration copy, not the shared loop variable, so each
            // callback sees its own index.
            int i = n;
            GameObject button = buttons[n];
            Vector3 pos = buttons_position[n];
            float for_pos = n % 2 == 0 ? -8f : 8f;
            pos.x += enable ? for_pos : 0;
            button.transform.position = pos;
            // The flag changes when the tween of the last-indexed button completes. buttons_delay
            // needs at least as many entries as buttons.
            button.transform.DOMoveX(pos.x + (enable ? -for_pos : for_pos), 1).OnStart(() => { animating = true; }).OnComplete(() => { if (i == buttons.Length - 1) { buttons_enabled = enable; animating = false; } }).SetDelay(delay + (0.2f * buttons_delay[n])).SetEase(enable ? Ease.OutBack : Ease.InBack);
        }
    }

    public void EnableGameModes(bool enable, float delay = 0) {
        animating = true;
        for (int n = 0; n < game_modes_buttons.Length; n++) {
            int i = n;
            GameObject button = game_modes_buttons[n];
            Vector3 scale = button.transform.localScale;
            scale.x = enable ? 0 : 1;
            button.transform.localScale = scale;
            // Scaling only x makes each button expand from or collapse to a vertical line. Each
            // tween starts 0.2 s after the one before it.
            button.transform.DOScaleX(enable ? 1: 0, 0.5f).OnStart(() => { animating = true; }).OnComplete(() => { if (i == game_modes_buttons.Length - 1) { game_modes_enabled = enable; animating = false; } }).SetDelay(delay + (0.2f * n)).SetEase(Ease.OutExpo);
        }
    }

    public void EnableSettings(bool enable, float delay = 0) {
        animating = true;

        sign_in_button.SetActive(!ManagerGoogle.Instance.IsSigned());
        sign_out_button.SetActive(ManagerGoogle.Instance.IsSigned());

        if (enable) {
            // The canvas is turned on before the fade-in so the fade is visible. On fade-out it is
            // turned off only in OnComplete.
            settings_canvas.gameObject.SetActive(true);
        }
        settings_canvas.alpha = enable ? 0 : 1;
        settings_canvas.DOFade(enable ? 1 : 0, 0.75f).OnStart(() => { animating = true; }).OnComplete(() => { if (!enable) { settings_canvas.gameObject.SetActive(false); } settings_enabled = enable; animating = false; }).SetDelay(delay);
    }

    public bool IsButtonsEnabled() {
        return buttons_enabled;
    }

    public bool IsGameModesEnabled() {
        return game_modes_enabled;
    }

    public bool IsSettingsEnabled() {
        return settings_enabled;
    }

    public bool IsAnimating() {
        return animating;
    }

    /// <summary>
    /// While settings are open, the sign-in state is checked every frame so the buttons follow
    /// sign-in changes made elsewhere.
    /// </summary>
    public override void Process() {
        if (settings_enabled) {
            sign_in_button.SetActive(!ManagerGoogle.Instance.IsSigned());
            sign_out_button.SetActive(ManagerGoogle.Instance.IsSigned());
        }
    }
}
