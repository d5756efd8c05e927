using UnityEngine;

/*
* Классы для обработки тача на сцене
*/

public class InputBase : MonoBehaviour
{
    /// <summary>
    /// Read by InputManager: a focused input gets events only through the focused list and is
    /// skipped by the raycast path.
    /// </summary>
    protected bool focus;

    // returns true if the touch was received
    public bool IsFocused()
    {
        return focus;
    }
    // Handle touch down
    public virtual bool OnTouchDown(Vector2 point)
    {
        return false;
    }
    // Handle touch up
    public virtual bool OnTouchUp(Vector2 point)
    {
        return false;
    }
    // Handle touch move
    public virtual bool OnTouchMove(Vector2 point)
    {
        return false;
    }
    // Handle touch exit
    public virtual bool OnTouchExit(Vector2 point)
    {
        return false;
    }
}
