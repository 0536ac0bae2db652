// Stand-in for Unity's Time, Debug, Cursor, Screen, Application, PlayerPrefs and legacy Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : frameDelta;
        public static float time { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the actual window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // Kept on disk for the next start, a "key=value" line each, read on first use.
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs.txt");
        static Dictionary<string, float> floats;

        static Dictionary<string, float> Floats => floats ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => float.Parse(pair[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key) => Floats.TryGetValue(key, out var value) ? value : 0f;

        /// <summary>
        /// Rewrites the whole file on every call, whereas Unity writes preferences to disk on quit
        /// or on PlayerPrefs.Save.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Floats[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, floats.Select(pair => pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, LeftShift, Escape, Mouse0 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        internal static void Update()
        {
            down = new HashSet<KeyCode>(Engine.keys.Except(held));
            held = new HashSet<KeyCode>(Engine.keys);
        }

        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                // Only A and D here, and W and S below, move the axes; Unity's default axes also
                // take the arrow keys.
                case "Horizontal": return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
                case "Mouse X": return Engine.mouseDelta.x;
                case "Mouse Y": return Engine.mouseDelta.y;
                default: return 0f;
            }
        }
    }
}
