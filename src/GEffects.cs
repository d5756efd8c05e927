/*
 * Turns fade, move, rotate, scale, show and hide requests into target parameter sets and hands
 * them to GTransitions.To, which animates from the object's state at the moment of the call.
 * Colour effects read and write whichever of SpriteRenderer, Image or Text the object has.
 * GTransitions must be initialised and its Update ticked for anything but the instant cases to
 * take effect. Show and hide either set alpha at once or fade the object, optionally with its
 * children, reporting completion through a single callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//
// Эффекты
public static class GEffects {

    //
    // Объекты
    public static bool CancelTransition(GameObject obj) {
        // Cancel, complete and pause act on every transition of the object together, not on a
        // single one, and the first two report whether any was found.
        return GTransitions.CancelThread(obj);
    }
    public static bool CompleteTransition(GameObject obj) {
        return GTransitions.CompleteThread(obj);
    }
    public static void PauseTransition(GameObject obj, bool pause) {
        GTransitions.PauseThread(obj, pause);
    }

    private static bool HasObjectColor(GameObject obj) {
        return obj.GetComponent<SpriteRenderer>() != null || obj.GetComponent<Image>() != null || obj.GetComponent<Text>() != null;
    }
    /// <summary>
    /// Checks SpriteRenderer, then Image, then Text and returns the first one's colour; an object
    /// with none of them yields white.
    /// </summary>
    private static Color GetObjectColor(GameObject obj) {
        SpriteRenderer   sprite = obj.GetComponent<SpriteRenderer>();
        if (sprite != null) {
            return sprite.color;
        }
        Image            image = obj.GetComponent<Image>();
        if (image != null) {
            return image.color;
        }
        Text             text = obj.GetComponent<Text>();
        if (text != null) {
            return text.color;
        }
        return Color.white;
    }
    /// <summary>
    /// Unlike the getter, this writes the colour to each of the three components that is present,
    /// not just the first.
    /// </summary>
    private static void SetObjectColor(GameObject obj, Color color) {
        SpriteRenderer   sprite = obj.GetComponent<SpriteRenderer>();
        if (sprite != null) {
            sprite.color = color;
        }
        Image            image = obj.GetComponent<Image>();
        if (image != null) {
            image.color = color;
        }
        Text             text = obj.GetComponent<Text>();
        if (text != null) {
            text.color = color;
        }
    }

    //
    // Непрозрачность
    public static void FadeIn(GameObject obj, float time, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        // Keeps the current RGB and targets alpha 1; GTransitions.To samples the starting colour
        // now, so a delayed fade starts from the colour at the time of this call.
        GThreadParams ttr = new GThreadParams();
        ttr.color = GetObjectColor(obj);
        ttr.color.a = 1.0f;
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }
    public static void FadeOut(GameObject obj, float time, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        GThreadParams ttr = new GThreadParams();
        ttr.color = GetObjectColor(obj);
        ttr.color.a = 0;
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }
    /// <summary>
    /// The from alpha is written at once, before any delay, so with from 0, to 1 and delay 2 the
    /// object stays invisible for two seconds and then fades in over time seconds.
    /// </summary>
    public static void Fade(GameObject obj, float time, float from, float to, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        GThreadParams ttr   = new GThreadParams();
        Color color         = GetObjectColor(obj);
        color.a             = from;
        SetObjectColor(obj, color);
        ttr.color   = color;
        ttr.color.a = to;
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }
    /// <summary>
    /// The whole from colour, alpha included, is applied at once and then animated toward to.
    /// </summary>
    public static void ColorFade(GameObject obj, float time, Color from, Color to, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        GThreadParams ttr   = new GThreadParams();
        SetObjectColor(obj, from);
        ttr.color = to;
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }


    //
    // Перемещение
    public static void Move(GameObject obj, float time, float dx, float dy, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        // Move is relative: an object at (3, 4) with dx 2 and dy -1 targets (5, 3). Only x and y
        // are animated, and the z position is kept.
        Vector2 position = obj.transform.position;
        GThreadParams ttr = new GThreadParams();
        ttr.position = new Vector2(position.x + dx, position.y + dy);
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.POSITION, onStart, onEnd);
    }
    public static void MoveTo(GameObject obj, float time, float x, float y, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        GThreadParams ttr = new GThreadParams();
        ttr.position = new Vector2(x, y);
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.POSITION, onStart, onEnd);
    }

    //
    // Вращение
    public static void Rotate(GameObject obj, float time, float angle, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        // Rotation is about z only; from 30 degrees an angle of 90 targets 120. Euler angles read
        // back in the range 0 to 360, so a rotation of -30 starts from 330.
        Vector3 rotation = obj.transform.rotation.eulerAngles;
        GThreadParams ttr = new GThreadParams();
        ttr.rotation = rotation.z + angle;
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.ROTATION, onStart, onEnd);
    }
    public static void RotateTo(GameObject obj, float time, float angle, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        // Angles are interpolated linearly, so going from 330 to 0 sweeps back through 330 degrees
        // rather than forward through 30.
        GThreadParams ttr = new GThreadParams();
        ttr.rotation = angle;
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.ROTATION, onStart, onEnd);
    }

    //
    // Масштабирование
    public static void Scale(GameObject obj, float time, float sx, float sy, float delay = 0, Callback onStart = null, Callback onEnd = null) {
        // sx and sy are absolute local scale targets, not multipliers; the local z scale is kept.
        GThreadParams ttr = new GThreadParams();
        ttr.scale = new Vector2(sx, sy);
        GTransitions.To(obj, time, delay, ttr, TRANSITION_TYPE.SCALE, onStart, onEnd);
    }

    //
    // Включение и выключение
    private static void EnableItem(GameObject obj, bool enable, float time, Callback callback, bool hierarchy) {
        // GetComponentsInChildren without includeInactive gathers the object itself and only its
        // active descendants.
        if (hierarchy) {
            List<GameObject> gameObjects = new List<GameObject>();
            var transforms = obj.GetComponentsInChildren<Transform>();
            foreach (var o in transforms) {
                gameObjects.Add(o.gameObject);
            }
            var rectTransforms = obj.GetComponentsInChildren<RectTransform>();
            foreach (var o in rectTransforms) {
                gameObjects.Add(o.gameObject);
            }
            // With time 0, alpha is set directly and the callback runs before this method returns.
            if (time == 0) {
                foreach (GameObject o in gameObjects) {
                    Color c = GetObjectColor(o);
                    c.a = enable ? 1 : 0;
                    SetObjectColor(o, c);
                }
                if (callback != null) {
                    callback();
                }
            } else {
                // called is shared by every closure, so the user callback runs once, when the
                // first of these fades ends; fades of equal length all end in the same
                // GTransitions.Update.
                bool called = false;
                foreach (GameObject o in gameObjects) {
                    Callback cal = () => {
                        if (!called) {
                            if (callback != null) {
                                callback();
                            }
                            called = true;
                        }
                    };
                    // Each object first snaps to the opposite alpha, 0 when showing and 1 when
                    // hiding, and then fades, so a half-visible object jumps before it fades.
                    Fade(o, time, enable ? 0 : 1, enable ? 1 : 0, 0, null, cal);
                }
            }
        } else {
            if (time == 0) {
                Color c = GetObjectColor(obj);
                c.a = enable ? 1 : 0;
                SetObjectColor(obj, c);
                if (callback != null) {
                    callback();
                }
            } else {
                Fade(obj, time, enable ? 0 : 1, enable ? 1 : 0, 0, null, callback);
            }
        }
    }
    /// <summary>
    /// hierarchy defaults to true, so children are shown too; objects are only faded, never
    /// activated or deactivated.
    /// </summary>
    public static void ShowItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = true) {
        EnableItem(obj, true, time, callback, hierarchy);
    }
    public static void HideItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = true) {
        EnableItem(obj, false, time, callback, hierarchy);
    }
}
