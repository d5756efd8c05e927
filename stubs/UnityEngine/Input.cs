// Stand-in for UnityEngine.Input: the host queues touches and keys for coming frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape, Space, Return }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Queue<Touch> touches = new Queue<Touch>();
        static readonly Queue<KeyCode> keys = new Queue<KeyCode>();
        static Touch? current;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// At most one touch here, taken from the queue each frame; Unity counts every finger on
        /// the screen.
        /// </summary>
        public static int touchCount { get { return current.HasValue ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (!current.HasValue || index != 0) throw new System.ArgumentException("Index out of bounds.");
            return current.Value;
        }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// Host-facing: each queued touch is the single touch of one coming frame, in order.
        public static void QueueTouch(Vector2 position, TouchPhase phase)
        {
            touches.Enqueue(new Touch { position = position, phase = phase });
        }
        /// Host-facing: GetKeyDown(key) is true during the next frame.
        public static void QueueKey(KeyCode key) { keys.Enqueue(key); }
        public static int queuedTouches { get { return touches.Count; } }

        internal static void NextFrame()
        {
            current = touches.Count > 0 ? touches.Dequeue() : (Touch?)null;
            down.Clear();
            while (keys.Count > 0) down.Add(keys.Dequeue());
        }

        internal static void Clear()
        {
            touches.Clear();
            keys.Clear();
            down.Clear();
            current = null;
        }
    }
}
