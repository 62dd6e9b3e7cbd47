// Stand-in for UnityEngine.Input, Time and Screen: per-frame state set by the engine's commands.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Replays queued touches and key presses as the single touch and key that Input reports,
    /// taking at most one of each per frame in BeginFrame. Time advances by a fixed step each
    /// frame, unlike Unity, which measures real elapsed time.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        static readonly Queue<(Vector2 pos, TouchPhase phase)> touchQueue = new Queue<(Vector2, TouchPhase)>();
        static readonly Queue<KeyCode> keyQueue = new Queue<KeyCode>();
        static Touch[] current = new Touch[0];
        static Vector2 lastPos;
        static KeyCode down = KeyCode.None, up = KeyCode.None, held = KeyCode.None;

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Vector3 mousePosition { get { return new Vector3(lastPos.x, lastPos.y, 0); } }
        public static bool GetMouseButton(int button) { return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Ended; }
        public static bool GetKey(KeyCode key) { return key != KeyCode.None && held == key; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && down == key; }
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && up == key; }

        internal static bool HasQueued { get { return touchQueue.Count > 0 || keyQueue.Count > 0; } }
        internal static void Queue(Vector2 pos, TouchPhase phase) { touchQueue.Enqueue((pos, phase)); }
        internal static void QueueKey(KeyCode key) { keyQueue.Enqueue(key); }

        internal static void BeginFrame()
        {
            if (touchQueue.Count > 0)
            {
                var (pos, phase) = touchQueue.Dequeue();
                var delta = phase == TouchPhase.Began ? new Vector2(0, 0) : new Vector2(pos.x - lastPos.x, pos.y - lastPos.y);
                current = new[] { new Touch { fingerId = 0, position = pos, rawPosition = pos, deltaPosition = delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase } };
                lastPos = pos;
            }
            else current = new Touch[0];
            // A key counts as held only in the frame it is dequeued and reads as up in the next
            // frame. In Unity, GetKey stays true for as long as the key is down.
            up = held; held = KeyCode.None; down = KeyCode.None;
            if (keyQueue.Count > 0) { down = held = keyQueue.Dequeue(); }
        }
    }

    public static class Time
    {
        const float Step = 1f / 30f;
        static float scale = 1f;
        public static float deltaTime { get; private set; } = Step;
        public static float unscaledDeltaTime { get; private set; } = Step;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = Step;
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void BeginFrame()
        {
            float dt = captureFramerate > 0 ? 1f / captureFramerate : Step;
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static Resolution currentResolution { get { return new Resolution { width = 1080, height = 1920, refreshRate = 60 }; } }
    }
}
