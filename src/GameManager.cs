using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/*
* Поставщик логики для начальных настроек игры
*/

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is only valid once this object has awoken; if a second GameManager
    /// wakes, it replaces the first.
    /// </summary>
    public static GameManager Instance;
    /** Игра на паузе или нет? */
    public bool gPaused;
    /// Loading Last scene
    public bool gLoading;
    /// Scene transition reference config
    public class SceneReference
    {
        public GameObject reference; /// <see cref="reference"/>
        public Callback Init; /// <see cref="Init"/>
        public Callback Release; /// <see cref="Release"/>
        public Callback Process; /// <see cref="Process"/>
        public Callback FixedProcess; /// <see cref="FixedProcess"/>
        
        /// Constructor
        /// <param name="_reference">Reference <see cref="_reference"/></param>
        /// <param name="_Init">Init method <see cref="_Init"/></param>
        /// <param name="_Release">Release method <see cref="_Release"/></param>
        /// <param name="_Process">Loop method <see cref="_Process"/></param>
        /// <param name="_FixedProcess">Fixed Loop method <see cref="_FixedProcess"/></param>
        public SceneReference(GameObject _reference = null, Callback _Init = null, 
            Callback _Release = null, Callback _Process = null, Callback _FixedProcess = null)
        {
            this.reference = _reference;
            this.Init = _Init;
            this.Release = _Release;
            this.Process = _Process;
            this.FixedProcess = _FixedProcess;
        }
    }
    /// Scene Enumeration
    public enum Scenes
    {
        None,        /// <see cref="None"/>
        Menu,        /// <see cref="Menu"/>
        Playground,  /// <see cref="Playground"/>
        Splash,      /// <see cref="Splash"/>
        ChooseCountry,/// ChooseCountry
        ScoreCountry,/// ScoreCountry
        Credits,     /// <see cref="Credits"/>
    }
    /// List of all scenes
    public Dictionary<Scenes, SceneReference> tLayouts;
    /// Current Scene name 
    public Scenes gSceneName;
    /// Current Layout (Scene reference)
    public SceneReference gLayout;
    /// Screen used for the fade animation between scenes
    public GameObject fadeScreen;
    /// Standard fade time
    public float fadeTime = 0.5f;
    /// Set the singleton instance
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Init();
        // Runs in Start rather than Awake so that the other singletons have already set Instance
        // in their own Awake before Init reads them.
        LayoutTransition(Scenes.Splash);
        GoogleAnalytics.Instance.LogEvent("StartApplication", "StartApplication", string.Empty, 0);
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so every declared value is equally
    /// likely, including a None-style first member.
    /// </summary>
    public static T GetRandomEnum<T>()
    {
        System.Array values = System.Enum.GetValues(typeof(T));
        return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }

    /** Добавление экрана в список */
    private void AddLayout(Scenes scene, BaseController layout)
    {
        // Dictionary.Add throws if a scene is registered twice.
        tLayouts.Add(scene, new SceneReference(layout.self, layout.Init, layout.Release, layout.Process, layout.FixedProcess));
    }
    /// Initialize
    void Init()
    {
        /// Inits
        GTransitions.Init();
        AudioController.Init();
        // SetCapacity(200,10) reserves room for 200 tweeners and 10 sequences up front.
        DG.Tweening.DOTween.Init(true,true, DG.Tweening.LogBehaviour.Verbose).SetCapacity(200,10);

        /// Load layouts
        tLayouts = new Dictionary<Scenes, SceneReference>();
        AddLayout(Scenes.Menu, MenuController.Instance);
        AddLayout(Scenes.Playground, PlaygroundController.Instance);
        AddLayout(Scenes.Splash, SplashController.Instance);
        AddLayout(Scenes.ChooseCountry, ChooseCountryController.Instance);
        AddLayout(Scenes.ScoreCountry, ScoreCountryController.Instance);
        AddLayout(Scenes.Credits, CreditsController.Instance);

        // Must follow every AddLayout call so that all layouts start hidden. The fade screen is
        // left visible so the first open fade runs from opaque to clear.
        PrepareLayouts();

        gSceneName = Scenes.None;
        // An empty reference with null callbacks lets Update and FixedUpdate skip the null check
        // on gLayout itself.
        gLayout = new SceneReference();

        /// Inits
        InputManager.Instance.Init();
        ManagerGoogle.Instance.Init();
        Countries.Instance.Init();
        ScoreManager.Instance.Init();
    }
    /// Disable all game objects 
    void PrepareLayouts()
    {
        foreach (KeyValuePair<Scenes, SceneReference> el in tLayouts)
        {
            SceneReference layout = el.Value;
            layout.reference.SetActive(false);
        }
        fadeScreen.SetActive(true);
    }
    /// Pause or resume game
    public void Pause(bool pause)
    {
    }
    /// Закрыть игру
    public void ExitGame()
    {
        ScoreManager.Instance.SaveScores();
        PlayerPrefs.Save();
        Application.Quit();
    }
    /// Pause Game
    public void OnApplicationPause(bool pause)
    {
        // Sets timeScale to 0 while the app is backgrounded and 1 on resume, overwriting any other
        // scale in use.
        Time.timeScale = pause ? 0 : 1;
    }
    /// Close Game
    public void OnApplicationQuit()
    {
        GoogleAnalytics.Instance.LogEvent("CloseApplication", "CloseApplication", string.Empty, 0);
        ScoreManager.Instance.SaveScores();
        PlayerPrefs.Save();
    }
    /// Return
    public void LayoutBack()
    {
        // On the play screen, Back toggles pause during a running game, leaves a tutorial, or
        // returns to the menu after game over.
        if(gSceneName == Scenes.Playground)
        {
            if(PlaygroundController.Instance.IsTutorial())
            {
                LayoutTransition(Scenes.Menu);
                TutorialController.Instance.FinishTutorial();
            }
            else if(!PlaygroundController.Instance.IsGameOver()) // играем 
            {
                PlaygroundController.Instance.Pause(!PlaygroundController.Instance.IsPaused());
            }
            else
                LayoutTransition(Scenes.Menu);
        }
        else if(gSceneName == Scenes.Menu)
        {
            // On the menu, Back only closes an open sub-panel; it does nothing while the menu
            // animates or when no panel is open.
            if(!MenuController.Instance.IsAnimating())
            {
                if(MenuController.Instance.IsGameModesEnabled())
                {
                    MenuController.Instance.EnableGameModes(false, 0f);
                    MenuController.Instance.EnableButtons(true, 0.75f);
                }
                else if(MenuController.Instance.IsSettingsEnabled())
                {
                    MenuController.Instance.EnableSettings(false, 0f);
                    MenuController.Instance.EnableButtons(true, 0.75f);
                }
            }
        }
        else
            LayoutTransition(Scenes.Menu);
    }

    // Scene transition - Fade animation
    public void SceneTransition(bool open, Callback callback)
    {
        if(open)
        {
            // The screen is deactivated only after the fade from 1 to 0 completes, so it covers
            // the scene until the new layout is visible.
            Callback cb = () => { fadeScreen.SetActive(false); if(callback != null) callback(); };
            GEffects.Fade(fadeScreen, fadeTime, 1, 0, 0, null, cb);
        }
        else
        {
            // It was deactivated at the end of the last open fade, so it must be re-enabled before
            // fading back in.
            fadeScreen.SetActive(true);
        
            GEffects.Fade(fadeScreen, fadeTime, 0, 1, 0, null,  callback);
        }
    }
    /// Transition to all layouts
    public void LayoutTransition(Scenes to)
    {
        // Stays true until the open fade finishes, blocking input, Back and the layout loops in
        // Update and FixedUpdate.
        gLoading = true;
        Scenes from = gSceneName;
        // Start new scene variable
        Callback StartLayout = () => 
        {
            SceneReference sr = tLayouts[to];
            gSceneName = to;
            gLayout = sr;
            // When moving to the same scene, the object stays active and only Release and Init run
            // again.
            if(from != to) sr.reference.SetActive(true);

            if(sr.Init != null) sr.Init();

            GoogleAnalytics.Instance.LogScreen(gSceneName.ToString());

            SceneTransition(true, ()=>{ gLoading = false; });
        };

        // The first transition, from None, has no closing fade; the fade screen is already opaque
        // from PrepareLayouts.
        if(from != Scenes.None)
        {
            SceneReference prev = tLayouts[from];
            // Execute closing animation
            SceneTransition(false, ()=>{
                // This runs under the fully opaque screen. The old layout is released and hidden,
                // then the shared input, transition, tween and audio state is cleared. StartLayout
                // comes last so that anything the new Init sets up is not wiped.
                if(prev.Release != null) prev.Release();
                if(from != to) prev.reference.SetActive(false);
                InputManager.Instance.Release();
                GTransitions.Release();
                DG.Tweening.DOTween.Clear();
                AudioController.Release();
                System.GC.Collect();
                StartLayout();
            });
        }
        else
            StartLayout();
    }

    void Update()
    {
        // Transitions keep updating during loading, unlike input and the layout Process.
        GTransitions.Update();

        if(!gLoading)
        {
            InputManager.Instance.Process();
            
            // Escape is the Android back key in Unity.
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                LayoutBack();
            }

            if(gLayout.Process != null) gLayout.Process();
        }
    }
    void FixedUpdate()
    {
        if(!gLoading && gLayout.FixedProcess != null) gLayout.FixedProcess();
    }
}
