/*
 * Scoring zone of the goal. When the ball enters it, the first zone to fire for a shot scores,
 * provided BallControll says the ball is inside the gate. It marks the goal, adds its score and a
 * combo, and for circles adds bonus time. It then shows its effect.
 */
using UnityEngine;

public class GateParts : MonoBehaviour {
    public int scores;
    public int bonus_time;
    public bool is_circle = false;
    public AudioClip sound;

    public void OnBallCollision()
    {
        // WasGoal blocks a second zone from counting the same shot.
        if(!PlaygroundController.Instance.WasGoal() && BallControll.Instance.IsInsideGate())
        {
            AudioController.PlaySound(sound);
            PlaygroundController.Instance.SetGoal(true);
            PlaygroundController.Instance.AddScore(scores);
            PlaygroundController.Instance.IncreaseComboCount();
            if(is_circle) {
                PlaygroundController.Instance.AddTime(bonus_time);
            }

            // Stars show only when a child sprite exists. A circle's sprite is made opaque, while
            // other zones have theirs enabled.
            SpriteRenderer effect = gameObject.GetComponentInChildren<SpriteRenderer>();
            if(effect != null) {
                PlaygroundController.Instance.EnableStars(true);
                if(is_circle) {
                    Color color = effect.color;
                    color.a = 1.0f;
                    effect.color = color;
                } else {
                    effect.enabled = true;
                }
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Ball"))
            OnBallCollision();
    }
}
