using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the first touch into a kick: a swipe begun while the ball rests shoots it when it ends,
/// and a touch moving while the ball flies and has hit nothing pushes it.
/// </summary>
public class SwipeBall : MonoBehaviour {

	public static SwipeBall Instance;

	/// <summary>
	/// Swipes are measured in screen heights and multiplied by this. ForceParams gives every spot a
	/// flight of 0.9 s to the goal line (z impulse |dz|*0.5 on the 0.45 kg ball is |dz|/0.9 m/s;
	/// corners likewise in x), and its y impulse of 2 alone (4.44 m/s) brings the ball down to about
	/// 0.05 m there (0.11 + 4.44*0.9 - 4.06 of gravity). A y impulse adds y/0.45*0.9 = 2*y m at the
	/// line, so half a screen straight up (0.725) crosses it at about 1.5 m, under the bar at 2.44,
	/// from any spot; swipes up to 78% of the height go under the bar. The x impulse, doubled,
	/// moves the ball 4*x m at the line: 0.63 of the height sideways reaches a post. A curve c,
	/// which ProcessCurve turns into 22*c m/s², bends it about 9*c m by the line.
	/// </summary>
	float force = 1.45f;
	/// <summary>
	/// Shorter swipes, in screen heights, are taps.
	/// </summary>
	float min_length = 0.05f;

	List<Vector2> path;
	bool swiping;
	Vector2 last_position;

	void Awake () {
		Instance = this;
	}

	public void Init () {
		path = new List<Vector2> ();
		swiping = false;
	}

	public void Process () {
		if ( Input.touchCount > 0 ) {
			Touch touch = Input.GetTouch (0);
			Vector2 position = touch.position;
			float scale = force / Screen.height;
			if ( BallControll.Instance.IsMoving () ) {
				if ( touch.phase == TouchPhase.Moved && !BallControll.Instance.IsCollide () ) {
					BallControll.Instance.AddForce ( ( position - last_position ) * scale );
				}
			} else if ( touch.phase == TouchPhase.Began ) {
				path.Clear ();
				path.Add ( position );
				swiping = true;
			} else if ( swiping ) {
				path.Add ( position );
				if ( touch.phase == TouchPhase.Ended ) {
					swiping = false;
					Vector2 chord = position - path [0];
					if ( chord.magnitude >= min_length * Screen.height ) {
						// The curve is how far the middle of the path lies beside the straight
						// line between the ends: a straight swipe gives none.
						Vector2 side = path [path.Count / 2] - path [0];
						Vector2 along = chord.normalized;
						Vector2 curve = side - along * Vector2.Dot ( side, along );
						BallControll.Instance.ShootBall ( chord * scale, curve * scale );
						PlaygroundController.Instance.ActivateBallTimer ();
					}
				}
			}
			last_position = position;
		}
	}
}
