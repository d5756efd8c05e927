using UnityEngine;

/// <summary>
/// The first screen: it opens the menu once it has been shown for time seconds.
/// </summary>
public class SplashController : BaseController {

	public static SplashController Instance;

	public float time = 2;

	float timer;

	void Awake () {
		Instance = this;
	}

	public override void Init () {
		timer = 0;
	}

	/// <summary>
	/// LayoutTransition sets gLoading at once, so GameManager calls this no more and the menu is
	/// opened once.
	/// </summary>
	public override void Process () {
		timer += Time.deltaTime;
		if ( timer >= time ) {
			GameManager.Instance.LayoutTransition ( GameManager.Scenes.Menu );
		}
	}
}
