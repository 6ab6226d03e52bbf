// Stand-in for UnityEngine.Time, Input, Application, Screen, Handheld and Debug (Unity engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This stub moves this value only once per frame, so it stays the same within a frame,
        /// unlike Unity, which reads the real clock on each call.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTime += step;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineLoop.keysDown.Contains(key); }
        /// <summary>Stand-in hook: the key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { EngineLoop.keysDown.Add(key); }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out p) ? p : RuntimePlatform.Android;
            }
        }

        /// <summary>
        /// This stub always reports a local-network connection, unlike Unity, which reports the
        /// device's actual state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>Set by the player's settings, as a build would carry it.</summary>
        public static string bundleIdentifier { get; set; } = "";
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            EngineLoop.Broadcast("OnApplicationQuit");
            EngineLoop.quitRequested = true;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("exception: " + e); }
    }
}
