/*
 * Runs one round of a penalty game. Init sets up the mode's balls, time, cameras and interface.
 * Each frame, Process drives either the kicker-side systems (goalkeeper AI, camera, swipe) or the
 * goalkeeper-side ones (gloves, kicker AI), and counts down the round timer in time mode. After a
 * shot it calls ResetBall once the ball timer reaches the mode's reset delay. ResetBall settles
 * the shot: score with the combo multiplier, lost balls, saves and miss messages, and GameOver
 * when balls or time run out. Pause and result screens share one cross-fade, and pause_animating
 * blocks gameplay and new pause requests while it runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class PlaygroundController : BaseController {
	
	/// <summary>
	/// Assigned in Awake so other scripts reach the active controller; a later instance replaces
	/// the earlier one.
	/// </summary>
	public static PlaygroundController Instance;

	/// <summary>
	/// Target point for the distance readout and for early miss detection, which fires once the
	/// ball passes z = 48.5.
	/// </summary>
	readonly Vector3 gate_position = new Vector3 (0, 1, 47);

	// gameplay
	int current_score;
	/// <summary>
	/// Multiplier applied to points in AddScore; starts at 1, is raised by each save in goalkeeper
	/// mode and goes back to 1 through ResetComboCount.
	/// </summary>
	int combo_counter;
	float time;
	/// <summary>
	/// Set from outside through SetGoal; ResetBall treats a shot with this flag set, or with the
	/// ball inside the gate, as not missed and then clears the flag.
	/// </summary>
	bool goal;
	/// <summary>
	/// Remaining attempts; the round ends when this is zero or below, so overshooting still counts.
	/// </summary>
	int balls;
	/// <summary>
	/// Seconds since ActivateBallTimer; Process calls ResetBall once this reaches reset_ball_time.
	/// </summary>
	float ball_timer;
	float reset_ball_time;
	bool ball_timer_active;
	/// <summary>
	/// Seconds left in time mode; AddTime can push it above start_time.
	/// </summary>
	float round_timer;
	bool game_over;
	int start_balls;
	/// <summary>
	/// Denominator for the timer bar and the circle scale, so it must be non-zero in time mode.
	/// </summary>
	float start_time;

	float reset_kick_time = 3;
	float reset_goalkeeper_time = 2;

	/// <summary>
	/// Score roll-up state: every scores_counter_period seconds the shown score moves one fifth of
	/// scores_adder closer, over five steps.
	/// </summary>
	float scores_counter_time;
	float scores_counter_period = 0.1f;
	int scores_counter_step;
	int scores_adder;
	bool scores_counter_active;
	int scores_current_counter;

	int shoots_count;
	int goals_count;
	int saves_count;

	/// <summary>
	/// Keeps InitObjects from repeating its component lookups on later rounds.
	/// </summary>
	bool objects_inited;

	bool pause;
	/// <summary>
	/// True while the pause/result cross-fade runs; gameplay and Pause both wait for it.
	/// </summary>
	bool pause_animating;

	/// <summary>
	/// Set when Process shows an early miss message, so ResetBall does not show a second one for
	/// the same shot.
	/// </summary>
	bool message_showed;

	bool is_tutorial;

	// camera
	public Camera kick_camera;
	public Camera goalkeeper_camera;

	// gameplay objects
	public GameObject goalkeeper_gloves;
	public GameObject goalkeeper_human;

	public Text distance_text;
	public Text score_text;
	public Text score_adder_text;
	public Text time_add_text;
	public Text combo_text;

	public GameObject balls_gui;
	public GameObject time_gui;
	public Image time_bar;

	public GameObject penalty_gui;
	public GameObject[] penalty_cross;
	public GameObject broken_screen;

	public GameObject gate_parts;
	public GameObject gate_circle;

	Text balls_text;
	Text time_text;

	SpriteRenderer[] gate_parts_renderers;
	SpriteRenderer[] gate_circle_renderers;

	// result
	public GameObject gameplay_interface;
	public GameObject pause_interface;
	public GameObject pause_label;
	public GameObject game_over_label;
	public GameObject goals_result;
	public GameObject saves_result;
	public Text result_score_text;
	public Text result_high_score_text;
	public Text shoots_text;
	public Text goals_text;
	public Text saves_text;
	public Text success_text;
	public Text country_score_text;
	public Image country_flag;
	public Image goal_message;
	public Image miss_message;

	public RectTransform menu_btn, resume_btn, restart_btn;
	public RectTransform high_score_spot;

	public ParticleSystem stars_left;
	public ParticleSystem stars_right;

	public GameObject tutorial_interface;

	// audio
	public AudioClip start_whistle;
	public AudioClip finish_whistle;
	public AudioClip reset_whistle;
	public AudioClip[] broken_screen_sound;
	public AudioClip[] goal_crowd_sound;
	public AudioClip[] fail_crowd_sound;
	public AudioClip[] crowd_loud_sound;
	public AudioSource source;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Caches child Text and SpriteRenderer components once; SetupBallGUI, SetupTimerGUI and the
	/// gate renderer methods depend on these caches.
	/// </summary>
	public void InitObjects () {
		if ( !objects_inited ) {
			balls_text = balls_gui.GetComponentInChildren<Text> ();
			time_text = time_gui.GetComponentInChildren<Text> ();
			gate_parts_renderers = gate_parts.GetComponentsInChildren<SpriteRenderer> ();
			gate_circle_renderers = gate_circle.GetComponentsInChildren<SpriteRenderer> ();
			objects_inited = true;
		}
	}

	/// <summary>
	/// Reads the current mode's ball count and time. In goalkeeper mode it swaps the ball and time
	/// counters for penalty crosses, switches to the goalkeeper camera and gloves, and picks the
	/// shorter reset delay.
	/// </summary>
	public void SetupMode () {
		ModeParams mode_params = GameModes.Instance.GetCurrentGameParams ();

		SetBalls (mode_params.balls);
		round_timer = mode_params.time;
		start_balls = balls;
		start_time = round_timer;

		if ( GameModes.Instance.IsGoalkeeperMode () ) {
			penalty_gui.SetActive (true);
			balls_gui.SetActive (false);
			time_gui.SetActive (false);

			// Crosses are hidden and tinted white again so marks from the previous round do not
			// carry over.
			foreach ( GameObject cross in penalty_cross) {
				cross.SetActive (false);
				Image image_cross = cross.GetComponent<Image> ();
				image_cross.color = Color.white;
			}

		} else {
			balls_gui.SetActive ( !GameModes.Instance.IsTimeMode () );
			time_gui.SetActive ( GameModes.Instance.IsTimeMode () );
			penalty_gui.SetActive (false);
		}

		if ( GameModes.Instance.IsTimeMode () ) {
			SetupTimerGUI ();
		} else {
			SetupBallGUI ();
		}

		bool goalkeeper_mode = GameModes.Instance.IsGoalkeeperMode ();
		kick_camera.gameObject.SetActive (!goalkeeper_mode);
		goalkeeper_camera.gameObject.SetActive (goalkeeper_mode);
		goalkeeper_human.SetActive( !goalkeeper_mode );
		goalkeeper_gloves.SetActive ( goalkeeper_mode );

		distance_text.gameObject.SetActive( !goalkeeper_mode );

		goals_result.SetActive( !goalkeeper_mode );
		saves_result.SetActive( goalkeeper_mode );

		reset_ball_time = goalkeeper_mode ? reset_goalkeeper_time : reset_kick_time;

		// Stops any roll-up left over from a previous round.
		scores_counter_time = 0;
		scores_counter_step = 0;
		scores_adder = 0;
		scores_counter_active = false;
	}

	/// <summary>
	/// InitObjects has to run before SetupMode, because SetupMode writes into the cached balls_text
	/// or time_text.
	/// </summary>
	public override void Init () {

		ManagerGoogle.Instance.ShowFullscreenBanner ();

		InitObjects ();

		SetupMode ();
		GlovesControll.Instance.Init ();
		SwipeBall.Instance.Init ();
		BallControll.Instance.Init ();
		CameraController.Instance.SetupCamera ();
		PlayerAI.Instance.Init ();
		GoalkeeperAI.Instance.Init ();

		current_score = 0;
		// Starting at 1 makes the first points count once rather than zero times.
		combo_counter = 1;
		goal = false;
		ball_timer = 0;
		ball_timer_active = false;
		game_over = false;
		pause = false;
		pause_animating = false;
		message_showed = false;

		SetupScores ();
		SetupCombo ();

		gameplay_interface.SetActive(true);
		pause_interface.SetActive(false);
		// A zero-length fade hides the pause/result panel and shows the gameplay interface at
		// once.
		EnableResultInterface (false, null, true);
		pause_label.SetActive (true);
		game_over_label.SetActive (false);
		high_score_spot.gameObject.SetActive (false);
		result_score_text.text = "0";
		// Shows the stored best for this mode before any play.
		result_high_score_text.text = ScoreManager.Instance.GetScore (GameModes.Instance.GetCurrentMode ()).ToString ();

		shoots_count = 0;
		goals_count = 0;
		saves_count = 0;

		shoots_text.text = "0";
		goals_text.text = "0";
		saves_text.text = "0";
		success_text.text = "% 0";

		goal_message.gameObject.SetActive (false);
		miss_message.gameObject.SetActive (false);

		country_flag.sprite = Countries.Instance.GetCurrentFlag ();

		SetupButtons ();

		// In goalkeeper mode the gloves and the AI kicker are readied before the first shot.
		if ( GameModes.Instance.IsGoalkeeperMode () ) {
			Gloves.Instance.Init ();
			Gloves.Instance.InitRotation ();
			PlayerAI.Instance.PrepareKick ();
		}

		SetupDistance ();

		DisableGatePartsRenderers ();
		DisableGateCircleRenderers ();
		CircleController.Instance.ResetCircles ();
		CircleController.Instance.RandomPosition ();

		// Gate parts are the target in ball mode and circles in time mode; goalkeeper mode uses
		// neither.
		if (GameModes.Instance.IsGoalkeeperMode ()) {
			gate_parts.SetActive (false);
			gate_circle.SetActive (false);
		} else {
			gate_parts.SetActive (!GameModes.Instance.IsTimeMode ());
			gate_circle.SetActive (GameModes.Instance.IsTimeMode ());
		}
		PlayCrowdSound ();

		AudioController.PlaySound (start_whistle);

		EnableStars (false);

		// The tutorial overrides the mode setup: it forces the kicker camera and gate parts and
		// shows only the tutorial interface.
		if (IsTutorial ()) {
			tutorial_interface.SetActive (true);
			gameplay_interface.SetActive (false);
			pause_interface.SetActive (false);

			kick_camera.gameObject.SetActive (true);
			goalkeeper_camera.gameObject.SetActive (false);

			goalkeeper_gloves.SetActive (false);
			goalkeeper_human.SetActive (false);

			gate_parts.SetActive (true);
			gate_circle.SetActive (false);

			TutorialController.Instance.Init ();
			TutorialController.Instance.EnableCurrentStage(true);
		} else {
			tutorial_interface.SetActive (false);
			gameplay_interface.SetActive (true);
		}
	}

	public bool IsTutorial () {
		return is_tutorial;
	}

	public void SetTutorial ( bool _tutorial ) {
		is_tutorial = _tutorial;
	}

	public void EnableStars( bool enable ) {
		stars_left.enableEmission = enable;
		stars_right.enableEmission = enable;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so any index into the clip array can be
	/// picked.
	/// </summary>
	public void GoalCrowd () {
		AudioController.PlaySound (goal_crowd_sound [UnityEngine.Random.Range (0, goal_crowd_sound.Length)]);
	}

	public void FailCrowd () {
		AudioController.PlaySound (fail_crowd_sound [UnityEngine.Random.Range (0, fail_crowd_sound.Length)]);
	}

	/// <summary>
	/// Fades the goal or miss image in over 0.3 s, holds it for 0.7 s, fades it out and hides it.
	/// In the tutorial a goal advances the stage at once. A miss shows "try again" right away,
	/// hides it when the fade-out starts, and re-enables the current stage when the fade-out ends.
	/// </summary>
	public void ShowMessage ( bool goal ) {
		
		goal_message.color = new Color (1, 1, 1, 0);

		float time = 0.3f;

		Image message = goal ? goal_message : miss_message;
		message.gameObject.SetActive (true);
		message.DOFade (1, time).SetEase(Ease.OutBack).OnComplete( ()=>{
			message.DOFade (0, time).SetEase(Ease.InBack).SetDelay(0.7f).OnComplete( ()=>{
				message.gameObject.SetActive(false);
				if ( IsTutorial ( ) && !goal ) {
					TutorialController.Instance.EnableCurrentStage(true);
				}
			}).OnStart( ()=>{
				if ( IsTutorial ( ) && !goal ) {
					TutorialController.Instance.EnableTryAgain(false);
				}
			});
		});

		if ( IsTutorial () ) {
			if ( goal ) {
				TutorialController.Instance.NextStage ( );
				if ( TutorialController.Instance.IsEndStage ( ) ) {
					TutorialController.Instance.EnableCurrentStage(true);
				}
			} else {
				TutorialController.Instance.EnableTryAgain(true);
			}
		}
	}

	/// <summary>
	/// After game over the resume button is hidden and the other two sit at ±100; otherwise all
	/// three are spread at -200, 0 and 200.
	/// </summary>
	public void SetupButtons () {
		if ( IsGameOver() ) {
			resume_btn.gameObject.SetActive (false);
			menu_btn.localPosition = new Vector3 (-100, 0, 0);
			restart_btn.localPosition = new Vector3 (100, 0, 0);
		} else {
			resume_btn.gameObject.SetActive (true);
			menu_btn.localPosition = new Vector3 (-200, 0, 0);
			restart_btn.localPosition = new Vector3 (0, 0, 0);
			resume_btn.localPosition = new Vector3 (200, 0, 0);
		}
	}

	public void IncreaseShootsCount ( ) {
		shoots_count++;
		shoots_text.text = shoots_count.ToString ();
		SetupSuccess ();
	}

	public void IncreaseGoalsCount ( ) {
		goals_count++;
		goals_text.text = goals_count.ToString ();
		SetupSuccess ();
	}

	public void IncreaseSavesCount ( ) {
		saves_count++;
		saves_text.text = saves_count.ToString ();
		SetupSuccess ();
	}

	public Vector3 GetGatePosition () {
		return gate_position;
	}

	/// <summary>
	/// Uses saves in goalkeeper mode and goals otherwise. For example, 2 goals from 3 shots gives
	/// 0.666×100, truncated to "% 66". With zero shots it shows 0 instead of dividing.
	/// </summary>
	void SetupSuccess () {
		int success = 0;
		if ( shoots_count != 0 ) {
			success = (int) (((float) ( GameModes.Instance.IsGoalkeeperMode () ? saves_count : goals_count)/shoots_count) * 100);
		}
		success_text.text = "% " + success.ToString ();
	}

	public void DisableGatePartsRenderers () {
		foreach ( SpriteRenderer renderer in gate_parts_renderers ) {
			renderer.enabled = false;
		}
	}

	/// <summary>
	/// Circles are dimmed to alpha 0.4 rather than turned off.
	/// </summary>
	public void DisableGateCircleRenderers () {
		foreach ( SpriteRenderer renderer in gate_circle_renderers ) {
			Color color = renderer.color;
			color.a = 0.4f;
			renderer.color = color;
		}
	}

	/// <summary>
	/// Maps a point on the plane z = 47.38 through the goalkeeper camera to the screen, then into
	/// GUI space. It places the crack overlay there at a random angle and triggers a random camera
	/// shake, Earthquake1 to Earthquake3, because the integer range 1..4 excludes 4.
	/// </summary>
	public void SetupBrokenScreen ( Vector2 point ) {

		Vector3 world_point = new Vector3 ( point.x, point.y, 47.38f );

		Vector3 screen_point = goalkeeper_camera.WorldToScreenPoint ( world_point );

		Vector3 gui_point = GetScreen.ScreenToWorldPoint ( screen_point );

		RectTransform rect = broken_screen.GetComponent<RectTransform> ();
		rect.position = new Vector3 ( gui_point.x, gui_point.y, -10);
		rect.rotation = Quaternion.Euler ( new Vector3 (0, 0, UnityEngine.Random.Range (0, 360) ) );
		broken_screen.GetComponent<Animator> ().SetTrigger ("Broken");
		goalkeeper_camera.GetComponent<Animator> ().SetTrigger ("Earthquake" + UnityEngine.Random.Range ( 1, 4) );

		AudioController.PlaySound (broken_screen_sound [UnityEngine.Random.Range (0, broken_screen_sound.Length)]);
		FailCrowd ();
	}

	public void SetupCombo () {
		// A counter of 0 is still shown as x1.
		combo_text.text = "Combo x" + (combo_counter == 0 ? 1 : combo_counter);
	}

	public void SetupDistance () {
		float distance = Vector3.Distance ( BallControll.Instance.GetPosition (), gate_position );
		// Rounds the straight-line ball-to-gate distance; for example 16.6 shows "17 m".
		distance_text.text = ( (int) Mathf.Round ( distance ) ) + " m";
	}

	/// <summary>
	/// -1 means "use current_score"; the roll-up passes partial values. The main label is
	/// zero-padded, so 250 shows "000250".
	/// </summary>
	public void SetupScores ( int _score = -1 ) {
		if ( _score == -1 ) {
			_score = current_score;
		}
		score_text.text = string.Format ("{0:000000}", _score );
		result_score_text.text = _score.ToString ();
		SetupCountryScore ();
	}

	/// <summary>
	/// Adds this round's score to the stored country total as a preview; GameOver or Release
	/// commits it.
	/// </summary>
	void SetupCountryScore () {
		Country country = Countries.Instance.GetYourCountry ();
		int total_score = ScoreManager.Instance.GetScoreCountry ( country );
		total_score += current_score;
		country_score_text.text = total_score.ToString ();
	}

	public void SetupBallGUI () {
		balls_text.text = balls.ToString ();
	}

	public void SetupTimerGUI () {
		time_text.text = ( (int)round_timer ).ToString ();
		// The fill is the remaining fraction, so 30 of 60 seconds gives 0.5; clamping keeps added
		// time from overfilling.
		time_bar.fillAmount = Mathf.Clamp01 ( round_timer / start_time );
	}

	public void SetBalls ( int _balls ) {
		balls = _balls;
	}

	public void AddBall ( int _value ) {
		balls += _value;
	}

		public bool CheckEndBalls () {
		return balls <= 0;
	}

	public bool CheckTimer () {
		return round_timer <= 0;
	}

	public void SetGoal ( bool _goal ) {
		goal = _goal;
	}

	public bool WasGoal () {
		return goal;
	}

	/// <summary>
	/// Multiplies the points by the combo, so 20 at combo 3 becomes 60. The roll-up is started
	/// before current_score grows, so it counts up from the old total.
	/// </summary>
	public void AddScore ( int _score ) {
		_score *= combo_counter;
		ActivateScoresCounter ( _score );
		current_score += _score;
	}

	public int GetScore () {
		return current_score;
	}

	public void IncreaseComboCount () {
		combo_counter++;
	}

	public void ResetComboCount () {
		combo_counter = 1;
		SetupCombo ();
	}

	/// <summary>
	/// A zero amount is ignored; otherwise "+5", for example, is animated and added to the clock.
	/// </summary>
	public void AddTime ( float _add ) {
		if ( _add != 0 ) {
			time_add_text.text = "+" + _add;
			time_add_text.GetComponent<Animator> ().SetTrigger ("Add");
			round_timer += _add;
		}
	}

	public void ActivateBallTimer () {
		ball_timer = 0;
		ball_timer_active = true;
	}

	/// <summary>
	/// A conceded goal costs a ball and resets the combo. It marks one cross per ball used: with 5
	/// crosses and 3 balls left, the first 2 are shown. The clamp keeps the count within the array.
	/// </summary>
	public void CheckGoalkeeper () {
		AddBall ( -1 );
		ResetComboCount ();
		int crosses = Mathf.Clamp ( penalty_cross.Length - balls, 0, penalty_cross.Length);
		for ( int i = 0; i < crosses; i ++ ) {
			penalty_cross [i].SetActive (true);
		}
		if ( CheckEndBalls () ) {
			GameOver ();
		}
	}

	public bool IsGameOver () {
		return game_over;
	}

	/// <summary>
	/// Passed as the callback of the result fade; when the stored best for the mode equals this
	/// round's score, it pops in the high-score spot after a 0.5 s delay.
	/// </summary>
	public void HighScoreEffect () {
		if ( ScoreManager.Instance.GetScore (GameModes.Instance.GetCurrentMode ()) == GetScore () ) {
			high_score_spot.localScale = new Vector3 ( 0, 0);
			high_score_spot.gameObject.SetActive (true);
			high_score_spot.DOScale (new Vector3 ( 0.5f, 0.5f, 1), 0.5f).SetEase (Ease.OutBounce).SetDelay (0.5f);
		}
	}

	public void GameOver () {
		game_over = true;
		// The roll-up stops with the game loop, so the full score is shown at once.
		scores_counter_active = false;
		SetupScores ();
		// The score is stored first. The UpdateScores callback then adds it to your country and
		// subtracts it from the opponent, and the best is read back afterwards for the result
		// screen.
		ScoreManager.Instance.SetScore ( GameModes.Instance.GetCurrentMode (), GetScore() );
		ScoreManager.Instance.UpdateScores (()=>{
			ScoreManager.Instance.AddCountryScore ( Countries.Instance.GetYourCountry(), GetScore() );
			ScoreManager.Instance.AddCountryScore ( Countries.Instance.GetOpponentCountry(), -GetScore() );
		});
		result_high_score_text.text = ScoreManager.Instance.GetScore ( GameModes.Instance.GetCurrentMode () ).ToString ();

		// Runs after game_over is set so the resume button is hidden.
		SetupButtons ();
		pause_label.SetActive (false);
		game_over_label.SetActive (true);
		EnableResultInterface (true, HighScoreEffect, false);

		AudioController.PlaySound (finish_whistle);
	}

	/// <summary>
	/// Settles a shot. In goalkeeper mode a ball outside the gate is a save: 20 points unless the
	/// gloves already added them, plus combo and save count. In kicker modes a shot with no goal
	/// flag and the ball outside the gate is a miss: combo reset, a ball lost in ball mode, and a
	/// miss message unless Process already showed one. The tutorial gives no scores.
	/// </summary>
	public void ResetBall () {
		if ( !IsTutorial () ) {
			if ( GameModes.Instance.IsGoalkeeperMode () ) {
				if ( !BallControll.Instance.IsInsideGate () ) {
					if ( !Gloves.Instance.ScoresAdded () ) {
						AddScore ( 20 );
					}
					IncreaseComboCount();
					IncreaseSavesCount ();
				}
				Gloves.Instance.Init();
				PlayerAI.Instance.PrepareKick ();
			} else {
				if ( !WasGoal () && !BallControll.Instance.IsInsideGate () ) {
					ResetComboCount ();
					if ( !GameModes.Instance.IsTimeMode() ) {
						AddBall ( -1 );
						if ( CheckEndBalls () ) {
							// GameOver does not return early; the ball is still reset below.
							GameOver ();
						}
						SetupBallGUI ();
					}
					if ( !message_showed ) {
						FailCrowd ();
						ShowMessage ( false );
					}
				} else {
					SetGoal ( false );
				}
			}
		} else {
			if ( !WasGoal () && !BallControll.Instance.IsInsideGate () ) {
				if ( !message_showed ) {
					FailCrowd ();
					ShowMessage ( false );
				}
			} else {
				TutorialController.Instance.EnableCurrentStage(true);
			}
		}

		AudioController.PlaySound (reset_whistle);

		// The shared reset runs for every outcome, including right after GameOver.
		BallControll.Instance.ResetBall ();
		CameraController.Instance.SetupCamera ();
		EnableStars(false);
		ball_timer = 0;
		ball_timer_active = false;
		message_showed = false;

		GoalkeeperAI.Instance.Init ();
		SetupDistance ();

		DisableGatePartsRenderers ();
		SetupCombo ();

		if ( GameModes.Instance.IsTimeMode () ) {
			// The target shrinks as time runs out: full time gives scale 1, half gives 0.75, none
			// gives 0.5.
			CircleController.Instance.SetScale ( Mathf.Clamp ( round_timer / start_time * 0.5f + 0.5f, 0.5f, 1 ) );
			CircleController.Instance.RandomPosition ();
			DisableGateCircleRenderers ();
		}
	}

	void ActivateScoresCounter ( int adder ) {
		score_adder_text.text = "+ " + adder;
		score_adder_text.GetComponent<Animator> ().SetTrigger ("add");
		scores_counter_active = true;
		scores_counter_time = 0;
		scores_counter_step = 0;
		scores_adder = adder;
		scores_current_counter = current_score;
	}

	/// <summary>
	/// Over five periods of 0.1 s, steps 1 to 4 each add a fifth of the points and step 5 shows the
	/// exact total. For example, 60 points shows +12 four times, then the final score. Small adders
	/// can truncate to 0, so the display holds until the last step.
	/// </summary>
	void ProcessScoresCounter (){
		scores_counter_time += Time.deltaTime;
		if ( scores_counter_time >= scores_counter_period ) {
			scores_counter_time = 0;
			scores_counter_step++;
			if ( scores_counter_step >= 5 ) {
				scores_counter_active = false;
				SetupScores ();
			} else {
				scores_current_counter += (int)(scores_adder * 0.2f);
				SetupScores ( scores_current_counter );
			}
		}
	}

	/// <summary>
	/// Passes the current pause flag to the ball and the goalkeeper AI.
	/// </summary>
	public void EnablePause () {
		BallControll.Instance.Pause (pause);
		GoalkeeperAI.Instance.Pause ( pause );
	}

	/// <summary>
	/// Cross-fades between the gameplay and pause/result panels over 0.5 s, or 0 when immediate.
	/// The incoming panel is activated first and the outgoing one is deactivated only after the
	/// fade, then the callback runs. pause_animating stays true for the whole fade.
	/// </summary>
	public void EnableResultInterface ( bool enable, Callback callback = null, bool immediately = false ) {
		float time = immediately ? 0 : 0.5f;
		pause_animating = true;
		CanvasGroup pause_group =  pause_interface.GetComponent<CanvasGroup> ();
		CanvasGroup game_group = gameplay_interface.GetComponent<CanvasGroup> ();

		if ( enable ) {
			pause_interface.SetActive (true);
		} else {
			gameplay_interface.SetActive (true);
		}

		pause_group.alpha = enable ? 0 : 1;
		game_group.alpha = enable ? 1 : 0;
		pause_group.DOFade ( enable ? 1 : 0, time);
		game_group.DOFade ( enable ? 0 : 1, time).OnComplete ( ()=>{
			if ( enable ) {
				gameplay_interface.SetActive (false);
			} else {
				pause_interface.SetActive (false);
			}
			if ( callback != null ) {
				callback ();
			}
			pause_animating = false;
		});
	}

	/// <summary>
	/// Ignored during a fade. Pausing freezes the ball and AI before fading in; resuming waits for
	/// the fade-out before unfreezing.
	/// </summary>
	public void Pause ( bool _pause ) {
		if ( !IsAnimating() ) {
			if ( _pause ) {
				pause = _pause;
				EnablePause ();
				EnableResultInterface ( true );
			} else {
				EnableResultInterface(false, ()=>{
					pause = _pause;
					EnablePause ();
				});
			}
		}
	}

	public bool IsPaused () {
		return pause;
	}

	public bool IsAnimating () {
		return pause_animating;
	}

	/// <summary>
	/// Leaving mid-round still stores and transfers the score, as GameOver would; scores are always
	/// saved, and an active tutorial is finished.
	/// </summary>
	public override void Release () {
		if ( !IsGameOver () ) {
			ScoreManager.Instance.SetScore ( GameModes.Instance.GetCurrentMode (), GetScore() );
			ScoreManager.Instance.UpdateScores (()=>{
				ScoreManager.Instance.AddCountryScore ( Countries.Instance.GetYourCountry(), GetScore() );
				ScoreManager.Instance.AddCountryScore ( Countries.Instance.GetOpponentCountry(), -GetScore() );
			});
		}
		ScoreManager.Instance.SaveScores ();
		if ( IsTutorial () ) {
			SetTutorial (false );
			TutorialController.Instance.FinishTutorial ();
			TutorialController.Instance.Release ();
		}
	}

	/// <summary>
	/// Process restarts a new random crowd clip whenever the previous one stops playing.
	/// </summary>
	void PlayCrowdSound () {
		int index = UnityEngine.Random.Range (0, crowd_loud_sound.Length);
		AudioController.PlayStream ( source, crowd_loud_sound[index] );
	}
	
	public override void Process () {
		if ( !source.isPlaying ) {
			PlayCrowdSound ();
		}
		if ( IsGameOver () ) {
		} else if ( !IsPaused () && !IsAnimating() ) {
			if ( IsTutorial () ) {
				SwipeBall.Instance.Process ();
				// Early miss: a moving ball outside the gate that has passed z + 1.5 beyond the
				// gate, or has hit something and is coming back (z velocity below 0).
				if ( !message_showed && BallControll.Instance.IsMoving () && !BallControll.Instance.IsInsideGate ( ) ) {
					if ( BallControll.Instance.GetPosition ().z > GetGatePosition ().z + 1.5f || ( BallControll.Instance.IsCollide ( ) && BallControll.Instance.GetVelocity ().z < 0 ) ) {
						FailCrowd ();
						ShowMessage ( false );
						message_showed = true;
					}
				}
			} else {
				if ( GameModes.Instance.IsGoalkeeperMode () ) {
					GlovesControll.Instance.Process ();
					Gloves.Instance.Process ();
					PlayerAI.Instance.Process ();
				} else {
					GoalkeeperAI.Instance.Process ();
					CameraController.Instance.Process ();
					SwipeBall.Instance.Process ();
					if ( !message_showed && BallControll.Instance.IsMoving () && !BallControll.Instance.IsInsideGate ( ) ) {
						if ( BallControll.Instance.GetPosition ().z > GetGatePosition ().z + 1.5f || ( BallControll.Instance.IsCollide ( ) && BallControll.Instance.GetVelocity ().z < 0 ) ) {
							FailCrowd ();
							ShowMessage ( false );
							message_showed = true;
						}
					}
				}

				// After GameOver the timer is clamped to 0 so the label does not show a negative
				// value.
				if ( GameModes.Instance.IsTimeMode () ) {
					round_timer -= Time.deltaTime;
					if ( CheckTimer () ) {
						GameOver ();
						round_timer = 0;
					}
					SetupTimerGUI ();
				}
				if ( scores_counter_active ) {
					ProcessScoresCounter ();
				}
			}
			// Runs in the tutorial too, so the ball resets there after the same delay.
			if ( ball_timer_active ) {
				ball_timer += Time.deltaTime;
				if ( ball_timer >= reset_ball_time ) {
					ResetBall ();
				}
			}
		}
	}

	/// <summary>
	/// Ball physics is stepped only while play is active, matching Process's pause and game-over
	/// gates.
	/// </summary>
	public override void FixedProcess () {
		if ( !IsGameOver () && !IsPaused () && !IsAnimating () ) {
			BallControll.Instance.Process ();
		}
	}
}
