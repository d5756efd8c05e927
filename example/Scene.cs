// The example scene: every object that the scripts reach, with the values the editor would hold.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2D screens lie at z -90 in the view of the orthographic GUICamera (x -8.9..8.9, y -5..5 world
/// units for 1280 x 720 pixels); the pitch is in metres, the goal line at z 47.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Touchable puts every tappable object on this layer. InputManager's mask below is 1 &lt;&lt;
    /// 8 = 256, so only this layer is hit, and Program.Touchables filters on the same value.
    /// </summary>
    public const int TouchLayer = 8;
    /// <summary>
    /// Ui and SpriteObject place their objects at z -90. GUICamera sits at z -100, so those objects
    /// lie 10 units in front of it.
    /// </summary>
    const float UiZ = -90;

    /// <summary>
    /// Managers come first and the layouts after them, because later steps read earlier objects.
    /// The choose-country tiles reuse countries.countries_sprites, the RemoveAds button is stored
    /// on the ManagerGoogle made above, and BuildPlayground fills the stages of the tutorial made
    /// here.
    /// </summary>
    public static void Build()
    {
        // Managers
        GameManager manager = Add<GameManager>("GameManager");
        manager.fadeScreen = Ui("FadeScreen", null, 0, 0);
        manager.fadeScreen.AddComponent<Image>().color = Color.black;
        // The mask admits only TouchLayer, so a collider on any other layer is never found under a
        // touch.
        Add<InputManager>("InputManager").touchInputMask = 1 << TouchLayer;
        Countries countries = Add<Countries>("Countries");
        countries.countries_sprites = new Sprite[32];
        countries.countries_flags_sprites = new Sprite[32];
        // Index i holds Country i + 1, which skips None: index 0 is Algeria and index 31 is USA,
        // all 32 countries after None. The two arrays get separate Sprite objects with the same
        // name.
        for (int i = 0; i < 32; i++)
        {
            countries.countries_sprites[i] = new Sprite(((Country)(i + 1)).ToString());
            countries.countries_flags_sprites[i] = new Sprite(((Country)(i + 1)).ToString());
        }
        // The ball modes set balls and TimeAttack sets time = 60 in its place; each entry pairs a
        // GameMode with the PlayerMode it plays.
        Add<GameModes>("GameModes").mode_params = new[] {
            new ModeParams { mode = GameMode.Standart, pmode = PlayerMode.ShootOnGoal, balls = 10 },
            new ModeParams { mode = GameMode.Corner, pmode = PlayerMode.Corner, balls = 10 },
            new ModeParams { mode = GameMode.TimeAttack, pmode = PlayerMode.ShootOnGoal, time = 60 },
            new ModeParams { mode = GameMode.Goalkeeper, pmode = PlayerMode.Goalkeeper, balls = 5 } };
        Add<ScoreManager>("ScoreManager");
        ManagerGoogle google = Add<ManagerGoogle>("ManagerGoogle");
        Add<AdmobManager>("AdmobManager");
        RateMeDialog rate = Add<RateMeDialog>("RateMeDialog");
        rate.package_name = "com.example.football";
        rate.dialog = Ui("RateDialog", null, 0, 0);
        Label("RateQuestion", rate.dialog.transform, 0, 4.3f, "Rate the game?");
        Button("RateNow", rate.dialog.transform, -1, 3.3f, GameButton.Action.RateNow);
        Button("RateLater", rate.dialog.transform, 1, 3.3f, GameButton.Action.RateLater);
        // The dialog is filled while active and only then deactivated, so its question and both
        // buttons start hidden with it.
        rate.dialog.SetActive(false);
        Add<GoogleAnalytics>("GoogleAnalytics");
        TutorialController tutorial = Add<TutorialController>("TutorialController");
        GameDebug debug = Add<GameDebug>("GameDebug");
        // Both counters are children of GameDebug and sit in the lower left, 0.4 apart.
        debug.time_counter = Label("TimeCounter", debug.transform, -7, -4.4f, "");
        debug.frame_counter = Label("FrameCounter", debug.transform, -7, -4.8f, "");
        Camera gui = Add<Camera>("GUICamera", null, new Vector3(0, 0, -100));
        gui.orthographic = true;
        // An orthographic size of 5 gives a view 10 units tall. At 16:9 the half width is 5 × 1280
        // / 720 ≈ 8.89, which sets the 2D coordinates used by every Ui call.
        gui.orthographicSize = 5;

        // Splash
        Label("SplashTitle", Layout<SplashController>("Splash").transform, 0, 1, "Football");

        // Menu: even buttons slide out to the left, odd ones to the right, off the screen
        MenuController menu = Layout<MenuController>("Menu");
        Transform m = menu.transform;
        menu.buttons = new[] {
            Button("Play", m, -2.5f, 1.5f, GameButton.Action.Play).gameObject,
            Button("Settings", m, 2.5f, 1.5f, GameButton.Action.Settings).gameObject,
            Button("Credits", m, -2.5f, 0, GameButton.Action.Credits).gameObject,
            Button("Countries", m, 2.5f, 0, GameButton.Action.Countries).gameObject,
            Button("Tutorial", m, -2.5f, -1.5f, GameButton.Action.Tutorial).gameObject,
            Button("Exit", m, 2.5f, -1.5f, GameButton.Action.Exit).gameObject };
        // The delays run parallel to buttons: the two buttons of each row share one value, so rows
        // move in steps 0, 1 and 2 from top to bottom.
        menu.buttons_delay = new[] { 0, 0, 1, 1, 2, 2 };
        // These labels are children of buttons[2] (Credits) and buttons[3] (Countries), placed on
        // their buttons' own spots. The Countries button therefore reads Leaderboard.
        menu.button_credits_label = Label("CreditsLabel", menu.buttons[2].transform, -2.5f, 0, "Credits").gameObject;
        menu.button_scores_label = Label("ScoresLabel", menu.buttons[3].transform, 2.5f, 0, "Leaderboard").gameObject;
        menu.game_modes_group = Ui("GameModesGroup", m, 0, 0);
        menu.game_modes_buttons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            string mode = ((GameMode)i).ToString();
            // This gives rows at y 1.8, 0.6, -0.6 and -1.8 for modes 0 to 3. Each row's best-score
            // label sits 1.2 to the right.
            float y = 1.8f - 1.2f * i;
            GameObject button = menu.game_modes_buttons[i] = Ui(mode + "Button", menu.game_modes_group.transform, 0, y);
            Label(mode + "Best", button.transform, 1.2f, y, "0");
            // The touchable is a child named after the mode, not the row object itself; it carries
            // ChooseGameMode with the mode's number.
            ChooseGameMode choose = Touchable<ChooseGameMode>(Ui(mode, button.transform, 0, y));
            choose.mode = (GameMode)i;
            choose.sound = Clip("click");
        }
        // The settings panel holds the four option buttons at x -3, -1, 1 and 3 on y -3.2, with
        // the sign-in group one row below at y -4.3.
        GameObject settings = Ui("SettingsPanel", m, 0, -3.2f);
        menu.settings_canvas = settings.AddComponent<CanvasGroup>();
        menu.settings_window = (RectTransform)Ui("SettingsWindow", settings.transform, 0, -3.2f).transform;
        Button("Sound", settings.transform, -3, -3.2f, GameButton.Action.Sound);
        Button("Music", settings.transform, -1, -3.2f, GameButton.Action.Music);
        Button("Rate", settings.transform, 1, -3.2f, GameButton.Action.Rate);
        // The same RemoveAds button is reachable from the settings panel and from
        // ManagerGoogle.purchase_btn.
        google.purchase_btn = Button("RemoveAds", settings.transform, 3, -3.2f, GameButton.Action.RemoveAds).gameObject;
        menu.google_sign_group = Ui("SignGroup", settings.transform, 0, -4.3f);
        menu.sign_in_button = Ui("SignIn", menu.google_sign_group.transform, -1.5f, -4.3f);
        menu.sign_out_button = Ui("SignOut", menu.google_sign_group.transform, 1.5f, -4.3f);
        menu.source = menu.gameObject.AddComponent<AudioSource>();
        // Music clips get length 4, while every other clip keeps Clip's default of 2.
        menu.music = Clip("menu_music", 4);

        // Country picker: an 8 x 4 grid of tiles that carry Countries' own sprites
        ChooseCountryController choose_country = Layout<ChooseCountryController>("ChooseCountry");
        Transform c = choose_country.transform;
        choose_country.source = choose_country.gameObject.AddComponent<AudioSource>();
        choose_country.music = Clip("choose_music", 4);
        choose_country.choose_your_country = new Sprite("choose_your_country");
        choose_country.choose_opponent_country = new Sprite("choose_opponent_country");
        choose_country.title = SpriteObject("Title", c, 0, 4, null);
        choose_country.countries = new SpriteRenderer[32];
        for (int i = 0; i < 32; i++)
        {
            // Tiles run 8 to a row: x = -6.3 + 1.8 × (i % 8) spans -6.3..6.3, and y = 2.5 - i / 8
            // uses integer division for rows 2.5, 1.5, 0.5 and -0.5. For example, i = 9 lands at
            // (-4.5, 1.5). Each tile is named after its country and shares its Sprite object with
            // Countries.
            SpriteRenderer tile = SpriteObject(countries.countries_sprites[i].name, c, -6.3f + 1.8f * (i % 8), 2.5f - (i / 8), countries.countries_sprites[i]);
            Touchable<ChooseCountry>(tile.gameObject);
            choose_country.countries[i] = tile;
        }
        // Both choosers start at the origin, each with an Animator.
        choose_country.your_team_chooser = SpriteObject("YourChooser", c, 0, 0, new Sprite("your_chooser")).gameObject;
        choose_country.your_team_chooser.AddComponent<Animator>();
        choose_country.opponent_team_chooser = SpriteObject("OpponentChooser", c, 0, 0, new Sprite("opponent_chooser")).gameObject;
        choose_country.opponent_team_chooser.AddComponent<Animator>();
        Button("Back", c, -6, -3.5f, GameButton.Action.Back);
        Button("Next", c, 6, -3.5f, GameButton.Action.Next);

        // Country leaderboard; its entry is a prefab asset, kept under an inactive holder
        ScoreCountryController score_country = Layout<ScoreCountryController>("ScoreCountry");
        score_country.country_score_parent = (RectTransform)Ui("ScoreList", score_country.transform, 0, 0).transform;
        GameObject prefabs = new GameObject("Prefabs");
        // The holder is deactivated before the entry is made under it, so the entry template stays
        // inactive in the hierarchy while the layout's list is filled from it.
        prefabs.SetActive(false);
        score_country.country_score_prefab = Ui("CountryEntry", prefabs.transform, 0, 0);
        Img("EntryFlag", score_country.country_score_prefab.transform, -0.8f, 0);
        Label("EntryScore", score_country.country_score_prefab.transform, 0.8f, 0, "0");
        Button("Back", score_country.transform, -7.5f, 4.3f, GameButton.Action.Back);
        score_country.source = score_country.gameObject.AddComponent<AudioSource>();
        score_country.music = Clip("scores_music", 4);

        // Credits
        CreditsController credits = Layout<CreditsController>("Credits");
        Label("CreditsText", credits.transform, 0, 1, "Credits");
        Button("Back", credits.transform, -7.5f, 4.3f, GameButton.Action.Back);

        // The tutorial is passed in because its stage labels are built under the playground's
        // tutorial interface.
        BuildPlayground(tutorial);
    }

    static void BuildPlayground(TutorialController tutorial)
    {
        PlaygroundController pg = Layout<PlaygroundController>("Playground");
        Transform f = new GameObject("Pitch").transform;
        // The playground layout sits at the origin, and Obj and Box set world positions, so every
        // pitch coordinate below is a world coordinate.
        f.SetParent(pg.transform, false);

        // The ball on the tutorial's spot
        GameObject ball = Obj("Ball", f, new Vector3(0, 0.11f, 36));
        ball.tag = "Ball";
        ball.AddComponent<Rigidbody>().mass = 0.45f;
        ball.AddComponent<SphereCollider>().radius = 0.11f;
        BallControll ball_controll = ball.AddComponent<BallControll>();
        ball_controll.trail = ball.AddComponent<TrailRenderer>();
        // Clips gives two variants for each sound, such as kick1 and kick2. The stadium sound is a
        // single clip.
        ball_controll.ball_kick_sound = Clips("kick");
        ball_controll.poast_collide_sound = Clips("post");
        ball_controll.net_collide_sound = Clips("net");
        ball_controll.stadium_collide_sound = Clip("stadium");
        ball_controll.grass_collide_sound = Clips("grass");
        ball_controll.goalkeeper_collide_sound = Clips("keeper_hit");
        ball.AddComponent<SwipeBall>();

        // The goal: the trigger over the mouth comes first, so that a shot is inside the gate
        // before a gate part behind the line scores it in the same physics step. It starts 0.12
        // behind the line, clear of a ball that the gloves hold on the line (z 47, radius 0.11).
        Box("goal", f, new Vector3(0, 1.22f, 47.56f), new Vector3(7.32f, 2.44f, 0.88f), "Untagged", true);
        // The posts span z 47.0 to 47.12 and x ±3.66 to ±3.74, so the open mouth between them is
        // 7.32 wide, the same width as the goal trigger. The crossbar covers y 2.44 to 2.48, the
        // top of the posts.
        Box("LeftPost", f, new Vector3(-3.7f, 1.24f, 47.06f), new Vector3(0.08f, 2.48f, 0.12f), "GatePosts", false);
        Box("RightPost", f, new Vector3(3.7f, 1.24f, 47.06f), new Vector3(0.08f, 2.48f, 0.12f), "GatePosts", false);
        Box("Crossbar", f, new Vector3(0, 2.46f, 47.06f), new Vector3(7.48f, 0.04f, 0.12f), "GatePosts", false);
        // The back net spans z 49.0 to 49.1. The side and top nets span z 47.12 to 49.0, so the
        // net closes the box behind the posts.
        Box("NetBack", f, new Vector3(0, 1.25f, 49.05f), new Vector3(7.7f, 2.5f, 0.1f), "Net", false);
        Box("NetLeft", f, new Vector3(-3.8f, 1.25f, 48.06f), new Vector3(0.1f, 2.5f, 1.88f), "Net", false);
        Box("NetRight", f, new Vector3(3.8f, 1.25f, 48.06f), new Vector3(0.1f, 2.5f, 1.88f), "Net", false);
        Box("NetTop", f, new Vector3(0, 2.53f, 48.06f), new Vector3(7.7f, 0.1f, 1.88f), "Net", false);
        pg.gate_parts = Obj("GateParts", f, new Vector3(0, 1.22f, 47.4f));
        string[] parts = { "BottomLeft", "BottomCentre", "BottomRight", "TopLeft", "TopCentre", "TopRight" };
        int[] part_scores = { 20, 10, 20, 30, 20, 30 };
        for (int i = 0; i < 6; i++)
        {
            // This builds a 3 × 2 grid of 2.44 × 1.22 cells at x -2.44, 0, 2.44 and y 0.61, 1.83.
            // Together they cover x -3.66..3.66 and y 0..2.44, exactly the mouth. Their depth of
            // 47.2 to 47.6 lies inside the goal trigger, which spans 47.12 to 48.0.
            GateParts part = Box("Part" + parts[i], pg.gate_parts.transform, new Vector3(-2.44f + 2.44f * (i % 3), 0.61f + 1.22f * (i / 3), 47.4f), new Vector3(2.44f, 1.22f, 0.4f), "Untagged", true).AddComponent<GateParts>();
            // The top corners score 30. The bottom corners and the top centre score 20, and the
            // bottom centre scores 10.
            part.scores = part_scores[i];
            part.sound = Clip("part");
            // The lit sprite is a child placed at its part's centre; Obj sets the world position,
            // so the part's scale does not move it.
            Obj("Lit" + parts[i], part.transform, part.transform.position).AddComponent<SpriteRenderer>().sprite = new Sprite("lit");
        }
        // Target circles of time attack, the inner one first so that it wins over the outer one
        pg.gate_circle = Obj("GateCircle", f, new Vector3(0, 1.2f, 47.4f));
        CircleController circle_controller = pg.gate_circle.AddComponent<CircleController>();
        circle_controller.circles = Obj("Circles", pg.gate_circle.transform, new Vector3(0, 1.2f, 47.4f));
        for (int i = 0; i < 2; i++)
        {
            // Circle5s is 0.6 across and Circle3s is 1.2. Both are centred at (0, 1.2) in the
            // gate-parts plane z 47.4. The small one gives 5 s and 20 points, the large one 3 s
            // and 10 points.
            GateParts circle = Box(i == 0 ? "Circle5s" : "Circle3s", circle_controller.circles.transform, new Vector3(0, 1.2f, 47.4f), new Vector3(0.6f + 0.6f * i, 0.6f + 0.6f * i, 0.4f), "Untagged", true).AddComponent<GateParts>();
            circle.is_circle = true;
            circle.bonus_time = i == 0 ? 5 : 3;
            circle.scores = i == 0 ? 20 : 10;
            circle.sound = Clip("circle");
            circle.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("circle");
        }

        // Grass, stadium and fans
        Box("Grass", f, new Vector3(0, -0.5f, 30), new Vector3(140, 1, 160), "Grass", false);
        Box("StadiumBehindGoal", f, new Vector3(0, 10, 100), new Vector3(140, 20, 2), "Stadium", false);
        Box("StadiumBehindKicker", f, new Vector3(0, 10, -40), new Vector3(140, 20, 2), "Stadium", false);
        Box("StadiumLeft", f, new Vector3(-60, 10, 30), new Vector3(2, 20, 140), "Stadium", false);
        Box("StadiumRight", f, new Vector3(60, 10, 30), new Vector3(2, 20, 140), "Stadium", false);
        Vector3[] fans = { new Vector3(-62, 8, 20), new Vector3(62, 8, 20), new Vector3(-20, 8, 102), new Vector3(20, 8, 102) };
        // The fans sit 2 m beyond the side walls and the wall behind the goal.
        for (int i = 0; i < fans.Length; i++) Obj("Fans" + (i + 1), f, fans[i]).AddComponent<Fans>();

        // The keeper of the kick modes
        GameObject keeper = pg.goalkeeper_human = Obj("Keeper", f, new Vector3(0, 0, 46.5f));
        keeper.AddComponent<Animation>();
        GoalkeeperAI ai = keeper.AddComponent<GoalkeeperAI>();
        ai.goalkeeper = keeper;
        ai.idle = new AnimationClip { name = "idle", length = 2 };
        ai.save_bottom_near = new AnimationClip { name = "save_bottom_near", length = 1 };
        ai.save_bottom_far = new AnimationClip { name = "save_bottom_far", length = 1 };
        ai.save_top_near = new AnimationClip { name = "save_top_near", length = 1 };
        ai.save_top_far = new AnimationClip { name = "save_top_far", length = 1 };
        ai.hips = Obj("KeeperHips", keeper.transform, new Vector3(0, 1, 46.5f)).transform;
        ai._collider = Box("KeeperCollider", keeper.transform, new Vector3(0, 0.95f, 46.5f), new Vector3(0.9f, 1.9f, 0.4f), "Goalkeeper", false);
        // The keeper's body collider covers y 0 to 1.9 and x ±0.45, and it starts inactive.
        ai._collider.SetActive(false);

        // The gloves of goalkeeper mode
        GameObject gloves = pg.goalkeeper_gloves = Obj("Gloves", f, new Vector3(0, 0.8f, 47));
        SphereCollider catcher = gloves.AddComponent<SphereCollider>();
        // The trigger sphere of radius 0.2 is centred on the line at height 0.8.
        catcher.radius = 0.2f;
        catcher.isTrigger = true;
        Gloves gloves_script = gloves.AddComponent<Gloves>();
        // The keeper camera is turned 180 degrees, so world +x shows on the left of its view. That
        // is why LeftGlove sits at x +0.15.
        gloves_script.left_glove = Obj("LeftGlove", gloves.transform, new Vector3(0.15f, 0.8f, 47));
        gloves_script.right_glove = Obj("RightGlove", gloves.transform, new Vector3(-0.15f, 0.8f, 47));
        gloves_script.sounds = Clips("glove");

        // Cameras: the kick camera follows the ball; the keeper's looks at the field from behind
        // the line, its near plane on the line (z 47), seeing x -1.42..1.42 and y 0.3..1.9 there.
        Camera kick = pg.kick_camera = Add<Camera>("KickCamera", f, new Vector3(0, 0.75f, 31));
        kick.tag = "MainCamera";
        kick.fieldOfView = 60;
        Camera keeper_camera = pg.goalkeeper_camera = Add<Camera>("GoalkeeperCamera", f, new Vector3(0, 1.1f, 48));
        keeper_camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        keeper_camera.nearClipPlane = 1;
        // A vertical field of view of 77.3 gives tan(38.65°) ≈ 0.8. At the near plane, 1 m away,
        // that is ±0.8 around y 1.1 and ±0.8 × 16 / 9 ≈ ±1.42 across.
        keeper_camera.fieldOfView = 77.3f;
        keeper_camera.gameObject.AddComponent<Animator>();
        GameObject controls = Obj("Controls", f, Vector3.zero);
        // One Controls object at the origin carries the camera follower (given the kick camera),
        // the gloves controller and PlayerAI.
        controls.AddComponent<CameraController>()._camera = kick.gameObject;
        GlovesControll gloves_controll = controls.AddComponent<GlovesControll>();
        gloves_controll.gloves = gloves;
        gloves_controll.goalkeeper_camera = keeper_camera;
        controls.AddComponent<PlayerAI>();
        // The star emitters stand 0.8 beyond each post, just behind the line.
        pg.stars_left = Add<ParticleSystem>("StarsLeft", f, new Vector3(-4.5f, 0, 47.5f));
        pg.stars_right = Add<ParticleSystem>("StarsRight", f, new Vector3(4.5f, 0, 47.5f));

        pg.source = pg.gameObject.AddComponent<AudioSource>();
        pg.start_whistle = Clip("start_whistle");
        pg.finish_whistle = Clip("finish_whistle");
        pg.reset_whistle = Clip("reset_whistle");
        pg.broken_screen_sound = Clips("broken_screen");
        pg.goal_crowd_sound = Clips("goal_crowd");
        pg.fail_crowd_sound = Clips("fail_crowd");
        pg.crowd_loud_sound = new[] { Clip("crowd1", 4), Clip("crowd2", 4) };

        // Gameplay interface
        Transform g = (pg.gameplay_interface = Ui("GameplayInterface", pg.transform, 0, 0)).transform;
        pg.gameplay_interface.AddComponent<CanvasGroup>();
        Button("Pause", g, 8, 4.3f, GameButton.Action.Pause);
        // The score starts as six zeros.
        pg.score_text = Label("Score", g, 0, 4.4f, "000000");
        pg.score_adder_text = Label("ScoreAdder", g, 0, 3.8f, "");
        pg.score_adder_text.gameObject.AddComponent<Animator>();
        pg.combo_text = Label("Combo", g, 0, 3.2f, "Combo x1");
        pg.distance_text = Label("Distance", g, -3.5f, 4.4f, "0 m");
        // BallsGUI and TimeGUI occupy the same spot at (-7, 4.4).
        pg.balls_gui = Ui("BallsGUI", g, -7, 4.4f);
        Label("Balls", pg.balls_gui.transform, -7, 4.4f, "0");
        pg.time_gui = Ui("TimeGUI", g, -7, 4.4f);
        Label("Time", pg.time_gui.transform, -7, 4.4f, "0");
        pg.time_bar = Img("TimeBar", pg.time_gui.transform, -7, 3.9f);
        pg.time_add_text = Label("TimeAdd", g, -5.5f, 4.4f, "");
        pg.time_add_text.gameObject.AddComponent<Animator>();
        pg.penalty_gui = Ui("PenaltyGUI", g, -6.5f, 4.4f);
        pg.penalty_cross = new GameObject[5];
        // Crosses sit 0.6 apart, from x -7.7 to -5.3.
        for (int i = 0; i < 5; i++) pg.penalty_cross[i] = Img("Cross" + (i + 1), pg.penalty_gui.transform, -7.7f + 0.6f * i, 4.4f).gameObject;
        pg.country_flag = Img("CountryFlag", g, 5, 4.4f);
        pg.country_score_text = Label("CountryScore", g, 5, 3.8f, "0");
        pg.goal_message = Img("GoalMessage", g, 0, 1);
        pg.miss_message = Img("MissMessage", g, 0, 1);
        pg.broken_screen = Img("BrokenScreen", g, 0, 0).gameObject;
        pg.broken_screen.AddComponent<Animator>();

        // Pause and result panel; its buttons sit on a canvas scaled 0.01, since SetupButtons
        // places them 100 and 200 canvas units apart.
        Transform r = (pg.pause_interface = Ui("PauseInterface", pg.transform, 0, 0)).transform;
        pg.pause_interface.AddComponent<CanvasGroup>();
        // The pause and game-over labels share one spot.
        pg.pause_label = Label("PauseLabel", r, 0, 4, "Pause").gameObject;
        pg.game_over_label = Label("GameOverLabel", r, 0, 4, "Game over").gameObject;
        pg.result_score_text = Label("ResultScore", r, 0, 3, "0");
        pg.result_high_score_text = Label("HighScore", r, 0, 2.3f, "0");
        pg.high_score_spot = (RectTransform)Label("NewRecord", r, 2.5f, 2.3f, "New record").transform;
        pg.shoots_text = Label("Shoots", r, -4, 1.2f, "0");
        pg.goals_result = Ui("GoalsResult", r, 0, 1.2f);
        pg.goals_text = Label("Goals", pg.goals_result.transform, 0, 1.2f, "0");
        pg.saves_result = Ui("SavesResult", r, 0, 1.2f);
        pg.saves_text = Label("Saves", pg.saves_result.transform, 0, 1.2f, "0");
        pg.success_text = Label("Success", r, 4, 1.2f, "% 0");
        GameObject canvas = Ui("PauseButtons", r, 0, -2);
        // With this scale, Touchable divides the collider size by 0.01, so each button's collider
        // is 150 × 80 local and still 1.5 × 0.8 in world units.
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        pg.menu_btn = (RectTransform)Button("Menu", canvas.transform, -2, -2, GameButton.Action.Menu).transform;
        pg.restart_btn = (RectTransform)Button("Restart", canvas.transform, 0, -2, GameButton.Action.Restart).transform;
        pg.resume_btn = (RectTransform)Button("Resume", canvas.transform, 2, -2, GameButton.Action.Resume).transform;

        // Tutorial hints
        Transform t = (pg.tutorial_interface = Ui("TutorialInterface", pg.transform, 0, 0)).transform;
        // All three stages share one spot at y 3, with the try-again label below it at y 2.3.
        tutorial.stages = new[] {
            Label("Stage1", t, 0, 3, "Swipe up to shoot").gameObject,
            Label("Stage2", t, 0, 3, "Swipe in a curve to bend the ball").gameObject,
            Label("Stage3", t, 0, 3, "Aim at the corners for more points").gameObject };
        tutorial.try_again = Label("TryAgain", t, 0, 2.3f, "Try again").gameObject;
    }

    static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        // When position is omitted, it defaults to the origin.
        return Obj(name, parent, position).AddComponent<T>();
    }

    static GameObject Obj(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        // The parent is set first, with worldPositionStays false, and the position is set after.
        // So position is always a world position, whatever the parent's transform.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    static T Layout<T>(string name) where T : BaseController
    {
        T controller = Add<T>(name);
        // self points each layout controller at its own GameObject, made at the origin with no
        // parent.
        controller.self = controller.gameObject;
        return controller;
    }

    /// A screen element with a RectTransform at x, y on the 2D plane.
    static GameObject Ui(string name, Transform parent, float x, float y)
    {
        // The RectTransform is given at construction, so the object has no plain Transform before
        // it.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        // x and y are world coordinates, not offsets from the parent, which is why children repeat
        // their parent's numbers.
        go.transform.position = new Vector3(x, y, UiZ);
        return go;
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        Text label = Ui(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(string name, Transform parent, float x, float y)
    {
        Image image = Ui(name, parent, x, y).AddComponent<Image>();
        // Each image gets a new sprite named after its object.
        image.sprite = new Sprite(name);
        return image;
    }

    static SpriteRenderer SpriteObject(string name, Transform parent, float x, float y, Sprite sprite)
    {
        SpriteRenderer renderer = Obj(name, parent, new Vector3(x, y, UiZ)).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    /// A touchable: a collider of 1.5 x 0.8 world units on the touch layer, and its script.
    static T Touchable<T>(GameObject go) where T : Component
    {
        go.layer = TouchLayer;
        Vector3 scale = go.transform.lossyScale;
        // Dividing by the current lossy scale keeps the collider at 1.5 × 0.8 world units; this
        // reads the scale at call time.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f / scale.x, 0.8f / scale.y);
        return go.AddComponent<T>();
    }

    static GameButton Button(string name, Transform parent, float x, float y, GameButton.Action action)
    {
        GameButton button = Touchable<GameButton>(Ui(name, parent, x, y));
        button.action = action;
        // Every button gets the same click clip, which GameButton plays after its action.
        button.sound = Clip("click");
        return button;
    }

    /// An axis-aligned box whose scale is its size.
    static GameObject Box(string name, Transform parent, Vector3 center, Vector3 size, string tag, bool trigger)
    {
        GameObject go = Obj(name, parent, center);
        // A BoxCollider's default size is one unit, so the scale alone sets its size in world
        // units under the unscaled parents used here.
        go.transform.localScale = size;
        go.tag = tag;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    static AudioClip Clip(string name, float length = 2)
    {
        // A clip's length defaults to 2, and only music and crowd clips pass 4.
        return new AudioClip { name = name, length = length };
    }

    static AudioClip[] Clips(string name)
    {
        // A call with "kick" gives the clips kick1 and kick2.
        return new[] { Clip(name + "1"), Clip(name + "2") };
    }
}
