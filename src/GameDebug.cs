/*
 * Shows on two UI Text fields, every frame, the real time since the previous frame and the frame
 * rate derived from it; for example, a gap of 0.02 s reads as FPS 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDebug : MonoBehaviour {
    private float           prevTime;

    public Text             time_counter;
    public Text             frame_counter;

	private void Awake () {
        prevTime                    = 0;

	}
	private void Update () {
        float time                  = Time.realtimeSinceStartup;
        float delta                 = time - prevTime;
        time_counter.text           = "Time: " + delta;
        frame_counter.text          = "FPS: " + (int)(1.0f/delta);
        prevTime                    = time;
	}
}
