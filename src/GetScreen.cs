/*
 * Converts between screen and world coordinates through the camera named by cameraName, falling
 * back to Camera.main when no camera has that name, and derives the world-space edges and size of
 * the visible screen from two screen corners.
 */
using UnityEngine;

/*
* Получения позиции указанной на экран
*/

public static class GetScreen
{
    private static string cameraName = "GUICamera";

    public static Vector3 ScreenToWorldPoint(Vector3 point)
    {
        Camera mainCamera = Camera.main;
        // Every camera is checked and the loop does not break, so if several share the name, the
        // last one found is used.
        for(int i=0; i<Camera.allCamerasCount; ++i)
        {
            if(Camera.allCameras[i].name == cameraName)
            {
                mainCamera = Camera.allCameras[i];
            }
        }
        return mainCamera.ScreenToWorldPoint(point);
    }

    public static Vector2 WorldToScreenPoint(Vector3 point)
    {
        Camera mainCamera = Camera.main;
        for(int i=0; i<Camera.allCamerasCount; ++i)
        {
            if(Camera.allCameras[i].name == cameraName)
            {
                mainCamera = Camera.allCameras[i];
            }
        }
        return mainCamera.WorldToScreenPoint(point);
    }
    public static float left {
        get { 
            // Screen coordinate (0,0) is the bottom-left corner, so it gives both left and bottom;
            // the top-right corner (Screen.width, Screen.height) gives right and top.
            return ScreenToWorldPoint(new Vector3(0, 0, 0)).x; 
        }
    }
    public static float right {
        get { 
            return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x; 
        }
    }
    public static float bottom {
        get { 
            return ScreenToWorldPoint(new Vector3(0, 0, 0)).y; 
        }
    }
    public static float top {
        get { 
            return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y; 
        }
    }
    public static float width {
        get {
            // For example, left -5 and right 5 give a width of 10.
            return right - left;
        }
    }
    public static float height {
        get {
            return top - bottom;
        }
    }
}
