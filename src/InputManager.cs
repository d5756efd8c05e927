using System.Collections.Generic;
using UnityEngine;

/*
* Обработчик касаний
*/

public class InputManager : MonoBehaviour
{
    /// Singleton instance
    public static InputManager Instance;
    /// Layer with touching enabled
    public LayerMask touchInputMask;
    /// Objects that have Focus on the screen
    private List<InputBase> focused;

    private Vector2 touchPosition; // Touch position on screen
    private Vector2 prevTouchPosition;
    private Vector2 deltaPosition;
    private bool lockTouchListener;
    void Awake()
    {
        Instance = this;
    }
    /// Init the touch manager
    public void Init()
    {
        // Must run before Process or Release, which use the list.
        focused = new List<InputBase>();
        lockTouchListener = false;
        touchPosition = new Vector2();
        prevTouchPosition = new Vector2();
        deltaPosition = new Vector2();
    }
    /// Erase all data to release RAM
    public void Release()
    {
        focused.Clear();
        lockTouchListener = false;
    }
    public void LockListener(bool _lock)
    {
        lockTouchListener = _lock;
    }
    public bool IsListenerLocked()
    {
        return lockTouchListener;
    }
    /// Get touch position on screen
    public Vector2 GetTouchPosition()
    {
        return touchPosition;
    }
    /// Get delta position on screen
    public Vector2 GetDeltaPosition()
    {
        return deltaPosition;
    }
    /// Return true if has focused objects
    public bool HasFocusedObjects()
    {
        return focused.Count > 0;
    }
    /// Set input on focus
    public void SetFocus(InputBase _focus)
    {
        // No duplicate check, so an input added twice gets every event twice, and Remove drops
        // only one copy.
        focused.Add(_focus);
    }
    /// Remove input from focus
    public void RemoveFocus(InputBase _focus)
    {
        focused.Remove(_focus);
    }
    public void ClearFocus()
    {
        focused.Clear();
    }
    // Check if click over object area
    private void CheckTouch(TouchPhase phase, Vector3 position)
    {
        Vector3 worldPosition = GetScreen.ScreenToWorldPoint(position);
        // A zero direction returns the collider under the point, limited to touchInputMask layers.
        RaycastHit2D hit = Physics2D.Raycast( worldPosition, Vector2.zero, 20f, touchInputMask);
        if(hit.collider != null)
        {
            GameObject realObject = hit.transform.gameObject;
            InputBase input = realObject.GetComponent<InputBase>();
            if(input)
            {
                Touch(input, phase, hit.point);
            }
        }
    }
    /// Touch an input
    private bool Touch(InputBase input, TouchPhase phase, Vector2 point, bool focus = false)
    {
        bool ret = false;
        // Delivers only when the input's focus state equals the flag, so each input is served by
        // exactly one of the two paths.
        if(input != null && input.IsFocused() == focus)
        {
            if(phase == TouchPhase.Began)
            {
                ret = input.OnTouchDown(point);
            }
            if(phase == TouchPhase.Ended)
            {
                ret = input.OnTouchUp(point);
            }
            if(phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
            {
                ret = input.OnTouchMove(point);
            }
            if(phase == TouchPhase.Canceled)
            {
                ret = input.OnTouchExit(point);
            }
        }
        return ret;
    }
    /// Process if the is focused itens and touch over it
    private void FocusedItems()
    {
        // With no touch the phase stays Began, and Began is never forwarded to focused items, so
        // they get nothing that frame.
        TouchPhase phase = TouchPhase.Began;
        Vector3 position = new Vector3();
        if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            phase = touch.phase;
            position = touch.position;
        }
        position = GetScreen.ScreenToWorldPoint(position);
        if(phase != TouchPhase.Began)
        {
            // Runs backwards so a handler can remove itself from the list without skipping the
            // next one.
            for(int i = focused.Count - 1; i >= 0; --i)
            {
                InputBase input = focused[i];
                Touch(input, phase, position, true);
            }
        }
    }
    /// Process one frame
    public void Process()
    {
        prevTouchPosition = touchPosition;
        if(lockTouchListener) return;
        // Runs before the raycast, so an input that takes focus in OnTouchDown starts getting
        // focused events on the next frame.
        FocusedItems(); // process the focused itens
        
        // process if had some touch
        if(Input.touchCount > 0)
        {
            // Only the first touch is used; any other fingers are ignored.
            Touch touch = Input.GetTouch(0);
            CheckTouch(touch.phase, touch.position);
            // With no touch this keeps its last value, so the delta drops to zero after release.
            // For example, prev (1,2) and now (1.5,2) give a delta of (0.5,0).
            touchPosition = GetScreen.ScreenToWorldPoint(touch.position);
        }
        deltaPosition = touchPosition - prevTouchPosition;
    }
}
