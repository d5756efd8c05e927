/*
 * Moves and scales the target circles. Random placement uses local x in -3.3..3.3 and y in
 * -1..1.2, with z set to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleController : MonoBehaviour
{
    public static CircleController Instance;
    public GameObject circles;
    float left = -3.3f;
    float right = 3.3f;
    float bottom = -1.0f;
    float top = 1.2f;

    void Awake()
    {
        Instance = this;
    }

    public void RandomPosition()
    {
        Vector3 pos = new Vector3(Random.Range(left, right), Random.Range(bottom, top), 0.0f);
        circles.transform.localPosition = pos;
    }

    public void SetScale(float scale)
    {
        // Scales x and y uniformly and keeps z at 1.
        circles.transform.localScale = new Vector3(scale, scale, 1.0f);
    }

    public void ResetCircles()
    {
        circles.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        circles.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
}
