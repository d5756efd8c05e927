/*
 * Runs time-based tweens of position, z rotation, scale or colour for game objects, called threads
 * here although they all run inside Update. To records the start value from the object and the
 * target from GThreadParams. Update, ticked once per frame, advances every unpaused tween by
 * Time.deltaTime, writes the interpolated value and prunes finished ones. End callbacks are
 * gathered first and called only after all tweens have been updated and pruned, so a callback may
 * start new tweens without disturbing the loops. Init must be called before any other method.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the field matching the tween type is read; the others keep their defaults.
/// </summary>
public class GThreadParams {
    public Vector2      position;
    public Vector2      scale;
    public float        rotation;
    public Color        color;
}
public class GThread {
    public GameObject   obj;                                                // игровой объект
    public Transform    transform;                                          // трансформер
    public SpriteRenderer renderer;                                         // рендерер (для спрайтов)
    public UnityEngine.UI.Image image;                                      // рендерер (для UI элементов)
    public UnityEngine.UI.Text text;                                        // рендерер (для UI элементов)

    public GThreadParams from;                                              // исходные параметры трансформации
    public GThreadParams to;                                                // конечные параметры трансформации

    /// <summary>
    /// Unique per To call since Init; Cancel(int) matches on it.
    /// </summary>
    public int          id;                                                 // id потока
    public float        duration;                                           // длительность
    public float        delay;                                              // задержка
    /// <summary>
    /// Counts from creation and includes the delay; the tween is finished once time reaches delay +
    /// duration.
    /// </summary>
    public float        time;                                               // текущее время
    public bool         pause;                                              // пауза
    public TRANSITION_TYPE type;
    public Callback     onStart;                                            // действие при старте
    public Callback     onEnd;                                              // действие при завершении
}
public static class GTransitions {
    private static List<GThread>    threads;                                // список потоков
    private static List<Callback>   callbacks;                              // обратные выховы
    /// <summary>
    /// Incremented before use, so the first tween after Init gets id 1.
    /// </summary>
    private static int              id;                                     // id потока

    //
    // Инициализация и освобождение ресурсов
    public static void Init() {
        threads         = new List<GThread>();
        callbacks       = new List<Callback>();
        id              = 0;
    }
    public static void Release() {
        // Pending tweens are dropped without their end callbacks.
        threads.Clear();
        callbacks.Clear();
        id              = 0;
    }

    //
    // Отменить поток для объекта
    public static bool CancelThread (GameObject obj) {
        // Iterating backwards keeps RemoveAt from shifting items not yet visited. Cancelled tweens
        // never fire onEnd, and the object keeps whatever intermediate value it had reached.
        bool        found = false;
        for (int i = threads.Count - 1; i >= 0; i--) {
            GThread thread = threads [i];
            if (thread.obj == obj) {
                threads.RemoveAt(i);
                found   = true;
            }
        }
        return found;
    }
    public static bool CompleteThread(GameObject obj) {
        bool found = false;
        for (int i = threads.Count - 1; i >= 0; i--) {
            GThread thread = threads[i];
            if (thread.obj == obj) {
                // Only moves time to the end. On the next Update the final value is written unless
                // the tween is paused, and onEnd fires and the tween is removed in either case,
                // because the pruning loop does not check pause.
                thread.time = thread.duration + thread.delay;
                found   = true;
            }
        }
        return found;
    }
    /// <summary>
    /// Several tweens on one object, such as a move and a fade, are paused together.
    /// </summary>
    public static void PauseThread(GameObject obj, bool pause) {
        for (int i = threads.Count - 1; i >= 0; i--) {
            GThread thread = threads[i];
            if (thread.obj == obj) {
                thread.pause = pause;
            }
        }
    }

    //
    // Отменить поток
    public static bool Cancel    (int id) {
        bool            found = false;
        for (int i = threads.Count - 1; i >= 0; i--) {
            GThread     thread = threads [i];
            if (thread.id == id) {
                threads.RemoveAt(i);
                found   = true;
            }
        }
        return found;
    }

    //
    // Создать поток
    public static void To(GameObject obj, float duration, float delay, GThreadParams transform, TRANSITION_TYPE type, Callback onStart, Callback onEnd) {
        // Other tweens on the object are left running, and Update walks the list backwards, so of
        // two overlapping tweens of the same type the older one writes last each frame.
        id++;
        GThread thread = new GThread();

        thread.obj      = obj;
        thread.transform= obj.transform;
        thread.renderer = obj.GetComponent<SpriteRenderer>();
        thread.image    = obj.GetComponent<UnityEngine.UI.Image>();
        thread.text     = obj.GetComponent<UnityEngine.UI.Text>();

        thread.id       = id;
        thread.time     = 0;
        thread.duration = duration;
        thread.delay    = delay;
        thread.type     = type;
        thread.onStart  = onStart;
        thread.onEnd    = onEnd;

        thread.to       = transform;
        thread.pause    = false;
        thread.from     = new GThreadParams();
        // The start value is sampled now, not when the delay ends, so changes made to the object
        // during the delay are overwritten by the first interpolated frame.
        if (type == TRANSITION_TYPE.POSITION) {
            thread.from.position    = thread.transform.position;
        } else if (type == TRANSITION_TYPE.ROTATION) {
            thread.from.rotation    = thread.transform.rotation.eulerAngles.z;
        } else if (type == TRANSITION_TYPE.SCALE) {
            thread.from.scale       = thread.transform.localScale;
        } else if (type == TRANSITION_TYPE.COLOR) {
            // SpriteRenderer, then Image, then Text, as in GEffects; with none of them, from keeps
            // the default colour of transparent black.
            if (thread.renderer != null) {
                thread.from.color   = thread.renderer.color;
            } else if (thread.image != null) {
                thread.from.color   = thread.image.color;
            } else if (thread.text != null) {
                thread.from.color   = thread.text.color;
            }
        }
        threads.Add(thread);
    }

    //
    // Проигрывание
    public static void Update() {
        for (int i = threads.Count - 1; i >= 0; i--) {
            GThread thread      = threads[i];
            if (thread.pause) {
                continue;
            }
            // A destroyed object compares equal to null under Unity's overloaded operator. Its
            // tween is dropped without onEnd, and because the loop runs backwards, removing index
            // i here is harmless.
            if (thread.obj == null) {
                Debug.Log("WARNING: Transition object with id '" + thread.id + "' doesn`t exist!");
                Cancel(thread.id);
            } else {
               
                // Time also advances during the delay, and the strict comparison means nothing is
                // written while time is at most delay.
                thread.time += Time.deltaTime;
                if (thread.time > thread.delay) {
                    if (thread.onStart != null) {
                        // Cleared after its first call, so onStart fires once, on the first frame
                        // past the delay.
                        thread.onStart();
                        thread.onStart = null;
                    }
                    GThreadParams value = new GThreadParams();
                    // Past the end, the exact target is written. Example: with delay 0.5, duration
                    // 2 and time 1.5, t = (1.5 - 0.5) / 2 = 0.5, halfway. A duration of 0 always
                    // lands here once past the delay, so the division below never sees zero.
                    if (thread.time >= thread.duration + thread.delay) {
                        value = thread.to;
                    } else {
                        if (thread.type == TRANSITION_TYPE.POSITION) {
                            value.position = Vector2.Lerp(thread.from.position, thread.to.position, (thread.time - thread.delay) / thread.duration);
                        } else if (thread.type == TRANSITION_TYPE.ROTATION) {
                            value.rotation = Mathf.Lerp(thread.from.rotation, thread.to.rotation, (thread.time - thread.delay) / thread.duration);
                        } else if (thread.type == TRANSITION_TYPE.SCALE) {
                            value.scale = Vector2.Lerp(thread.from.scale, thread.to.scale, (thread.time - thread.delay) / thread.duration);
                        } else if (thread.type == TRANSITION_TYPE.COLOR) {
                            value.color = Color.Lerp(thread.from.color, thread.to.color, (thread.time - thread.delay) / thread.duration);
                        }
                    }

                    if (thread.type == TRANSITION_TYPE.POSITION) {
                        // z position and z scale are kept from the current transform, and rotation
                        // is rebuilt with x and y set to 0.
                        thread.transform.position = new Vector3(value.position.x, value.position.y, thread.transform.position.z);
                    } else if (thread.type == TRANSITION_TYPE.ROTATION) {
                        thread.transform.rotation = Quaternion.Euler(new Vector3(0, 0, value.rotation));
                    } else if (thread.type == TRANSITION_TYPE.SCALE) {
                        thread.transform.localScale = new Vector3(value.scale.x, value.scale.y, thread.transform.localScale.z);
                    } else if (thread.type == TRANSITION_TYPE.COLOR) {
                        // Only the first of renderer, image or text receives the colour.
                        if (thread.renderer != null) {
                            thread.renderer.color = value.color;
                        } else if (thread.image != null) {
                            thread.image.color = value.color;
                        } else if (thread.text != null) {
                            thread.text.color = value.color;
                        }
                    }
                }
            }
        }
        for (int i = threads.Count - 1; i >= 0; i--) {
            GThread thread = threads[i];
            if (thread.time >= thread.duration + thread.delay) {
                if (thread.onEnd != null) {
                    callbacks.Add(thread.onEnd);
                }
                threads.RemoveAt(i);
            }
        }
        // Calling the callbacks from a separate list after pruning lets them add tweens safely,
        // and those tweens first advance on the next Update. They run in reverse of the order they
        // were collected.
        for (int i = callbacks.Count - 1; i >= 0; i--) {
            Callback callback = callbacks[i];
            if (callback != null) {
                callback();
            }
        }
        callbacks.Clear();
    }
}
