/*
 * Picks a random shot target inside a box built from the goalkeeper camera's view and kicks the
 * ball at it. PrepareKick arms a timer, Process advances it each frame, and after time_to_kick
 * seconds KickBall fires once and disarms the timer.
 */
using UnityEngine;

public class PlayerAI : MonoBehaviour {

    public static PlayerAI Instance;

    /// <summary>
    /// Kick controll
    /// </summary>
    //Direction min-max
    private Vector2 gate_min;
    private Vector2 gate_max;
    private bool kick_active;
    private float kick_timer;
    private float time_to_kick = 2;

    void Awake() {
        Instance = this;
    }

    public void Init() {
        //Direction calculations
        Camera goalkeeper_camera = GlovesControll.Instance.goalkeeper_camera;
        // The rays come from the viewport's bottom-left and top-right corners. For origins min
        // (2,0) and max (-2,4): width 4 and height 4, which gives gate_min (-1.2,3.2) and gate_max
        // (1.2,5.4).
        Ray min_ray = goalkeeper_camera.ViewportPointToRay(Vector2.zero);
        Ray max_ray = goalkeeper_camera.ViewportPointToRay(Vector2.one);
        float width = min_ray.origin.x - max_ray.origin.x;
        float height = max_ray.origin.y - min_ray.origin.y;
        gate_min = new Vector2(max_ray.origin.x + width * 0.2f, min_ray.origin.y + height * 0.8f);
        gate_max = new Vector2(min_ray.origin.x - width * 0.2f, max_ray.origin.y + height * 0.35f);
        //Kick control
        kick_active = false;
    }

    public void PrepareKick() {
        kick_timer = 0;
        kick_active = true;
    }

    public void KickBall() {
        Vector2 to = new Vector2(Random.Range(gate_min.x, gate_max.x), Random.Range(gate_min.y, gate_max.y));
        // Only the horizontal side of the target sets the sign. Mathf.Sign returns 1 for 0.
        Vector2 direction = new Vector2(Mathf.Sign(to.x) * Random.Range(0.1f, 0.2f), 0);

        BallControll.Instance.KickBall(to, direction);
        PlaygroundController.Instance.ActivateBallTimer();
        // Clearing the flag here stops Process from kicking again until PrepareKick is called.
        kick_active = false;
    }

    public void Release() {

    }

    public void Process() {
        if (kick_active) {
            kick_timer += Time.deltaTime;
            if (kick_timer >= time_to_kick) {
                KickBall();
            }
        }
    }
}
