/*
 * Goalkeeper gloves. Init reads the gate extents from GlovesControll's camera and resets state.
 * While free, Process tilts the gloves by their horizontal position; once the ball is caught it
 * pins the ball to them each frame. A ball entering the trigger is caught and scores 50. A ball
 * that only hits the gloves plays a sound.
 */
using UnityEngine;

public class Gloves : MonoBehaviour 
{
    public static Gloves Instance;
    public GameObject left_glove;
    public GameObject right_glove;
    Vector2 gate_min;
    Vector2 gate_max;
    Vector3 left_caught_rotation = new Vector3(305.0f, 184.0f, -106.0f);
    Vector3 right_caught_rotation = new Vector3(295.0f, 165.0f, -240.0f);
    Vector3 left_caught_position = new Vector3(0.09f, 0.0f, 0.0f);
    Vector3 right_caught_position = new Vector3(-0.09f, 0.0f, 0.0f);
    Vector3 left_glove_init_angle = new Vector3(10.0f, 10.0f, 20.0f);
    Vector3 right_glove_init_angle = new Vector3(10.0f, 350.0f, -20.0f);
    Vector3 left_glove_max_angle = new Vector3(20.0f, -40.0f, 10.0f);
    Vector3 right_glove_max_angle = new Vector3(20.0f, 320.0f, 10.0f);
    Vector3 left_glove_min_angle = new Vector3(20.0f, 50.0f, -10.0f);
    /// <summary>
    /// Angles past 360 or below 0 keep interpolation on the short arc; 350 to 410 sweeps through
    /// 360 rather than back down to 50.
    /// </summary>
    Vector3 right_glove_min_angle = new Vector3(20.0f, 410.0f, -10.0f);
    bool ball_caught = false;
    bool scores_added = false;
    public AudioClip[] sounds;

    void Awake() {
		Instance = this;
	}

    public void Init()
    {
        Camera goalkeeper_camera = GlovesControll.Instance.goalkeeper_camera;
        // Rays through viewport corners (0,0) and (1,1). Their origins give the screen-edge world
        // coordinates.
        Ray min = goalkeeper_camera.ViewportPointToRay(Vector2.zero);
        Ray max = goalkeeper_camera.ViewportPointToRay(Vector2.one);
        // x is taken from the opposite corner, so gate_min.x comes from the viewport's right edge
        // and gate_max.x from its left.
        gate_min = new Vector2(max.origin.x, min.origin.y);
        gate_max = new Vector2(min.origin.x, max.origin.y);
        left_glove.transform.localPosition = new Vector3(0.15f, 0.0f, 0.0f);
        right_glove.transform.localPosition = new Vector3(-0.15f, 0.0f, 0.0f);
        ball_caught = false;
        scores_added = false;
    }

    public void InitRotation()
    {
        left_glove.transform.localRotation = Quaternion.Euler(left_glove_init_angle);
        right_glove.transform.localRotation = Quaternion.Euler(right_glove_init_angle);
    }

    public void CatchBall()
    {
        BallControll.Instance.StopBallPhysics();
        BallControll.Instance.SetAtPosition(this.transform.position);

        // Catch poses set world rotations, while positions stay local to the glove parent.
        left_glove.transform.rotation = Quaternion.Euler(left_caught_rotation);
        right_glove.transform.rotation = Quaternion.Euler(right_caught_rotation);
        left_glove.transform.localPosition = left_caught_position;
        right_glove.transform.localPosition = right_caught_position;
        ball_caught = true;
        PlaygroundController.Instance.GoalCrowd();
    }

    public bool ScoresAdded()
    {
        return scores_added;
    }

    void PlaySound()
    {
        // The integer Range excludes its maximum, so the index stays within the array.
        int index = Random.Range(0, sounds.Length);
        AudioController.PlaySound(sounds[index]);
    }

    void OnTriggerEnter(Collider collider)
    {
        // Each trigger entry adds 50 and sets scores_added, which ScoresAdded reports.
        if(collider.gameObject.CompareTag("Ball")) {
            CatchBall();
            PlaygroundController.Instance.AddScore(50);
            scores_added = true;
            PlaySound();
        }
    }

    void OnCollisionEnter(Collision collision) {
        if(!ball_caught && collision.gameObject.CompareTag("Ball"))
            PlaySound();
    }

    public void Process()
    {
        // A caught ball is stopped and re-placed every frame so it moves with the gloves.
        if(ball_caught) {
            BallControll.Instance.StopBallPhysics();
            BallControll.Instance.SetAtPosition(this.transform.position);
        } else {
            Vector3 left_gl, right_gl;
            // The lerp factor is the fraction of the way to the gate edge. At half of gate_max.x
            // the left glove's y angle is midway from 10 to 50, which is 30. Vector3.Lerp clamps
            // the factor, so the pose holds past the edge.
            if( this.transform.position.x >= 0.0f) {
                left_gl = Vector3.Lerp(left_glove_init_angle, left_glove_min_angle, this.transform.position.x / gate_max.x);
                right_gl = Vector3.Lerp(right_glove_init_angle, right_glove_min_angle, this.transform.position.x / gate_max.x);
            } else {
                left_gl = Vector3.Lerp(left_glove_init_angle, left_glove_max_angle, this.transform.position.x / gate_min.x);
                right_gl = Vector3.Lerp(right_glove_init_angle, right_glove_max_angle, this.transform.position.x / gate_min.x);
            }
            left_glove.transform.localRotation = Quaternion.Euler(left_gl);
            right_glove.transform.localRotation = Quaternion.Euler(right_gl);
        }
    }
}
