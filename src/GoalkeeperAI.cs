/*
 * Drives a goalkeeper model. Init places it at a fixed spot facing the ball and plays idle.
 * Process, called each frame, predicts where the ball will cross the keeper's depth; once the ball
 * is close enough, it plays one dive and may enable the catching collider by chance. After the
 * ball reaches the goal's depth more than 2 units from the hips, the collider is switched off
 * until the next Init. Ball and goal data come from BallControll.Instance and
 * PlaygroundController.Instance.
 */
using UnityEngine;

public class GoalkeeperAI : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one used.
    /// </summary>
    public static GoalkeeperAI Instance;
   
    public GameObject       goalkeeper;
    public AnimationClip    idle;
    public AnimationClip    save_bottom_near;
    public AnimationClip    save_bottom_far;

    public AnimationClip    save_top_far;
    public AnimationClip    save_top_near;

    public GameObject       _collider;
    public Transform        hips;

    private bool switched, jumped;
    private Vector3 init_position = new Vector3(0, 0, 46.5f);

    private void Awake() {
        Instance = this;
    }
    public void Init() {
        goalkeeper.transform.position = init_position;
        goalkeeper.transform.rotation = Quaternion.Euler(Vector3.zero);

        AnimationSpeed(false);
        jumped = false;
        switched = false;

        SetupGoalkeeper();
    }
    /// <summary>
    /// Speed 0 freezes each clip in place; on resume, the dives play at 1.5 to 2 times normal
    /// speed.
    /// </summary>
    public void AnimationSpeed(bool _pause) {
        if (_pause) {
            goalkeeper.GetComponent<Animation>()[idle.name].speed = 0;
            goalkeeper.GetComponent<Animation>()[save_bottom_near.name].speed = 0;
            goalkeeper.GetComponent<Animation>()[save_bottom_far.name].speed = 0;
            goalkeeper.GetComponent<Animation>()[save_top_near.name].speed = 0;
            goalkeeper.GetComponent<Animation>()[save_top_far.name].speed = 0;
        } else {
            goalkeeper.GetComponent<Animation>()[idle.name].speed = 1;
            goalkeeper.GetComponent<Animation>()[save_bottom_near.name].speed = 2;
            goalkeeper.GetComponent<Animation>()[save_bottom_far.name].speed = 2;
            goalkeeper.GetComponent<Animation>()[save_top_near.name].speed = 1.5f;
            goalkeeper.GetComponent<Animation>()[save_top_far.name].speed = 2;
        }
    }
    public void SetupGoalkeeper() {
        goalkeeper.GetComponent<Animation>().Play(idle.name);

        Vector3 angles = goalkeeper.transform.rotation.eulerAngles;
        angles.x = 0;
        // Atan2 of the x and z offsets, turned into degrees, rotates the keeper about y to face
        // the ball; a ball 5 units right and 5 ahead gives 45 degrees.
        angles.y = Mathf.Atan2(BallControll.Instance.GetPosition().x - goalkeeper.transform.position.x, BallControll.Instance.GetPosition().z - goalkeeper.transform.position.z) / Mathf.PI *  180.0f;
        angles.z = 0;
        goalkeeper.transform.rotation = Quaternion.Euler(angles);
        // The collider starts off, and only RandomCatch turns it on.
        _collider.SetActive(false);
    }
    public void Pause(bool _pause)
    {
        AnimationSpeed(_pause);
    }

    public void Release() {

    }
    /// <summary>
    /// Chooses by the crossing's distance from centre: under 1.5 gives v1, under 2.5 gives v2,
    /// otherwise v3, so px -2 gives v2.
    /// </summary>
    private float DistByPosX(float px, float v1, float v2, float v3) {
        if (Mathf.Abs(px) < 1.5f) {
            return v1;
        } else if (Mathf.Abs(px) < 2.5f) {
            return v2;
        }
        return v3;
    }
    private void RandomCatch(float chance) {
        // chance is the probability that the collider is enabled for this dive; 0.6 enables it in
        // about 60% of dives.
        if (Random.Range(0.0f, 1.0f) <= chance) {
            _collider.SetActive(true);
        }
    }
    public void Process() {
        if (!jumped) {
            Vector3 p1 = goalkeeper.transform.position;
            Vector3 p2 = BallControll.Instance.GetPosition();
            Vector3 dist = p2 - p1;
            
            Vector3 velocity = BallControll.Instance.GetVelocity();
            Vector3 curve = BallControll.Instance.GetCurve();

            // Time for the ball to reach the keeper's z at its current z velocity; p3 adds
            // velocity, a tenth of gravity and curve, each scaled by that time, to the ball's
            // position.
            float time = (p1.z - p2.z) / velocity.z;
            Vector3 start = BallControll.Instance.GetStartPosition();
            Vector3 gate = PlaygroundController.Instance.GetGatePosition();
            Vector3 p3 = p2 + velocity * time + Physics.gravity * time * 0.1f + curve * time;


            // maxDist is how near the ball must be before the keeper commits. It depends on
            // whether the shot starts on the same side as the crossing and how far start.x lies
            // beyond gate.x; start x 20, gate x 5 and p3.x 2 on the same side give 15.5.
            float maxDist = 15.0f;
            if (Mathf.Sign(start.x) == Mathf.Sign(p3.x)) {
                if (Mathf.Abs(start.x) > gate.x + 10) {
                    maxDist = DistByPosX(p3.x, 13.5f, 15.5f, 17.5f);
                } else if (Mathf.Abs(start.x) > gate.x + 5) {
                    maxDist = DistByPosX(p3.x, 13.5f, 15.0f, 16.0f);
                } else {
                    maxDist = DistByPosX(p3.x, 12.0f, 14.0f, 16.0f);
                }
            } else {
                if (Mathf.Abs(start.x) > gate.x + 10) {
                    maxDist = DistByPosX(p3.x, 14.0f, 15.0f, 16.0f);
                } else if (Mathf.Abs(start.x) > gate.x + 5) {
                    maxDist = DistByPosX(p3.x, 14.0f, 15.0f, 16.0f);
                } else {
                    maxDist = DistByPosX(p3.x, 14.0f, 15.0f, 16.0f);
                }
            }
            // Dives only for a moving ball within maxDist whose crossing lies within 10 of centre
            // in x and below 5 in height; otherwise it checks again next frame.
            if (BallControll.Instance.IsMoving() && dist.magnitude < maxDist && Mathf.Abs(p3.x) < 10.0f && Mathf.Abs(p3.y) < 5.0f) {
                Vector3 lscale = goalkeeper.transform.localScale;
                // Mirrors the model on x toward the side of the crossing, so one set of clips
                // serves both sides.
                lscale.x = Mathf.Sign(p3.x) * Mathf.Abs(lscale.x);
                goalkeeper.transform.localScale = lscale;
                if (Mathf.Abs(p3.y) <= 1.5f) {
                    // A low ball within 1 of centre only resets the scale, with no animation or
                    // catch chance, yet jumped is still set.
                    if (Mathf.Abs(p3.x) < 1) {
                        goalkeeper.transform.localScale = Vector3.one;
                    } else if (Mathf.Abs(p3.x) < 2) {
                        RandomCatch(0.6f);
                        goalkeeper.GetComponent<Animation>().Play(save_bottom_near.name);
                    } else if (Mathf.Abs(p3.x) < 10) {
                        RandomCatch(0.4f);
                        goalkeeper.GetComponent<Animation>().Play(save_bottom_far.name);
                    }
                } else {
                    if (Mathf.Abs(p3.x) < 1) {
                        RandomCatch(0.5f);
                        goalkeeper.GetComponent<Animation>().Play(save_top_near.name);
                    } else if (Mathf.Abs(p3.x) < 10) {
                        RandomCatch(0.2f);
                        goalkeeper.GetComponent<Animation>().Play(save_top_far.name);
                    }
                }
                // Keeps the keeper to one dive per Init.
                jumped = true;
            }
        }
        if (BallControll.Instance.IsMoving() && !switched) {
            Vector3 p1 = hips.position;
            Vector3 p2 = BallControll.Instance.GetPosition();
            Vector3 gate = PlaygroundController.Instance.GetGatePosition();
            // Within 1 unit of the goal's z and more than 2 units from the hips, the collider is
            // deactivated; switched makes this happen once.
            if (Mathf.Abs(p2.z - gate.z) < 1) {
                if ((p2 - p1).magnitude > 2) {
                    _collider.SetActive(false);
                    switched = true;
                }
            }
        }
    }
}
