/*
 * Moves the gloves toward the world point under the first touch, in a fixed plane at z 47. Init
 * sets both gloves and target to the start point. Process reads the touch first, then steps the
 * gloves.
 */
using UnityEngine;

public class GlovesControll : MonoBehaviour
{
    public static GlovesControll Instance;
    public Camera goalkeeper_camera;
    public GameObject gloves;
    Vector2 target_position;
    Vector3 init_position = new Vector3(0.0f, 0.8f, 47.0f);

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        gloves.transform.position = init_position;
        // The Vector2 target drops the z value.
        target_position = init_position;
    }

    public void Release()
    {
    }

    public void Process()
    {
        TouchInput();
        MoveGloves();
    }

    public void MoveGloves()
    {        
        float speed = 10;
        Vector2 movement = new Vector2();
        Vector3 pos = gloves.transform.position;
        Vector2 dir = target_position - (Vector2)pos;
        float minim = Mathf.Min(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
        float maxim = Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
        // The larger axis gets factor 1 and the smaller gets the ratio, so the path is straight.
        // Equal components, zero included, both get 1, so the ratio never divides by zero. For dir
        // (2,1) the factors are (1, 0.5).
        movement.x = maxim == Mathf.Abs(dir.x) ? 1.0f : minim/maxim;
        movement.y = maxim == Mathf.Abs(dir.y) ? 1.0f : minim/maxim;
        
        // Within 0.03 units the gloves stop. Otherwise each axis steps at up to 10 units per
        // second and snaps to the target when nearer than one step. After the step, height is kept
        // at 0.25 or above.
        if(dir.magnitude > 0.03f) {
            float speed_x = movement.x * speed * Time.deltaTime;
            float speed_y = movement.y * speed * Time.deltaTime;

            pos.x = Mathf.Abs(dir.x) <= speed_x ? target_position.x : pos.x + Mathf.Sign(dir.x) * speed_x;
            pos.y = Mathf.Abs(dir.y) <= speed_y ? target_position.y : pos.y + Mathf.Sign(dir.y) * speed_y;
            pos.z = init_position.z;
            float min_height = 0.25f;
            if(pos.y < min_height)
                pos.y = min_height;

            gloves.transform.position = pos;
        }
    }

    public Vector3 ScreenToWorldPoint(Vector3 point)
    {
        // Origin of the camera ray through the screen point.
        return goalkeeper_camera.ScreenPointToRay(point).origin;
    }

    public void SetTouchPoint(Vector2 point)
    {
        if(!PlaygroundController.Instance.IsPaused()) {
            target_position = ScreenToWorldPoint(point);
        }
    }
    /// <summary>
    /// Sets the target whatever the touch phase or pause state.
    /// </summary>
    void Touch(TouchPhase phase, Vector2 point)
    {
        target_position = ScreenToWorldPoint(point);
     }

    void TouchInput()
    {
        if(Input.touchCount > 0) {
            Touch t = Input.GetTouch(0);
            Touch(t.phase, t.position);
        }
    }
}
