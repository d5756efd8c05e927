/*
 * Drives one Rigidbody ball through a set piece. ResetBall places it for the tutorial or game
 * mode, and ShootBall or KickBall gives it an impulse and spin. Process, which advances with
 * Time.fixedDeltaTime, keeps pushing the ball sideways while a curve is set. Player input during
 * flight goes through AddForce, which drops the curve, and any collision while moving drops both
 * curve and spin. Corner mode moves sideways input onto the z axis with a sign set by the ball's
 * side, collisions play sounds by tag, and entering the goal trigger reports a goal or goalkeeper
 * outcome to PlaygroundController once per shot.
 */
using UnityEngine;

// ball controll class
// encapsulating ball controll functionality into this class

public class BallControll : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; other scripts reach the ball through it.
    /// </summary>
    public static BallControll Instance;

    private Vector2 curve = Vector2.zero;
    private bool curving = false;
    private bool moving = false;
    private bool collide = false;
    /// <summary>
    /// True only for non-tutorial corner mode; set in ResetBall, it moves the sideways force and
    /// curve from the x axis to the z axis.
    /// </summary>
    private bool corner = false;

	/// <summary>
	/// Set to +1 or −1 from the ball's x in ResetBall and used as the z direction of corner forces:
	/// x = 30 gives +1 and x = −30 gives −1.
	/// </summary>
	private float corner_multiplier = 1.0f;

    /// <summary>
    /// Lets OnTriggerEnter score each shot at most once; Init and ResetBall reset it.
    /// </summary>
    bool inside_gate = false;

    /// <summary>
    /// Saved by Pause(true) and restored by Pause(false).
    /// </summary>
    Vector3 pause_velocity;
    Vector3 pause_angular_velocity;

    public TrailRenderer trail;

	void Awake()
	{
		Instance = this;
	}
    
    public void Init()
    {
        curve = Vector2.zero;
        curving = false;
        moving = false;
        collide = false;
        corner = false;
        inside_gate = false;

        trail.enabled = false;

        ResetBall();
    }

    /// <summary>
    /// Base impulse from the ball's offset to the gate. With the gate at the origin and the ball at
    /// (10, 0.11, 30), it gives x = −5, y = 2 and z = |30|·0.5 = 15. Corner mode uses −dz·0.4 for z
    /// instead.
    /// </summary>
    Vector3 ForceParams()
    {
        Vector3 gate_pos = PlaygroundController.Instance.GetGatePosition();
        Vector3 ball_pos = transform.position;
        Vector3 dir_pos = ball_pos - gate_pos;

        Vector3 return_pos = Vector3.zero;
        return_pos.x = -dir_pos.x * 0.5f;
        return_pos.y = 2.0f;
        return_pos.z = corner ? -dir_pos.z * 0.4f : Mathf.Abs(dir_pos.z) * 0.5f;
        return return_pos;
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so any index from 0 to Length − 1 can be
    /// chosen; the array must not be empty.
    /// </summary>
    void PlayRandomSound(AudioClip[] sounds)
    {
        int sound_index = Random.Range(0, sounds.Length);
		AudioController.PlaySound(sounds[sound_index]);
    }

    public void ShootBall(Vector2 _direction, Vector2 _curve)
    {        
        trail.enabled = true;

        Vector3 force_params = ForceParams();

        SetCurve(_curve);

        Vector3 force = Vector3.zero;
        // Outside corner mode twice the swipe's x adds to the sideways force; in corner mode it
        // goes to z instead, signed by corner_multiplier. With ForceParams (−5, 2, 15) and a
        // direction of (0.5, 3), the impulse is (−4, 5, 15).
        force.x = force_params.x + (corner ? 0.0f : _direction.x * 2.0f);
        force.y = force_params.y + _direction.y * 1.0f;
        force.z = force_params.z + (corner ? corner_multiplier * _direction.x * 1.0f : 0.0f);

        GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);

        Vector3 angVel = Vector3.zero;
        // Without a curve the ball gets fixed topspin plus a turn that follows the swipe's x. With
        // a curve, spin comes from the curve at 180 per unit, twice KickBall's rate.
        if (curve.x == 0.0f && curve.y == 0.0f)
        {
            angVel.x = 90.0f;
            angVel.y = _direction.x * 90.0f;
        }
        else
        {
            angVel.x = curve.y * 180.0f;
            angVel.y = curve.x * 180.0f;
        }
            
		GetComponent<Rigidbody>().angularVelocity = angVel;
        
        moving = true;
        collide = false;        

		// play sound ball kick

		PlayRandomSound(ball_kick_sound);

        // Counts the shot and disables the current tutorial stage; KickBall counts the shot but
        // leaves the tutorial and trail alone.
        PlaygroundController.Instance.IncreaseShootsCount();
		TutorialController.Instance.EnableCurrentStage (false);
    }

    /// <summary>
    /// The impulse comes from where the ball is struck: x is the ball's offset from the point,
    /// height scales with the point's y, and forward force is fixed at 7. Striking at (0.2, 0.5, z)
    /// a ball at x = 0 gives (−0.2, 0.6, 7).
    /// </summary>
    public void KickBall(Vector3 _point, Vector2 _curve)
    {        
        Vector3 _direction = transform.position - _point;

        Vector3 force;
        {
            force = new Vector3();
            force.x = _direction.x;
            force.y = _point.y * 1.2f;
            force.z = 7.0f;
        }

        GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
        
        SetCurve(_curve);

        Vector3 angVel = Vector3.zero;
        if (curve.x == 0.0f && curve.y == 0.0f)
        {
            angVel.x = 90.0f;
            angVel.y = _direction.x * 90.0f;
        }
        else
        {
            angVel.x = curve.y * 90.0f;
            angVel.y = curve.x * 90.0f;
        }
            
		GetComponent<Rigidbody>().angularVelocity = angVel;

        moving = true;
        collide = false;

		// play sound ball kick
		PlayRandomSound(ball_kick_sound);

        PlaygroundController.Instance.IncreaseShootsCount();
    }

    void SetBall()
    {
        if (PlaygroundController.Instance.IsTutorial())
        {
            transform.position = new Vector3(0.0f, 0.11f, 36.0f);
        }
        else
        {
            if (GameModes.Instance.GetPlayerMode() == PlayerMode.Corner)
            {
                // Picks the left or right corner with equal odds: the sign of a random value gives
                // ±30.
                transform.position = new Vector3(Mathf.Sign(Random.Range(-100.0f, 100.0f)) * 30.0f, 0.11f, 47.0f);
            }
            else if (GameModes.Instance.GetPlayerMode() == PlayerMode.ShootOnGoal)
            {
                // Integer overloads of Random.Range exclude the max, so x is a whole number from
                // −30 to 29 and z one from 25 to 34.
                transform.position = new Vector3(Random.Range(-30, 30), 0.11f, Random.Range(25, 35));
            }
            else if (GameModes.Instance.GetPlayerMode() == PlayerMode.Goalkeeper)
            {                
                transform.position = new Vector3(0.0f, 0.11f, 36.0f);
            }
        }
    }

    /// <summary>
    /// Zeroes motion and puts the body to sleep but leaves the flight flags alone, so IsMoving
    /// keeps its value.
    /// </summary>
    public void StopBallPhysics()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().Sleep();
    }

    public void ResetBall()
    {   
        trail.enabled = false;

        GetComponent<Rigidbody>().isKinematic = false;

        // need to disable the ball first to prevent any collisions on a different location
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

            gameObject.SetActive(false);

            SetBall();

            transform.rotation = Quaternion.Euler(Vector3.zero);

            moving = false;
            curving = false;
            collide = false;
            inside_gate = false;

            gameObject.SetActive(true);
        }


        // Corner follows the mode that SetBall placed the ball for; free kicks can also start at
        // x=-30, -29 or 29.
        corner = !PlaygroundController.Instance.IsTutorial() && GameModes.Instance.GetPlayerMode() == PlayerMode.Corner;
        // Mathf.Sign returns 1 for 0, so a centred ball gets +1.
        corner_multiplier = Mathf.Sign(transform.position.x);


        // goalkeeper
        goalkeeper_collide_active = true;
        goalkeeper_collide_timer = 0.0f;

        // Read after placement, so GetStartPosition reports where the coming shot begins.
        ball_start_pos = transform.position;
    }

    public void SetAtPosition(Vector3 _pos)
    {
        transform.position = _pos;
    }

    public void SetCurve(Vector2 _curve)
    {
        curve = _curve;
        curving = curve.x != 0.0f || curve.y != 0.0f;
    }

    Vector3 ball_start_pos = Vector3.zero;
    public Vector3 GetStartPosition()
    {
        return ball_start_pos;
    }

    /// <summary>
    /// An in-flight nudge, ignored once the ball has hit anything. Corner impulses are applied raw,
    /// while the other path scales by Time.deltaTime·80, which is 1.6 at 0.02 s per frame. Either
    /// way the set curve stops.
    /// </summary>
    public void AddForce(Vector2 _force)
    {
        if (!collide)
        {
            if (corner)
                GetComponent<Rigidbody>().AddForce(new Vector3(0.0f, _force.y, corner_multiplier * _force.x), ForceMode.Impulse);
            else
                GetComponent<Rigidbody>().AddForce(new Vector3(_force.x,_force.y, 0.0f) * Time.deltaTime * 80.0f, ForceMode.Impulse);

            curving = false;
        }
    }

    /// <summary>
    /// Each call adds curve·10·fixedDeltaTime as an impulse, so a curve x of 0.5 at 0.02 s adds 0.1
    /// per step; corner mode sends curve x along z with the corner's sign.
    /// </summary>
    public void ProcessCurve()
    {
        if (curving)
        {
            if (corner)
                GetComponent<Rigidbody>().AddForce(new Vector3(0.0f, curve.y, corner_multiplier * curve.x) * 10.0f * Time.fixedDeltaTime, ForceMode.Impulse);
            else                
                GetComponent<Rigidbody>().AddForce(new Vector3(curve.x, curve.y, 0.0f) * 10.0f * Time.fixedDeltaTime, ForceMode.Impulse);
        }
    }

    public bool IsCorner() { return corner; }
    public bool IsMoving() { return moving; }
    public bool IsCollide() { return collide; }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Vector3 GetVelocity()
    {
        return GetComponent<Rigidbody>().velocity;
    }

    public Vector2 GetCurve()
    {
        return new Vector2(curve.x, curve.y);
    }

    public bool IsInsideGate()
    {
        return inside_gate;
    }

    /// <summary>
    /// Only a ball in flight is frozen, held by the kinematic flag. On resume isKinematic is
    /// cleared before the saved velocities are written back, since a kinematic body is not moved by
    /// its velocity.
    /// </summary>
    public void Pause(bool _pause)
    {
        if (IsMoving())
        {
            if (_pause)
            {                
                pause_velocity = GetComponent<Rigidbody>().velocity;
                pause_angular_velocity = GetComponent<Rigidbody>().angularVelocity;

                GetComponent<Rigidbody>().isKinematic = _pause;
            }
            else
            {
                GetComponent<Rigidbody>().isKinematic = _pause;

                GetComponent<Rigidbody>().velocity = pause_velocity;
                GetComponent<Rigidbody>().angularVelocity = pause_angular_velocity;
            }
        }
    }

	// Sounds
	public AudioClip[] ball_kick_sound;
	public AudioClip[] poast_collide_sound;
	public AudioClip[] net_collide_sound;
	public AudioClip stadium_collide_sound;
	public AudioClip[] grass_collide_sound;
	public AudioClip[] goalkeeper_collide_sound;

    // ball controller methods
    void OnCollisionEnter(Collision collision)
    {
        // Any contact during flight ends curving and spin, and the collide flag then blocks
        // AddForce until the next shot resets it.
        if (IsMoving())
        {
            collide = true;
            SetCurve(new Vector2(0.0f, 0.0f));
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }

        // sounds effects
        // poast collide sound
		if (collision.gameObject.CompareTag ("GatePosts")) {
			PlayRandomSound(poast_collide_sound);
		}
        
        // net collide sound
		if (collision.gameObject.CompareTag("Net")&& !GameModes.Instance.IsGoalkeeperMode() ) {
				PlayRandomSound (net_collide_sound);
		}

        // grass collide sound
        if ( collision.gameObject.CompareTag("Grass") && IsMoving())
        {
            PlayRandomSound(grass_collide_sound);
        }

        // goalkeeper collide sound
		if (collision.gameObject.CompareTag("Goalkeeper") && goalkeeper_collide_active) {
			PlayRandomSound (goalkeeper_collide_sound);
            goalkeeper_collide_active = false;
            goalkeeper_collide_timer = 0.0f;
		}

        // stadium collide sound
        if (collision.gameObject.CompareTag("Stadium"))
        {
			AudioController.PlaySound(stadium_collide_sound);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // The name check plus inside_gate registers each shot once: goalkeeper mode hands the
        // result to CheckGoalkeeper and shows the broken-screen effect at the entry point, and
        // other modes count a goal.
        if (collider.gameObject.name == "goal" && !IsInsideGate())
        {
            inside_gate = true;

            if (GameModes.Instance.IsGoalkeeperMode())
            {
                PlaygroundController.Instance.CheckGoalkeeper();
                PlaygroundController.Instance.SetupBrokenScreen(transform.position);
            }
            else
            {
                PlaygroundController.Instance.IncreaseGoalsCount();
                PlaygroundController.Instance.GoalCrowd();

                PlaygroundController.Instance.ShowMessage(true);
            }            
        }
    }

    // goalkeeper trigger delay
    bool goalkeeper_collide_active = true;
    float goalkeeper_collide_timer = 0.0f;

    // ball controller process
    public void Process()
    {        
        // Runs only while a shot is in flight; each call advances the mute timer by one fixed
        // step.
        if (IsMoving())
        {
            if (!goalkeeper_collide_active)
            {
                goalkeeper_collide_timer += Time.fixedDeltaTime;
                if (goalkeeper_collide_timer > 1.0f)
                    goalkeeper_collide_active = true;
            }

            ProcessCurve();
        }
    }
}
